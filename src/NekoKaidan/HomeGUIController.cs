/*
 * Drives the top screen. Awake sets which buttons show: help appears only once the tutorial has
 * been seen, and the campaign image depends on CampaignManager's answer. Start applies the saved
 * sound setting, starts the menu music and may show an interstitial. The button handlers play a
 * click effect and then move to another scene, call the native plugin, or toggle sound. Sound
 * state lives in GameManager, and this class only mirrors it on the button sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using Belravio;

namespace NekoKaidan {
	public class HomeGUIController : MonoBehaviour {

		public GameObject soundButton;
		public Sprite[] soundButtonSprite;
		public GameObject campaignButton;
		public GameObject tutorialButton;

		void Awake() {
			ChangeActiveStateHelpButton();
			ChangeActiveStateCampaignButton();
			NativePlugin.SendAnalyticsScreen(AnalyticsConstants.ScreenNameTop);
		}

		void Start() {
			SetupSound(GameManager.Instance.IsEnableSound());
			SoundManager.Instance.PlayBGM("bgm_others");

			// The flag is false after GameManager.Setup and set by OnClickStartButton, so the
			// first visit to this screen skips the interstitial and later returns show it.
			if(GameManager.Instance.isShownTopScreen) {
				NativePlugin.ShowTopInterstitialAd();
			}
		}

		void ChangeActiveStateHelpButton() {
			// TutorialGUIController sets this flag when the tutorial first closes, so the help
			// button stays hidden until then.
			if(!PlayerPrefsManager.Instance.IsShownTutorial()) {
				tutorialButton.SetActive(false);
			}
		}

		void ChangeActiveStateCampaignButton() {
			
			// The campaign image is changed only inside the callback, after the campaign has
			// loaded; until then it keeps its scene setting.
			CampaignManager.Instance.LoadCampaign(() => {
				Image image = campaignButton.GetComponent<Image>();
				image.enabled = CampaignManager.Instance.IsDuringCampaign();
			}, false);
		}

		public void OnClickStartButton() {
			SoundManager.Instance.PlaySE(SoundManager.SEType.SelectButton);
			Application.LoadLevel(SceneNames.Mode);

			GameManager.Instance.isShownTopScreen = true;
		}

		public void OnClickCampaignButton() {

			SoundManager.Instance.PlaySE(SoundManager.SEType.SelectButton);

			NativePlugin.ShowCampaignDialog(
				CampaignManager.Instance.GetCampaignText(), 
				string.Empty, 
				string.Empty);
		}

		public void OnClickFacebookButton() {
			SoundManager.Instance.PlaySE(SoundManager.SEType.SelectButton);
			NativePlugin.ShareFacebookTop();
		}

		public void OnClickTwitterButton() {
			SoundManager.Instance.PlaySE(SoundManager.SEType.SelectButton);
			NativePlugin.ShareTwitterTop();
		}

		public void OnClickRankButton() {
			SoundManager.Instance.PlaySE(SoundManager.SEType.SelectButton);
			RankingManager.Instance.PresentRanking();
			NativePlugin.SendAnalyticsClick(AnalyticsConstants.ScreenNameTop, AnalyticsConstants.LabelNameRanking);
		}

		public void OnClickSoundButton() {
			// The stored state is inverted before the click effect plays, so switching sound on
			// makes the click audible, and switching it off mutes the click.
			SetupSound(!GameManager.Instance.IsEnableSound());
			SoundManager.Instance.PlaySE(SoundManager.SEType.SelectButton);
			NativePlugin.SendAnalyticsClick(AnalyticsConstants.ScreenNameTop, AnalyticsConstants.LabelNameSound);
		}

		public void OnClickNyampooButton() {
			SoundManager.Instance.PlaySE(SoundManager.SEType.Noise);
			NativePlugin.OpenNyampooSeriesPage();
		}

		public void OnClickHelpButton() {
			SoundManager.Instance.PlaySE(SoundManager.SEType.SelectButton);
			Application.LoadLevel(SceneNames.Tutorial);

			NativePlugin.SendAnalyticsClick(AnalyticsConstants.ScreenNameTop, AnalyticsConstants.LabelNameHelp);
		}

		private void SetupSound(bool enableSounds) {
			GameManager.Instance.SetSound(enableSounds);
			UpdateSoundButtonSprite(enableSounds);
		}

		/// <summary>
		/// Index 1 is the "on" sprite and 0 the "off" sprite, so soundButtonSprite needs at least
		/// two entries.
		/// </summary>
		private void UpdateSoundButtonSprite(bool enable) {
			Button button = soundButton.GetComponent<Button>();
			int onoff = (enable ? 1 : 0);
			button.image.sprite = soundButtonSprite[onoff];
		}
	}
}
