using UnityEngine;
using UnityEngine.UI;
using Belravio;

namespace NekoKaidan {
	/// <summary>
	/// Home screen: sound toggle, campaign button, tutorial button, sharing, ranking and the start
	/// button.
	/// </summary>
	public class HomeGUIController : MonoBehaviour {

		public GameObject soundButton;
		public Sprite[] soundButtonSprite;
		public GameObject campaignButton;
		public GameObject tutorialButton;

		void Awake() {
			ChangeActiveStateHelpButton();
			ChangeActiveStateCampaignButton();
			NativePlugin.SendAnalyticsScreen("トップ");
		}

		void Start() {
			SetupSound(Singleton<GameManager>.Instance.IsEnableSound());
			Singleton<SoundManager>.Instance.PlayBGM("bgm_others");

			// The interstitial only shows on a return to the top screen, never at the first launch
			// of the session.
			if(Singleton<GameManager>.Instance.isShownTopScreen) {
				NativePlugin.ShowTopInterstitialAd();
			}
		}

		void ChangeActiveStateHelpButton() {
			// Help stays hidden until the tutorial has been seen once, since the first stage entry
			// goes through it anyway.
			if(!Singleton<PlayerPrefsManager>.Instance.IsShownTutorial()) {
				tutorialButton.SetActive(false);
			}
		}

		void ChangeActiveStateCampaignButton() {
			
			// Visibility is set in the callback because campaign data arrives only after loading;
			// the image stays as it is until then.
			Belravio.Singleton<Belravio.CampaignManager>.Instance.LoadCampaign(() => {
				Image image = campaignButton.GetComponent<Image>();
				image.enabled = Singleton<Belravio.CampaignManager>.Instance.IsDuringCampaign();
			}, false);
		}

		public void OnClickStartButton() {
			Singleton<SoundManager>.Instance.PlaySE(SoundManager.SEType.SelectButton);
			Application.LoadLevel("ModeSelect");

			// Marks the top screen as seen so the next Home visit shows the interstitial.
			Singleton<GameManager>.Instance.isShownTopScreen = true;
		}

		public void OnClickCampaignButton() {

			Singleton<SoundManager>.Instance.PlaySE(SoundManager.SEType.SelectButton);

			NativePlugin.ShowCampaignDialog(
				Singleton<Belravio.CampaignManager>.Instance.GetCampaignText(), 
				string.Empty, 
				string.Empty);
		}

		public void OnClickFacebookButton() {
			Singleton<SoundManager>.Instance.PlaySE(SoundManager.SEType.SelectButton);
			NativePlugin.ShareFacebookTop();
		}

		public void OnClickTwitterButton() {
			Singleton<SoundManager>.Instance.PlaySE(SoundManager.SEType.SelectButton);
			NativePlugin.ShareTwitterTop();
		}

		public void OnClickRankButton() {
			Singleton<SoundManager>.Instance.PlaySE(SoundManager.SEType.SelectButton);
			Singleton<RankingManager>.Instance.PresentRanking();
			NativePlugin.SendAnalyticsClick("トップ", "順位");
		}

		public void OnClickSoundButton() {
			// Reads the saved setting and flips it; SetupSound saves it and updates the sprite.
			SetupSound(!Singleton<GameManager>.Instance.IsEnableSound());
			// Played after the change, so turning sound off makes this click silent.
			Singleton<SoundManager>.Instance.PlaySE(SoundManager.SEType.SelectButton);
			NativePlugin.SendAnalyticsClick("トップ", "音量");
		}

		public void OnClickNyampooButton() {
			Singleton<SoundManager>.Instance.PlaySE(SoundManager.SEType.Noise);
			NativePlugin.OpenNyampooSeriesPage();
		}

		public void OnClickHelpButton() {
			Singleton<SoundManager>.Instance.PlaySE(SoundManager.SEType.SelectButton);
			Application.LoadLevel("Tutorial");

			NativePlugin.SendAnalyticsClick("トップ", "ヘルプ");
		}

		private void SetupSound(bool enableSounds) {
			Singleton<GameManager>.Instance.SetSound(enableSounds);
			UpdateSoundButtonSprite(enableSounds);
		}

		private void UpdateSoundButtonSprite(bool enable) {
			Button button = soundButton.GetComponent<Button>();
			int onoff = (enable ? 1 : 0);
			// Sprite 0 is the off look and sprite 1 the on look.
			button.image.sprite = soundButtonSprite[onoff];
		}
	}
}
