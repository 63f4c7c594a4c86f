// Stand-in for the Unity engine (not Unity's code): 2D physics, sprites, camera, animator and
// immediate-mode GUI, with no renderer: what would be drawn is kept for Engine.Show.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// A body that is not kinematic falls under gravity 9.81; there is no collision response.
	/// </summary>
	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		[NonSerialized] internal float fallSpeed;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;

		internal Rigidbody2D attachedRigidbody
		{
			get
			{
				for (var t = transform; t != null; t = t.parent) {
					var body = t.GetComponent<Rigidbody2D>();
					if (body != null) {
						return body;
					}
				}
				return null;
			}
		}

		internal virtual (Vector2 min, Vector2 max) Box() => (transform.position, transform.position);
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;

		internal override (Vector2 min, Vector2 max) Box()
		{
			var scale = transform.lossyScale;
			var center = transform.position + Vector3.Scale(offset, scale);
			var half = new Vector2(Math.Abs(size.x * scale.x) / 2, Math.Abs(size.y * scale.y) / 2);
			return (center - (Vector3)half, center + (Vector3)half);
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		internal float fraction;

		public Transform transform => collider == null ? null : collider.transform;
	}

	public static class Physics2D
	{
		const float gravity = 9.81f;
		internal static readonly HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();

		/// <summary>
		/// The nearest collider on the mask that the line from start to end crosses, a collider
		/// holding the start included.
		/// </summary>
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
		{
			var hit = new RaycastHit2D { fraction = float.MaxValue };
			foreach (var c in Engine.Components<Collider2D>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0)) {
				var (min, max) = c.Box();
				float enter = 0, leave = 1;
				if (Clip(start.x, end.x - start.x, min.x, max.x, ref enter, ref leave)
					&& Clip(start.y, end.y - start.y, min.y, max.y, ref enter, ref leave) && enter < hit.fraction) {
					hit = new RaycastHit2D { collider = c, fraction = enter };
				}
			}
			return hit.collider == null ? new RaycastHit2D() : hit;
		}

		static bool Clip(float from, float delta, float min, float max, ref float enter, ref float leave)
		{
			if (Math.Abs(delta) < 1e-9f) {
				return from >= min && from <= max;
			}
			float a = (min - from) / delta, b = (max - from) / delta;
			enter = Math.Max(enter, Math.Min(a, b));
			leave = Math.Min(leave, Math.Max(a, b));
			return enter <= leave;
		}

		/// <summary>
		/// One fixed step: bodies fall, then OnTriggerEnter2D goes to both objects of each pair
		/// that begins to overlap, one a trigger and one with a Rigidbody2D.
		/// </summary>
		internal static void Step(float deltaTime)
		{
			foreach (var body in Engine.Components<Rigidbody2D>()) {
				if (body.isKinematic) {
					body.fallSpeed = 0;
				}
				else {
					body.fallSpeed += gravity * deltaTime;
					body.transform.position -= new Vector3(0, body.fallSpeed * deltaTime);
				}
			}
			var colliders = Engine.Components<Collider2D>().Where(c => c.enabled)
				.Select(c => (collider: c, box: c.Box(), body: c.attachedRigidbody)).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					var (a, b) = (colliders[i], colliders[j]);
					if ((a.collider.isTrigger || b.collider.isTrigger) && a.body != b.body && Overlap(a.box, b.box)) {
						now.Add((a.collider, b.collider));
					}
				}
			}
			foreach (var (a, b) in now.Where(p => !overlaps.Contains(p)).ToList()) {
				a.gameObject.SendMessage("OnTriggerEnter2D", b);
				b.gameObject.SendMessage("OnTriggerEnter2D", a);
			}
			overlaps.Clear();
			overlaps.UnionWith(now);
		}

		static bool Overlap((Vector2 min, Vector2 max) a, (Vector2 min, Vector2 max) b) =>
			a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
	}

	/// <summary>
	/// Pixels of a texture at 100 pixels a unit.
	/// </summary>
	public class Sprite : Object
	{
		public Bounds bounds { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
			new Sprite { bounds = new Bounds(Vector3.zero, new Vector3(rect.width / 100, rect.height / 100, 0)) };
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		[NonSerialized] Material ownMaterial;

		public string sortingLayerName = "Default";

		/// <summary>
		/// Each renderer has its own copy.
		/// </summary>
		public Material material => ownMaterial ??= new Material();

		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		public override Bounds bounds =>
			new Bounds(transform.position, sprite == null ? Vector3.zero : Vector3.Scale(sprite.bounds.size, transform.lossyScale));
	}

	/// <summary>
	/// Orthographic; the aspect comes from the screen.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public float aspect => (float)Screen.width / Screen.height;

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			var offset = position - transform.position;
			return new Vector3(offset.x / (2 * orthographicSize * aspect) + 0.5f, offset.y / (2 * orthographicSize) + 0.5f, offset.z);
		}
	}

	/// <summary>
	/// Keeps its parameters; a trigger stays set until a state would consume it.
	/// </summary>
	public class Animator : Behaviour
	{
		[NonSerialized] internal readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void SetInteger(string name, int value) => parameters[name] = value;

		public void SetTrigger(string name) => parameters[name] = true;
	}

	/// <summary>
	/// What is drawn in OnGUI is kept for the frame, by the object that drew it.
	/// </summary>
	public static class GUI
	{
		public static void Box(Rect position, string text) => Engine.Draw("box", text);

		public static void Label(Rect position, string text) => Engine.Draw("label", text);
	}
}
