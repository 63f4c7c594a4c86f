/*
 * A falling stair block. After Setup gives it a delay, StartFall uses Invoke to schedule a shake
 * one second before the fall and then the fall itself. On falling, the block stops shaking and
 * uses a linecast between its two child markers to find a player on it. It drags that player down,
 * then hands itself to 2D physics by clearing isKinematic. isFalling makes repeated StartFall
 * calls do nothing.
 */
using UnityEngine;

namespace NekoKaidan
{
	public class Block : MonoBehaviour {

		private float fallTime;
		private bool isFalling;	// 落ち中かをチェック用
		protected Transform linecastStart;
		protected Transform linecastEnd;
		public LayerMask playerLayer;

		private int shakeTime;
		private int shakeDirection;
		private bool isShaking;

		public BlockType type { get; private set; }

		private Rigidbody2D rigidBody;
		
		// Use this for initialization
		protected virtual void Start () {
			this.isFalling = false;

			this.linecastStart = transform.FindChild ("LinecastStart");
			this.linecastEnd = transform.FindChild ("LinecastEnd");

			this.InitShake ();

			this.rigidBody = GetComponent<Rigidbody2D> ();
		}

		public void Setup (float fallTime, BlockType blockType) {
			this.fallTime = fallTime;	// 落ちるまでの時間
			this.type = blockType;
			this.isFalling = false;
		}

		// Update is called once per frame
		void Update () 
		{
			this.Shake ();
		}

		public void StartFall() {
			if (this.isFalling == true) return;
			this.isFalling = true;

			// For example, fallTime 3 shakes at 2 s and falls at 3 s, while fallTime 0.5 shakes at
			// once and falls at 0.5 s.
			float shakeTime = Mathf.Max (0, this.fallTime - 1.0f);
			this.StartFall (this.fallTime, shakeTime);
		}

		private void StartFall(float fallTime, float shakeTime) {
			this.isFalling = true;
			this.Invoke ("StartShake", shakeTime);
			this.Invoke ("Fall", fallTime);
		}

		public void ForceFall() 
		{
			// A non-kinematic body is already under physics, so nothing changes. Otherwise the
			// collider becomes a trigger, and isFalling blocks any later StartFall.
			if (this.rigidBody.isKinematic == false) {
				return;
			}
			
			BoxCollider2D collider = GetComponent<BoxCollider2D> ();	
			collider.isTrigger = true;
			this.isFalling = true;
		}
	
		private void Fall() {
			this.StopShake ();

			//ここのプレイヤーに当たったかどうかはlinecast でやらないとだめでした
			this.CheckHitPlayer ();
			this.EnablePhysics ();
		}

		private void CheckHitPlayer() {
			// Only colliders on playerLayer between the two marker children count; with no hit,
			// the player is left alone.
			RaycastHit2D hit = Physics2D.Linecast (linecastStart.position, linecastEnd.position, this.playerLayer);

			if (hit.transform == null) {
				return;
			}

			HitPlayer (hit.transform);
		}

		/// <summary>
		/// プレイヤーに当たった場合プレイヤーをブロックと一緒に落とします
		/// </summary>
		/// <param name="targetTransform">Target transform.</param>
		private void HitPlayer(Transform targetTransform) {
			Player player = targetTransform.GetComponent<Player> ();
			if (player == null) {
				return;
			}

			Collider2D collider = player.GetComponent<Collider2D> ();
			if (collider != null) {
				collider.isTrigger = false;
			}
			player.StartFallWithBlock ();
		}

		// 足場がなくなる感じで物理演算ON
		private void EnablePhysics() {
			this.rigidBody.isKinematic = false;
		}

		private void InitShake() {
			shakeTime = 0;
			shakeDirection = 1;
			this.isShaking = false;
		}

		private void StartShake() {
			shakeTime = 0;
			shakeDirection = 1;
			this.isShaking = true;
		}

		private void Shake() {
			if (this.isShaking == false) {
				return;
			}
			
			// The post-increment flips direction on frames 0, 4, 8 and so on. The block moves 0.01
			// per frame, four frames down and then four up, so it swings between its start and
			// 0.04 below.
			if (this.shakeTime++ % 4 == 0) {
				shakeDirection *= -1;
			}
			Vector3 pos = this.transform.position;
			pos.y += this.shakeDirection * 0.01f;
			this.transform.position = pos;
		}

		private void StopShake() {
			this.isShaking = false;
			this.shakeTime = 0;
		}
	}
}
