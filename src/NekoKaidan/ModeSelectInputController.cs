/*
 * Escape (Android back) runs the same handler as the on-screen back button, returning to the top
 * scene.
 */
using UnityEngine;

namespace NekoKaidan {
	public class ModeSelectInputController : MonoBehaviour {

		public ModeSelectGUIController GUIController;

		void Update () {
			if(Input.GetKeyDown(KeyCode.Escape)) {
				GUIController.OnClickBackButton();
			}
		}
	}
}
