/*
 * Reports a per-mode screen view, taking ScreenNameStages by the Mode's integer value. Back
 * returns to mode selection, and the page buttons forward to the pager before playing a click.
 */
using UnityEngine;

namespace NekoKaidan {
	public class StageSelectGUIController : MonoBehaviour {

		public PagerController pager;
		
		void Awake() {
			int mode = (int)GameManager.Instance.mode;
			NativePlugin.SendAnalyticsScreen(AnalyticsConstants.ScreenNameStages[mode]);
		}

		public void OnClickBackButton() {
			Application.LoadLevel(SceneNames.Mode);
			SoundManager.Instance.PlaySE(SoundManager.SEType.SelectButton);
		}

		public void OnClickPageLeft() {
			pager.PageLeft();

			SoundManager.Instance.PlaySE(SoundManager.SEType.SelectButton);
		}

		public void OnClickPageRight() {
			pager.PageRight();

			SoundManager.Instance.PlaySE(SoundManager.SEType.SelectButton);
		}
	}
}
