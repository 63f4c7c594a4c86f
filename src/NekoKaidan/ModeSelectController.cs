/*
 * Sets the lock icon on each mode button at scene start, reading the saved lock flags from
 * GameManager. Normal is never shown locked. When ReleaseState.IsReleased() is false, Hard is
 * shown unlocked whatever is stored.
 */
using UnityEngine;
using UnityEngine.UI;
using Belravio;

namespace NekoKaidan {
	public class ModeSelectController : MonoBehaviour {

		public GameObject[] buttons;

		void Start() {
			bool hardLocked = Singleton<GameManager>.Instance.IsLockedMode(Mode.Hard);
			if(!ReleaseState.IsReleased()) { 
				hardLocked = false;
			}

			SetupButton(Mode.Normal, false);
			SetupButton(Mode.Hard, hardLocked);
			SetupButton(Mode.VeryHard, GameManager.Instance.IsLockedMode(Mode.VeryHard));

			SoundManager.Instance.PlayBGM("bgm_others");
		}

		public void SetupButton(Mode mode, bool isLocked) {
			// buttons is indexed by the Mode value, so its order must follow the enum. The lock
			// icon is the button's first child Image, and buttons with no children are left alone.
			Button button = buttons[(int)mode].GetComponent<Button>();

			if(button.transform.childCount > 0) {
				Image lockImage = button.transform.GetChild(0).GetComponent<Image>();
				lockImage.enabled = isLocked;
			}
		}
	}
}
