/*
 * A sprite that loops through fading in, staying opaque for hitDuration, fading out and staying
 * hidden for disappearDuration. Each frame it also runs a linecast against the player and hurts
 * them only while it is fully opaque.
 */
using UnityEngine;

namespace NekoKaidan
{
	public class Enemy : MonoBehaviour
	{
		public float fadeSpeed = 5f;
	
		public float hitDuration = 5f;
	
		public float disappearDuration = 5f;
		
		public bool enableHitCheck { get; private set; }

		public LayerMask playerLayer;

		private SpriteRenderer sprite;
		/// <summary>
		/// Starts at 1, so alpha rises from the first frame. The random delayed FadeIn in Start
		/// only staggers when each enemy's timer loop begins.
		/// </summary>
		private int direction = 1;
		private Transform linecastStart;
		private Transform linecastEnd;

		void Start ()
		{
			sprite = GetComponent<SpriteRenderer> ();
			enableHitCheck = false;
			// The linecast endpoints are sibling objects found by name under the parent, so the
			// parent must contain both.
			linecastStart = transform.parent.FindChild ("LinecastStart");
			linecastEnd = transform.parent.FindChild ("LinecastEnd");
			
			Invoke ("FadeIn", Random.Range (0.1f, 1f));
		}
	
		void Update ()
		{
			UpdateFadeAlpha ();
			CheckHit ();
		}
		
		void UpdateFadeAlpha ()
		{
			float a = sprite.color.a;
		
			// fadeSpeed is alpha per second; at 5, a full fade takes 0.2 s.
			a += direction * (fadeSpeed * Time.deltaTime);
			a = Mathf.Clamp01 (a);
				
			Color color = new Color (1f, 1f, 1f, a);
			sprite.color = color;
			
			// Exact equality works because Clamp01 returns exactly 1 once the sum passes it.
			enableHitCheck = a == 1f;
		}

		void FadeOut ()
		{
			direction = -1;
			enableHitCheck = false;
			Invoke ("FadeIn", disappearDuration);
		}
		
		void FadeIn ()
		{
			direction = 1;
			Invoke ("FadeOut", hitDuration);
		}
		
		void CheckHit ()
		{
			RaycastHit2D hit = Physics2D.Linecast (linecastStart.position, linecastEnd.position, playerLayer);
			if (hit.transform != null) {
				if (enableHitCheck) {
					CollidePlayer (hit.transform);
				}
				// The sorting layer switches whenever the player is on the line, even while hits
				// are disabled.
				sprite.sortingLayerName = "Effects";
			} else {
				sprite.sortingLayerName = "Enemy";
			}
		}

		void CollidePlayer (Transform targetTransform)
		{
			Player player = targetTransform.GetComponent<Player> ();
			if (player != null) {
				player.HitFireBlock ();
			}
		}
	}
}
