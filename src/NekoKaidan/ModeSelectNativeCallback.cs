/*
 * When the native Hard-mode unlock completes, shows a confirmation, saves Hard as open and clears
 * its lock icon without reloading the scene.
 */
using UnityEngine;
using Belravio;

namespace NekoKaidan {
	public class ModeSelectNativeCallback : MonoBehaviour {

		public ModeSelectController modeSelect;

		void OnCompleteUnlockHardMode() {
			NativePlugin.ShowUnlockHardCompleteMessage();
			Singleton<GameManager>.Instance.OpenMode(Mode.Hard);

			modeSelect.SetupButton(Mode.Hard, false);
		}
	}
}
