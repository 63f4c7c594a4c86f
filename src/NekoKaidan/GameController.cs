/*
 * Runs one play session. Start loads the stage for the chosen mode and number and hands it to the
 * block and background builders. Button clicks, falls and block touches from other objects are
 * routed through here. gameState goes from Ready to Playing on the first climb or turn, to Falling
 * when the player drops, to Pause and back, and to Result on clear or game over; Pause and Result
 * also freeze Time.timeScale.
 */
using UnityEngine;
using Belravio;

namespace NekoKaidan
{
	/// <summary>
	/// ゲーム画面の制御クラス
	/// </summary>
	public class GameController : MonoBehaviour
	{
		public enum GameState
		{
			Ready,
			Playing,
			Pause,
			Falling,
			Result
		}

		public BlockCreator blockCreator;
		public GameObject fallEffect;
		public Player player;
		public BlindController blindController;
		public ObstacleController obstacleController;
		public BackgroundController backgroundController;
		public GameGUIController guiController;

		/// <summary>
		/// Fallエフェクトの座標Y
		/// </summary>
		public float fallEffectPositionY;
		
		public GameState gameState { get; private set; }
		/// <summary>
		/// The state restored on resume; it is Ready until the first pause.
		/// </summary>
		private GameState oldGameState;
		private Stage currentStage;
		
		public int stepCount;
		
		public Block startBlock;

		void Awake ()
		{
			// timeScale is global, and pause or a result leaves it at 0, so a newly loaded game
			// scene must reset it.
			Time.timeScale = 1;
			gameState = GameState.Ready;
		}
	
		void Start ()
		{
			stepCount = 0;
			currentStage = StageLoader.load (GameManager.Instance.mode, GameManager.Instance.stageNo);
			blockCreator.Setup (currentStage);
			backgroundController.Setup ();
			
			SoundManager.Instance.StopBGM ();
			SoundManager.Instance.PlayBGM (SoundManager.Instance.GetRandomBGM ());
		}
	
		//オブジェクトが落ちたとき
		public void OnFallPlayer ()
		{
			ShowFallEffect ();
			gameState = GameState.Falling;
			blindController.StopBlind ();
		}
	
		/// <summary>
		/// 落下演出
		/// </summary>
		void ShowFallEffect ()
		{
			Vector3 position = player.transform.position;
			position.y += fallEffectPositionY;
			GameObject effect = (GameObject)Instantiate (fallEffect, position, Quaternion.identity);
			// Parenting to the player keeps the effect moving with the falling player.
			effect.transform.parent = player.transform;
		}
	
		/// <summary>
		/// ブロック生成チェック
		/// </summary>
		public void OnCreateBlock ()
		{
			// Both builders measure their progress against the same stepCount.
			blockCreator.OnCreateBlock (stepCount);
			backgroundController.CreateBackground (stepCount);
		}
	
		/// <summary>
		/// 暗闇モードのブロックを踏んだとき
		/// </summary>
		public void OnTouchBlindBlock ()
		{
			blindController.StartBlind ();
		}

		/// <summary>
		/// 流れ森モードのブロックを踏んだとき
		/// </summary>
		public void OnTouchObstacleBlock (Transform touchTransform)
		{
			// The area number at the current step chooses the obstacle's sprite set.
			int areaNo = backgroundController.GetAreaNo (stepCount);
			Log.D ("areaNo:" + areaNo + " step:" + stepCount);
			obstacleController.CreateObstacle (touchTransform, areaNo);
		}

		/// <summary>
		/// 昇るボタンをクリック
		/// </summary>
		public void OnClickClimbButton ()
		{
			if (gameState == GameState.Pause) {
				return;
			}

			if (gameState == GameState.Ready) {
				gameState = GameState.Playing;
				Rigidbody2D body = startBlock.GetComponent<Rigidbody2D> ();
				// The start block stays kinematic, and so fixed in place, until the first input;
				// turning that off lets physics move it.
				body.isKinematic = false;
			}
			player.OnClickClimb ();
		}

		/// <summary>
		/// 向き転換ボタンをクリック
		/// </summary>
		public void OnClickTurnButton ()
		{
			if (gameState == GameState.Pause) {
				return;
			}

			// Turning also starts play, and releases the start block as the first climb does.
			if (gameState == GameState.Ready) {
				gameState = GameState.Playing;
				startBlock.GetComponent<Rigidbody2D> ().isKinematic = false;
			}
			
			player.OnClickTurn ();
		}

		/// <summary>
		/// ポーズボタンをクリック
		/// クリア、ゲームオーバー後には反応しない
		/// </summary>
		public void OnClickPauseButton ()
		{
			// Result ignores pause, so the result screen stays up.
			if (gameState == GameState.Result) {
				return;
			}

			// Pressing pause again while paused resumes play.
			if (gameState == GameState.Pause) {
				OnClickResumeButton ();
				return;
			}

			Time.timeScale = 0;
			oldGameState = gameState;
			gameState = GameState.Pause;
			guiController.SetPauseMenuActive (true);
		}
		
		/// <summary>
		/// ポーズを解除
		/// </summary>
		public void OnClickResumeButton ()
		{
			guiController.SetPauseMenuActive (false);
			Time.timeScale = 1;
			// Restores whichever state held before the pause, such as Ready or Falling.
			gameState = oldGameState;
		}
		
		/// <summary>
		/// 残りのジャンプ回数を取得
		/// </summary>
		public int GetLastStepNum ()
		{
			// Example: 120 total blocks and stepCount 45 give 75.
			return blockCreator.totalBlock - stepCount;
		}

		/// <summary>
		/// ゲームオーバー
		/// </summary>
		public void OnGameOver ()
		{
			gameState = GameState.Result;
			Time.timeScale = 0;
			SoundManager.Instance.PlaySE (SoundManager.SEType.GameOver);
			SoundManager.Instance.StopBGM ();
			guiController.SetGameOverMenuActive (true);
			
			NativePlugin.ShowResultAd();
			NativePlugin.SendAnalyticsScreen(AnalyticsConstants.ScreenNameLose);
		}

		/// <summary>
		/// ゲームクリア
		/// </summary>
		public void OnGameClear ()
		{
			gameState = GameState.Result;
			Time.timeScale = 0;
			
			// Clear uses the native clear screen rather than a GUI menu; GameNativeCallback
			// handles that screen's buttons.
			GameManager.Instance.ClearStage ();
			SoundManager.Instance.StopBGM ();
			SoundManager.Instance.PlaySE (SoundManager.SEType.ClearStage);
			GameManager.Instance.HideBannerAd();
			NativePlugin.ShowGameClear ();
		}
	}
}
