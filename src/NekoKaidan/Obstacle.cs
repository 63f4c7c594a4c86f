/*
 * Drifts sideways at a randomised speed while bobbing on a sine wave. It fades in on start, then
 * fades out and destroys itself after passing destroyXPos. Movement advances a fixed amount per
 * physics step and fading a fixed amount per rendered frame.
 */
using UnityEngine;

namespace NekoKaidan
{
	/// <summary>
	/// 画面奥から返ってくる障害物
	/// </summary>
	public class Obstacle : MonoBehaviour
	{
		/// <summary>
		/// 出現する場所のブロックからの相対位置
		/// </summary>
		public Vector3 startPosition;
		
		public float destroyXPos;
		
		private Renderer spriteRenderer;
		
		/// <summary>
		/// Centre of the bob, read in Start, after the spawner has already offset the position in
		/// the same frame.
		/// </summary>
		private float baseY;
		private int frameCounter;

		public float moveSpeed = 0.01f;
		public int direction = -1;
		
		/// <summary>
		/// 透過方向
		/// </summary>
		private int alphaDirection = 1;
		public float fadeSpeed = 0.05f;
		
		private float swingAdjustment = 0.25f;
		private float sinAdjustment = 0.1f;
		
		void Start ()
		{
			spriteRenderer = GetComponent<SpriteRenderer>();
			baseY = transform.position.y;
			frameCounter = 0;
			
			swingAdjustment = Random.Range(0f, 0.2f);
			// The sine advances 0.05 to 0.1 radians per physics step, a period of about 63 to 126
			// steps, with an amplitude of up to 0.2.
			sinAdjustment = Random.Range(0.05f, 0.1f);
			
			// The inspector value is the lower bound; at 0.01 the speed falls between 0.01 and
			// 0.025 units per physics step.
			moveSpeed = Random.Range(moveSpeed, moveSpeed + 0.015f);
			
			FadeIn();
		}
	
		void FixedUpdate ()
		{
			Vector3 pos = transform.position;
			pos.x += direction * moveSpeed;
			pos.y = baseY + Mathf.Sin(frameCounter++ * sinAdjustment) * swingAdjustment;
			transform.position = pos;
		}
		
		void Update ()
		{
			UpdateAlpha ();
			CheckDestroy ();
		}

		void UpdateAlpha ()
		{
			Color color = spriteRenderer.material.color;
			// fadeSpeed is per frame, so 0.05 reaches full opacity in 20 frames.
			color.a = Mathf.Clamp01 (color.a + alphaDirection * fadeSpeed);
			spriteRenderer.material.color = color;
		}

		void FadeIn ()
		{
			Color color = spriteRenderer.material.color;
			color.a = 0f;
			spriteRenderer.material.color = color;
			alphaDirection = 1;
		}
		
		void FadeOut ()
		{
			alphaDirection = -1;
		}
		
		void CheckDestroy ()
		{
			// Fade-out starts on the first frame past destroyXPos. Destruction follows once alpha
			// reaches exactly 0, which Clamp01 ensures.
			if (transform.position.x < destroyXPos && alphaDirection > 0) {
				FadeOut ();
			} else if (spriteRenderer.material.color.a == 0 && alphaDirection < 0) {
				Destroy (gameObject);
			}
		}
	}
}
