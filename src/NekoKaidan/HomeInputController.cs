/*
 * On the top screen, Escape (the Android back button) opens the native quit dialog.
 */
using UnityEngine;

namespace NekoKaidan {
	public class HomeInputController : MonoBehaviour {

		void Update () {

			if(Input.GetKeyDown(KeyCode.Escape)) {

				NativePlugin.ShowQuitDialog();
			}
		}
	}
}
