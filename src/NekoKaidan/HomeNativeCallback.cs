/*
 * OnSelectQuitApp quits the application, and after any level loads the native game-clear view is
 * hidden.
 */
using UnityEngine;

namespace NekoKaidan {
	public class HomeNativeCallback : MonoBehaviour {

		public void OnSelectQuitApp() {
			Application.Quit();
		}

		void OnLevelWasLoaded(int level) {

			NativePlugin.HideGameClear();
		}
	}
}
