using UnityEngine;
using Belravio;

namespace NekoKaidan {
	public class StageSelectGUIController : MonoBehaviour {

		public PagerController pager;
		
		void Awake() {
			int mode = (int)Singleton<GameManager>.Instance.mode;
			NativePlugin.SendAnalyticsScreen(AnalyticsConstants.ScreenNameStages[mode]);
		}

		public void OnClickBackButton() {
			Application.LoadLevel("ModeSelect");
			Singleton<SoundManager>.Instance.PlaySE(SoundManager.SEType.SelectButton);
		}

		public void OnClickPageLeft() {
			pager.PageLeft();

			Singleton<SoundManager>.Instance.PlaySE(SoundManager.SEType.SelectButton);
		}

		public void OnClickPageRight() {
			pager.PageRight();

			Singleton<SoundManager>.Instance.PlaySE(SoundManager.SEType.SelectButton);
		}
	}
}
