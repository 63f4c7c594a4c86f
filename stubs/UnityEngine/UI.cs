// Stand-in for Unity's UI and event types (not Unity's code): graphics that fill their vertices,
// images, texts and buttons that Engine.Tap presses.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
	public struct UIVertex
	{
		public Vector3 position;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) => listeners.Add(call);

		public void RemoveAllListeners() => listeners.Clear();

		public void Invoke()
		{
			foreach (var listener in listeners.ToArray()) {
				listener();
			}
		}
	}
}

namespace UnityEngine.UI
{
	/// <summary>
	/// Draws the vertices that OnFillVBO leaves: by default one quad over its rect.
	/// </summary>
	public abstract class Graphic : MonoBehaviour
	{
		public Color color = Color.white;

		protected virtual void OnFillVBO(List<UIVertex> vbo)
		{
			var rect = transform is RectTransform r ? r.rect : new Rect(0, 0, 0, 0);
			vbo.Add(new UIVertex { position = new Vector3(rect.x, rect.y) });
			vbo.Add(new UIVertex { position = new Vector3(rect.x, rect.y + rect.height) });
			vbo.Add(new UIVertex { position = new Vector3(rect.x + rect.width, rect.y + rect.height) });
			vbo.Add(new UIVertex { position = new Vector3(rect.x + rect.width, rect.y) });
		}

		internal int VertexCount()
		{
			var vbo = new List<UIVertex>();
			OnFillVBO(vbo);
			return vbo.Count;
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Button : Behaviour
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public bool interactable = true;

		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

		public Image image => GetComponent<Image>();
	}
}
