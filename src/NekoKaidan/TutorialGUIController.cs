/*
 * Handles the tutorial's close button, reading the "tutorial shown" flag once in Awake. On the
 * first viewing the button uses gameStartSprite, and closing saves the flag and loads the game
 * scene for the stage already selected. On later viewings, closing returns to the top scene.
 */
using UnityEngine;
using UnityEngine.UI;

namespace NekoKaidan {
	public class TutorialGUIController : MonoBehaviour {

		public Button closeButton;
		public Sprite gameStartSprite;

		private bool isShownTutorial;

		void Awake() {
			isShownTutorial = PlayerPrefsManager.Instance.IsShownTutorial();

			if(!isShownTutorial) {
				ChangeCloseButtonSprite();
			}
		}

		void ChangeCloseButtonSprite() {
			closeButton.image.sprite = gameStartSprite;
		} 

		public void OnClickCloseButton() {
			SoundManager.Instance.PlaySE(SoundManager.SEType.SelectButton);

			if(isShownTutorial) {
				Application.LoadLevel(SceneNames.Top);
			}
			else {
				PlayerPrefsManager.Instance.SetShownTutorial();
				Application.LoadLevel(SceneNames.Game);
			}
		}
	}
}
