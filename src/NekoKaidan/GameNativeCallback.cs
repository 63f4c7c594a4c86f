/*
 * Turns clear-screen actions from the native layer into game actions: next stage, home, a movie
 * ad, and a campaign dialog. The campaign dialog needs a stored Lobi user ID. Without one, a
 * signed-in player goes through the ranking request first, and a signed-out player gets an error
 * dialog.
 */
using UnityEngine;
using Belravio;
using Beltelio.Lobi.SDK;

namespace NekoKaidan
{
	/// <summary>
	/// ゲーム画面用ネイティブ側から呼び出されるコールバック
	/// </summary>
	public class GameNativeCallback : MonoBehaviour
	{
		public GameGUIController guiController;
		
		/// <summary>
		/// ゲームクリア画面の次へクリック
		/// </summary>
		public void GameClearNext ()
		{
			guiController.OnClickNextStageButton();
		}
		
		/// <summary>
		/// ゲームクリア画面の動画広告付き次へをクリック
		/// BGMを消す
		/// </summary>
		public void GameClearNextWithMovie()
		{
			// Only stops the BGM and starts the ad; this method does not advance the stage.
			SoundManager.Instance.StopBGM();
			NativePlugin.ShowMovieAd ();
		}
		
		/// <summary>
		/// 動画広告付きで失敗した
		/// </summary>
		public void GameClearMovieFailure()
		{
			// A failed movie ad falls back to the plain next-stage path.
			guiController.OnClickNextStageButton();
		}

		/// <summary>
		/// ゲームクリア画面のホームに戻るをクリック
		/// </summary>
		public void GameClearHome()
		{
			guiController.OnClickHomeButton();
		}
		
		/// <summary>
		/// キャンペーン情報を取得してダイアログを表示
		/// </summary>
		public void RequestGameClearCampaignData()
		{
			Log.D ("Request campaign data");
			
			if(string.IsNullOrEmpty(PlayerPrefsManager.Instance.GetLobiUID())) {
				
				// ユーザー登録前(Lobiログイン必要)
				// LobiUID をサーバに登録してランキング情報を取得する。
				if (LobiCoreBridge.IsSignedIn ()) {
					// The callback shows the dialog on success and the error dialog otherwise.
					RankingManager.Instance.LobiGetRanking (LobiGetRankingCallback);
				} else {
					// エラー状態を表示する
					ShowLobiError ();
				}
			} else {
				// キャンペーンダイアログを表示
				ShowCampaignDialog();
			}
		}
		
		private void LobiGetRankingCallback( bool success )
		{
			if (success) {
				ShowCampaignDialog ();
			} else {
				ShowLobiError ();
			}
		}
		
		private void ShowLobiError()
		{
			Log.D ("ShowLobiError");
			// Passes empty campaign and tweet text plus an error message, the reverse of how
			// ShowCampaignDialog fills the same three arguments.
			NativePlugin.ShowCampaignDialog (string.Empty, string.Empty, "キャンペーン情報の取得中にエラーが発生しました。" );
		}
		
		private void ShowCampaignDialog ()
		{
			Log.D ("ShowCampaignDialog");
			string lobiUID = PlayerPrefsManager.Instance.GetLobiUID ();
			if (!string.IsNullOrEmpty (lobiUID) && lobiUID.Length > 5) {
				// Only the first five characters go into the tweet; an eight-character ID keeps
				// five, and shorter IDs stay whole.
				lobiUID = lobiUID.Substring( 0,5 );
			}
			
			// The mode's enum value indexes the names array.
			string gameModeName = Constants.GameModeNames[(int)GameManager.Instance.mode];
			string tweetText = string.Format("激ムズ！ねこ階段 {0}{1}クリア！ギフト券もらえると嬉しいな [{2}_{3}] @sample_campaign #ねこ階段 #ねこ階段キャンペーン", gameModeName, GameManager.Instance.stageNo, lobiUID, "Android");
			
			NativePlugin.ShowCampaignDialog ( CampaignManager.Instance.GetCampaignText(), tweetText, string.Empty );
		}
		
		/// <summary>
		/// Runs on every scene load while this object exists, hiding the native clear screen so it
		/// does not stay over the new scene.
		/// </summary>
		void OnLevelWasLoaded(int level)
		{
			 // ゲームクリア画面を非表示にする
			NativePlugin.HideGameClear();
		}
	}
}
