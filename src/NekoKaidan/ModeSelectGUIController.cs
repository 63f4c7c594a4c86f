/*
 * Handles the mode-select screen. In Awake it opens VeryHard once enough Hard stages are cleared.
 * Awake runs before ModeSelectController.Start, so a mode opened here already shows without its
 * lock on the same visit. Each mode button then chooses between SelectMode, which loads the
 * stage-select scene, and a native message or purchase flow when that mode is locked.
 */
using UnityEngine;
using UnityEngine.UI;
using Belravio;

namespace NekoKaidan {
	public class ModeSelectGUIController : MonoBehaviour {

		public ModeSelectController modeSelectController;

		void Awake() {
			CheckVeryHard();
			NativePlugin.SendAnalyticsScreen(AnalyticsConstants.ScreenNameMode);
		}

		void CheckVeryHard() {
			if(GameManager.Instance.IsLockedMode(Mode.VeryHard) == false) {
				return;
			}

			int num = StageManager.Instance.GetClearedNum(Mode.Hard);
			// Compares against the number of Hard stages cleared. Once the count reaches
			// Constants.UnlockVeryHardStageNum, VeryHard is opened permanently, and later visits
			// return early.
			if(num >= Constants.UnlockVeryHardStageNum) {
				GameManager.Instance.OpenMode(Mode.VeryHard);
			}
		}

		public void OnClickNormalButton() {
			GameManager.Instance.SelectMode(Mode.Normal);
			SoundManager.Instance.PlaySE(SoundManager.SEType.SelectButton);
		}

		public void OnClickHardButton() {

			// Purchase is offered only in released builds; otherwise Hard is entered directly, as
			// its icon in ModeSelectController already shows.
			if(Singleton<GameManager>.Instance.IsLockedMode(Mode.Hard) && ReleaseState.IsReleased()) {
				//購入処理
				NativePlugin.UnlockHardMode();
			}
			else {
				Singleton<GameManager>.Instance.SelectMode(Mode.Hard);
				Singleton<SoundManager>.Instance.PlaySE(SoundManager.SEType.SelectButton);
			}
		}

		public void OnClickVeryHardButton() {

			if(GameManager.Instance.IsLockedMode(Mode.VeryHard)) {
				Log.D("VeryHard is locked.");
				NativePlugin.ShowVeryHardLockedMessage();
			}
			else {
				Log.D("VeryHard is opened.");
				GameManager.Instance.SelectMode(Mode.VeryHard);
				SoundManager.Instance.PlaySE(SoundManager.SEType.SelectButton);
			}
		}

		public void OnClickBackButton() {
			Application.LoadLevel(SceneNames.Top);
			SoundManager.Instance.PlaySE(SoundManager.SEType.SelectButton);
		}
	}
}
