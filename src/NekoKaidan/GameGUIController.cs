/*
 * Drives the in-game UI. It shows the stage number once and refreshes the remaining steps every
 * frame from GameController. Climb, turn, pause and resume clicks are forwarded to GameController,
 * and the home, restart and next-stage buttons load scenes. Most buttons also play a sound effect,
 * and GameController calls the Set*Active methods to show or hide menus.
 */
using UnityEngine;
using UnityEngine.UI;
using Belravio;

namespace NekoKaidan
{
	/// <summary>
	/// ゲーム画面GUIの制御クラス
	/// </summary>
	public class GameGUIController : MonoBehaviour
	{
		public GameController gameController;
		
		/// <summary>
		/// 残りのジャンプ回数テキスト
		/// </summary>
		public Text stepCountText;
		
		/// <summary>
		/// ステージ番号テキスト
		/// </summary>
		public Text stageText;
		
		/// <summary>
		/// ポーズメニュー
		/// </summary>
		public GameObject pauseMenu;
		
		/// <summary>
		/// ゲームオーバーメニュー
		/// </summary>
		public GameObject gameOverMenu;
		
		/// <summary>
		/// ゲームクリアメニュー
		/// </summary>
		public GameObject gameClearMenu;
		
		void Awake()
		{
			// ゲーム画面にきたことをアナリティクスに送信
			NativePlugin.SendAnalyticsScreen(AnalyticsConstants.ScreenNameGame);
		}

		void Start ()
		{
			setupStageText ();
			updateStepText ();
		}
		
		void Update ()
		{
			// Refreshing every frame means nothing else has to notify the UI when stepCount
			// changes.
			updateStepText ();
		}
	
		/// <summary>
		/// ジャンプ回数を更新
		/// </summary>
		private void updateStepText ()
		{
			// Pads to three digits: 7 shows as "007", while 1234 keeps all four digits.
			stepCountText.text = string.Format ("{0:000}", gameController.GetLastStepNum ());
		}
		
		/// <summary>
		/// ステージ番号を更新
		/// </summary>
		private void setupStageText ()
		{
			stageText.text = string.Format ("{0}", GameManager.Instance.stageNo);
		}
		
		/// <summary>
		/// かいだんのぼるをクリック
		/// </summary>
		public void OnClickClimbButton ()
		{
			gameController.OnClickClimbButton ();
		}
		
		/// <summary>
		/// かいだんまわるをクリック
		/// </summary>
		public void OnClickTurnButton ()
		{
			gameController.OnClickTurnButton ();
		}
		
		/// <summary>
		/// ポーズボタンをクリック
		/// </summary>
		public void OnClickPauseButton ()
		{
			gameController.OnClickPauseButton ();
			// The sound plays even when this click resumes play.
			SoundManager.Instance.PlaySE (SoundManager.SEType.SelectButton);
		}
		
		/// <summary>
		/// ホームボタンをクリック
		/// </summary>
		public void OnClickHomeButton ()
		{
			SoundManager.Instance.PlaySE (SoundManager.SEType.SelectButton);
			Application.LoadLevel (SceneNames.Top);
			GameManager.Instance.ShowBannerAd();
		}
		
		/// <summary>
		///つづけるボタンをクリック
		/// </summary>
		public void OnClickResumeButton ()
		{
			gameController.OnClickResumeButton ();
			SoundManager.Instance.PlaySE (SoundManager.SEType.SelectButton);
		}
		
		/// <summary>
		/// やりなおすボタンをクリック
		/// </summary>
		public void OnClickRestartButton ()
		{
			// Reloading the game scene restarts the stage; GameController.Awake resets the time
			// scale that pause or a result left at 0.
			Application.LoadLevel (SceneNames.Game);
			SoundManager.Instance.PlaySE (SoundManager.SEType.StartStage);
		}
		
		/// <summary>
		/// 負け時の共有ボタン(Twitter)をクリック
		/// </summary>
		public void OnClickTweetButtonLose ()
		{
			NativePlugin.ShareTwitterGameLose ();
			SoundManager.Instance.PlaySE (SoundManager.SEType.SelectButton);
		}

		/// <summary>
		/// 負け時の共有ボタン(FaceBook)をクリック
		/// </summary>
		public void OnClickFacebookButtonLose ()
		{
			NativePlugin.ShareFacebookGameLose ();
			SoundManager.Instance.PlaySE (SoundManager.SEType.SelectButton);
		}
		
		/// <summary>
		/// クリア時のつぎへボタンをクリック
		/// </summary>
		public void OnClickNextStageButton ()
		{
			// Forces portrait before the next stage loads.
			Screen.orientation = ScreenOrientation.Portrait;
			
			SoundManager.Instance.PlaySE (SoundManager.SEType.StartStage);
			// The stage number is advanced before the reload, so GameController.Start loads the
			// next stage.
			GameManager.Instance.SelectStage (GameManager.Instance.stageNo + 1);
			Application.LoadLevel (SceneNames.Game);
			GameManager.Instance.ShowBannerAd();
		}

		/// <summary>
		/// クリア時のビデオ広告見てつぎへボタンをクリック
		/// </summary>
		public void OnClickNextStageButtonWithVideoAd ()
		{
			// Same as OnClickNextStageButton except that screen orientation is left as it is.
			SoundManager.Instance.PlaySE(SoundManager.SEType.StartStage);
			GameManager.Instance.SelectStage(GameManager.Instance.stageNo + 1);
			Application.LoadLevel(SceneNames.Game);
			GameManager.Instance.ShowBannerAd();
		}
		
		/// <summary>
		/// ポーズメニューの表示・非表示をセット
		/// </summary>
		public void SetPauseMenuActive (bool active)
		{
			pauseMenu.SetActive (active);
		}

		/// <summary>
		/// ゲームオーバーメニューの表示・非表示をセット
		/// </summary>
		public void SetGameOverMenuActive (bool active)
		{
			gameOverMenu.SetActive (active);
		}
		
		/// <summary>
		/// ゲームクリアーメニューの表示・非表示をセット
		/// </summary>
		public void SetGameClearMenuActivie (bool active)
		{
			gameClearMenu.SetActive (active);
		}
	}
}
