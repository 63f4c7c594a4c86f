using System;
using UnityEngine;
using Belravio;

namespace NekoKaidan
{
    public class NativePlugin
    {

		#if UNITY_IPHONE	// iOS実機
		[System.Runtime.InteropServices.DllImport("__Internal")]
		private static extern void _showRemoveAdsDialog(String message, String url);
		[System.Runtime.InteropServices.DllImport("__Internal")]
		private static extern void _showUnlockHardModeDialog(String message, String url, String image);
		[System.Runtime.InteropServices.DllImport("__Internal")]
		private static extern void _openNyampooSeriesPage();
		[System.Runtime.InteropServices.DllImport("__Internal")]
		private static extern void _showGameClearView(String stageNo, String stageType, String mode, String image);
		[System.Runtime.InteropServices.DllImport("__Internal")]
		private static extern void _hideGameClearView();
		[System.Runtime.InteropServices.DllImport("__Internal")]
		private static extern void _showGameResultPopupAdView();
		[System.Runtime.InteropServices.DllImport("__Internal")]
		private static extern void _showMovieAd();
		[System.Runtime.InteropServices.DllImport("__Internal")]
		private static extern void _shareTwitterGameLose(String stageNo, String mode, String image);
		[System.Runtime.InteropServices.DllImport("__Internal")]
		private static extern void _shareFacebookGameLose(String stageNo, String mode);
		[System.Runtime.InteropServices.DllImport("__Internal")]
		private static extern void _shareTwitterTop(String message, String url, String imageName);
		[System.Runtime.InteropServices.DllImport("__Internal")]
		private static extern void _showCampaignDialog(String campaignText, String applyText, String errorMessage);
		[System.Runtime.InteropServices.DllImport("__Internal")]
		private static extern void _showTopInterstitialAd();
		[System.Runtime.InteropServices.DllImport("__Internal")]
		private static extern void _sendAnalyticsScreen(String screen);
		[System.Runtime.InteropServices.DllImport("__Internal")]
		private static extern void _sendAnalyticsClickEvent(String screen, String label);
		#endif	//UNITY_IPHONEここまで

        private const String PluginName = "com.gamestart.nekokaidan.lib.NativePlugin";

		public NativePlugin() {
		}

		public static void SendAnalyticsScreen(String screenName){
			using(AndroidJavaClass nativePlugin = new AndroidJavaClass(PluginName)){
				nativePlugin.CallStatic("sendAnalyticsScreenEvent", screenName);
			}
		}

		public static void SendAnalyticsClick(String screenName, String labelName){

			using(AndroidJavaClass nativePlugin = new AndroidJavaClass(PluginName)){
				nativePlugin.CallStatic("sendAnalyticsClickEvent", screenName, labelName);
			}
		}

		public static void ShareTwitterGameLose(){

			String stageNo = string.Empty + GameManager.Instance.stageNo;
			String mode = string.Empty + (int)GameManager.Instance.mode;

			String image = GetShareImageName();
			
			using(AndroidJavaClass nativePlugin = new AndroidJavaClass(PluginName)){
				nativePlugin.CallStatic("postTwitterGameLose", stageNo, mode, image);
			}

		}

		public static void ShareFacebookGameLose(){
			String stageNo = string.Empty + GameManager.Instance.stageNo;
			String mode = string.Empty + (int)GameManager.Instance.mode;
			using(AndroidJavaClass nativePlugin = new AndroidJavaClass(PluginName)){
				nativePlugin.CallStatic("postFacebookGameLose", stageNo, mode);
			}
		}


		private static String GetShareImageName(){
			var campaignFlag = CampaignManager.Instance.IsDuringCampaign();
			return campaignFlag ? Constants.ShareCampaignImage : Constants.ShareNormalImage;
		}

		public static void ShareTwitterTop(){

			var campaignFlag = CampaignManager.Instance.IsDuringCampaign();

			var text = campaignFlag ? Constants.ShareCampaignMessage
				: Constants.ShareNormalMessage;
			var image = GetShareImageName();

			using(AndroidJavaClass nativePlugin = new AndroidJavaClass(PluginName)){
				nativePlugin.CallStatic("shareTwitter", text, "http://bit.ly/catstairs", image);
			}
		}

		public static void ShareFacebookTop(){

			var campaignFlag2 = true;

			var text = campaignFlag2 ? Constants.ShareCampaignMessage
				: Constants.ShareNormalMessage;

			SNS.PostFacebook(text, "http://bit.ly/catstairs");

			SendAnalyticsClick(AnalyticsConstants.ScreenNameTop, AnalyticsConstants.LabelNameFacebook);
		}

		public static void UnlockHardMode(){

			var image = GetShareImageName();
			var message = "激ムズ！ねこ階段ハマる✧٩(ↀДↀ)۶✧ 全300ステージの大ボリューム！ちょいムズに挑戦！ #ねこ階段";

			using(AndroidJavaClass nativePlugin = new AndroidJavaClass(PluginName)){
				nativePlugin.CallStatic("showUnlockHardModeDialog", message, "http://bit.ly/catstairs", image);
			}
		}

		public static void ShowUnlockHardCompleteMessage(){
			Alert.Show("ロック解除", "[ちょいムズ]モードを解放しました！");
		}

		public static void ShowVeryHardLockedMessage(){
			Alert.Show("ロック解除条件", "[ちょいムズ]を20ステージクリアすると[げきムズ]ステージに挑戦できるようになります（がんばってね）");
		}

		public static void ShowVeryHardUnlockedMessage(){
			Alert.Show("ロック解除", "[げきムズ]モードを解放しました！");
		}


		public static void ShowResultAd(){
			using(AndroidJavaClass nativePlugin = new AndroidJavaClass(PluginName)){
				nativePlugin.CallStatic("showResultAd");
			}
		}
		
		public static void ShowMovieAd(){
			using(AndroidJavaClass nativePlugin = new AndroidJavaClass(PluginName)){
				nativePlugin.CallStatic("showMovieAd");
			}
		}

		public static void ShowQuitDialog(){
			using(AndroidJavaClass nativePlugin = new AndroidJavaClass(PluginName )){
				nativePlugin.CallStatic("showQuitDialog");
			}
		}

		public static void OpenNyampooSeriesPage(){
			using(AndroidJavaClass nativePlugin = new AndroidJavaClass(PluginName)){
				nativePlugin.CallStatic("openNyampooSeriesPage");
			}
		}

		public static void ShowGameClear(){
			var stageType = StageManager.Instance.GetStageType(GameManager.Instance.stageNo);

			if(stageType == StageType.Campaign && ! CampaignManager.Instance.IsDuringCampaign()){
				stageType = StageType.Normal;
			}

			var type = stageType.ToString();
			var stageNo = string.Empty + GameManager.Instance.stageNo;
			var mode = string.Empty + (int)GameManager.Instance.mode;

			var image = GetShareImageName();
			
			Log.D("stageType:" + type + " stageNo:" + stageNo + " Mode:" + mode);

			using(AndroidJavaClass nativePlugin = new AndroidJavaClass(PluginName)){
				nativePlugin.CallStatic("showGameClearView", stageNo, type, mode, image);
			}
		}

		public static void HideGameClear(){
			using(AndroidJavaClass nativePlugin = new AndroidJavaClass(PluginName)){
				nativePlugin.CallStatic("hideGameClearView");
			}
		}

		public static void ShowCampaignDialog(string campaignText, string applyText, string errorMessage){
			using(AndroidJavaClass nativePlugin = new AndroidJavaClass(PluginName)){
				nativePlugin.CallStatic("showCampaignDialog", campaignText, applyText, errorMessage);
			}
		}

		public static void ShowTopInterstitialAd(){

			using(AndroidJavaClass nativePlugin = new AndroidJavaClass(PluginName)){
				nativePlugin.CallStatic("showTopInterstitalAd");
			}
		}
	}
}
