/*
 * Moves the cat one block per tap up a staircase, and handles landing, falling and reaching the
 * goal. OnClickTurn reverses direction and then climbs. A climb asks GameController for a block,
 * and Move jumps one block sideways and up, counts the step, and linecasts down onto groundLayer.
 * A block found under the cat goes to HitGround, which reacts by block type and advances the
 * background, camera and effects. No block starts a fall: ReadyFall freezes the body and notifies
 * GameController, then Fall releases it to gravity, and while falling Update forces any block it
 * touches to drop.
 */
using UnityEngine;
using Belravio;

namespace NekoKaidan {
	public class Player : MonoBehaviour {
		public LayerMask groundLayer;
		public Block block;
		public GameController gameController;
		public BackgroundController backgroundController;
		public CameraController cameraController;

		public int catSEInterval = 20;

		private Transform linecastStart;
		private Transform linecastEnd;
		private State state;
		private Vector3 blockSize;
		private int direction = -1;
		private Animator animator;
		private bool triggerMoved;

		public FastEffect fastEffect;

		Rigidbody2D rigidBody;

		enum State {
			None,
			Climb,
			Turn,
			Move,
			Fall,
			Goal
		}

		void Start () {
			animator = GetComponent<Animator>();
			// A single step covers one block's sprite width sideways and one block's height
			// upward.
			blockSize = block.GetComponent<SpriteRenderer>().bounds.size;
			rigidBody = GetComponent<Rigidbody2D>();

			linecastStart = transform.FindChild("LinecastStart");
			linecastEnd = transform.FindChild("LinecastEnd");

			state = State.None;

			triggerMoved = false;

			animator.SetInteger("Direction", direction);
		}
		
		void Update () {
			if(state == State.Fall) {
				CheckFallCollision();
			}
		}

		void UpdatePlay() {

			Block checkBlock = null;

			RaycastHit2D hit = Physics2D.Linecast(linecastStart.position, linecastEnd.position, groundLayer);
			if(hit.transform != null) {
				checkBlock = hit.transform.GetComponent<Block>();
			}
			if(checkBlock != null) {
				//着地
				HitGround(checkBlock);
			}
			else {
				// When the cat is already falling, a second fall is not started.
				if(state != State.Fall) {
					//落下
					NoGround();
				}
			}
		}

		void CheckFallCollision() {

			Block checkBlock = null;

			RaycastHit2D hit = Physics2D.Linecast(linecastStart.position, linecastEnd.position, groundLayer);
			if(hit.transform != null) {
				checkBlock = hit.transform.GetComponent<Block>();
			}
			if(checkBlock != null) {
				checkBlock.ForceFall();
				// The collider is made a trigger, so the cat no longer collides physically with
				// blocks after touching one mid-fall.
				BoxCollider2D coll = GetComponent<BoxCollider2D>();
				coll.isTrigger = true;
			}
		}

		void Move() {
		
			Vector3 pos = transform.position;
			pos.x += blockSize.x * direction;
			pos.y += blockSize.y;

			transform.position = pos;
			// State returns to None before UpdatePlay, so NoGround can still start a fall.
			// triggerMoved lets HitGround react once for this move.
			state = State.None;

			++gameController.stepCount;
			triggerMoved = true;
			UpdatePlay();
		}

		void Climb () {
			animator.SetTrigger("Climb");
			state = State.Move;

			gameController.OnCreateBlock();

			Move();
		}

		void Turn () {
			// Turning always flips between -1 and 1 and then climbs, so a turn costs a step like a
			// climb.
			direction *= -1;
			animator.SetInteger("Direction", direction);
			animator.SetTrigger("Turn");
			state = State.Climb;

			Climb();
		}

		void Fall() {
			Log.D("Fall");
			// The body becomes dynamic, so gravity takes over. Moving LinecastEnd 0.5 lower lets
			// CheckFallCollision reach blocks further below.
			rigidBody.isKinematic = false;

			Vector3 pos = linecastEnd.position;
			pos.y += -0.5f;
			linecastEnd.position = pos;

			SoundManager.Instance.PlaySE(SoundManager.SEType.Fall);
		}

		public void OnClickClimb () {

			if(state == State.Goal || state == State.Fall) {
				//ゴール後や落下中は実行しない
				return;
			}

			if(state == State.Move || state == State.Climb) {
				CancelInvoke("Move");
				Move();
			}

			state = State.Climb;
			Climb();
		}

		public void OnClickTurn () {

			if(state == State.Goal || state == State.Fall) {
				return;
			}

			// A pending "Move" Invoke is cancelled and the move runs at once, so inputs are not
			// queued behind it.
			if(state == State.Move || state == State.Climb) {
				CancelInvoke("Move");
				Move();
			}

			state = State.Turn;

			Turn();
		}

		/// <summary>
		/// Unlike NoGround and HitFireBlock, this falls immediately instead of after one second.
		/// </summary>
		public void StartFallWithBlock() {
			ReadyFall();
			Fall();
		}

		private void ReadyFall() {
			
			animator.SetTrigger("Fall");
			// Kinematic holds the cat in place during the surprised pause. The Fall state then
			// blocks input and further landing checks until the body is released.
			rigidBody.isKinematic = true;

			state = State.Fall;

			gameController.OnFallPlayer();

			SoundManager.Instance.PlaySE(SoundManager.SEType.Surprise);

			fastEffect.StopEffect();
		}

		void NoGround() {
			Log.D("No Ground :" + state);

			ReadyFall();
			Invoke("Fall", 1f);

		}

		void HitGround(Block block) {
			// The landing is handled only after a Move; the flag is cleared at the end whatever
			// the outcome.
			if(block != null && triggerMoved) {

				if(block.type == BlockType.Goal) {

					state = State.Goal;
					// The Goal state blocks input at once, and GameController is told 0.5 seconds
					// later.
					Invoke("HitGoalBlock", 0.5f);
				}
				else if(block.type == BlockType.Blind) {
					HitBlindBlock();
				}
				else if(block.type == BlockType.Front) {
					HitObstacleBlock();
				}
				else if(gameController.stepCount % catSEInterval == 0) {
					SoundManager.Instance.PlaySE(SoundManager.SEType.Noise);
				}

				// These effects run for every block type, the goal included.
				block.StartFall();

				backgroundController.Move(direction);

				cameraController.SetTargetPosition(transform.position);

				SoundManager.Instance.PlaySE(SoundManager.SEType.Climb);

				fastEffect.ShowEffect(direction);
			}
			triggerMoved = false;
		}

		public void HitBlindBlock() {

			gameController.OnTouchBlindBlock();

			SoundManager.Instance.PlaySE(SoundManager.SEType.Blind);
		}

		public void HitFireBlock() {
			// Guards against a second fall starting if the cat is already falling.
			if(state == State.Fall) return;

			ReadyFall();
			Invoke("Fall", 1f);
		}

		public void HitObstacleBlock() {
			gameController.OnTouchObstacleBlock(transform);
		}

		void HitGoalBlock() {
			gameController.OnGameClear();
		}
	}
}
