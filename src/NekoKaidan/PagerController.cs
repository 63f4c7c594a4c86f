/*
 * Steps through four pages, numbered 0 to 3. On each change it calls updateActionDelegate with the
 * new page, highlights the matching dot, and enables the left and right buttons only where another
 * page exists. The delegate must be assigned before Start runs, since Start draws page 0 through
 * it; StageSelectController assigns it in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace NekoKaidan {
	public class PagerController : MonoBehaviour {

		private int page;

		public GameObject leftButtonObject;
		private Button leftButton;

		public GameObject rightButtonObject;
		private Button rightButton;

		public GameObject[] dots;
		private Image[] dotImages;
		public Sprite[] dotSprites;

		public delegate void PageAction(int pageNo);
		public PageAction updateActionDelegate;

		void Awake() {
			leftButton = leftButtonObject.GetComponent<Button>();
			// Paging starts at page 0, so there is nothing to the left yet.
			leftButton.interactable = false;

			rightButton = rightButtonObject.GetComponent<Button>();

			SetupDots();
		}
		
		void Start () {
			page = 0;
			updateActionDelegate(page);
			UpdateDots();
		}

		public void PageLeft() {
			if(page > 0) {
				updateActionDelegate(--page);
				UpdateDots();
			}

			rightButton.interactable = true;
			leftButton.interactable = (page > 0);
		}

		public void PageRight() {
			// 3 is the last page index, matching the four dot images allocated in SetupDots.
			if(page < 3) {
				updateActionDelegate(++page);
				UpdateDots();
			}

			leftButton.interactable = true;
			rightButton.interactable = (page < 3);
		}

		private void SetupDots() {
			int index = 0;
			// Fixed at four, so dots may hold at most four objects.
			dotImages = new Image[4];
			foreach(GameObject dot in dots) {
				dotImages[index++] = dot.GetComponent<Image>();
			}
		}

		private void UpdateDots() {
			int index = 0;
			int spriteIndex = 0;

			foreach(Image image in dotImages) {
				// Only the dot at the current page gets dotSprites[1]. On page 2, for example, the
				// third dot is highlighted and the rest use dotSprites[0].
				spriteIndex = (page == index++ ? 1 : 0);
				image.sprite = dotSprites[spriteIndex];
			}
		}
	}
}
