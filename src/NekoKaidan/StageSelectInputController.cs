/*
 * Escape (Android back) runs the same handler as the on-screen back button, returning to mode
 * selection.
 */
using UnityEngine;

namespace NekoKaidan {
	public class StageSelectInputController : MonoBehaviour {

		public StageSelectGUIController GUIController;

		void Update () {
			if(Input.GetKeyDown(KeyCode.Escape)) {
				GUIController.OnClickBackButton();
			}
		}
	}
}
