/*
 * Fills a 5×5 grid of stage buttons for the pager's current page. Each button's background, label
 * colour, state icon and lock icon come from StageManager's state and type for that stage.
 * SetupPage is registered as the pager's delegate in Awake, before the pager's Start draws page 0.
 * A click reads the stage number back from the button label, selects the stage, and loads the game
 * or, the first time, the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Belravio;

namespace NekoKaidan {
	public class StageSelectController : MonoBehaviour {

		public GameObject stageLayout;

		public Sprite[] buttonBG;
		public Sprite[] iconNormal;
		public Sprite[] iconMovie;
		public Sprite[] iconCampaign;
		public Color[] textColor;

		public PagerController pageController;

		void Awake() {
			pageController.updateActionDelegate = SetupPage;
		}
		
		void Start () {
			SoundManager.Instance.PlayBGM("bgm_others");
		}

		void SetupPage(int pageNo) {

			// Twenty-five stages per page: page 0 shows 1–25 and page 3 shows 76–100.
			int stageNo = pageNo * 25 + 1;

			// stageLayout's children are rows, and each row's children are cells. In each cell,
			// child 0 is the number label, child 1 the type icon and child 2 the lock icon.
			for(int row = 0; row < 5; ++row) {
				Transform rowObject = stageLayout.transform.GetChild(row);

				for(int column = 0; column < 5; ++column) {
					StageState state = StageManager.Instance.GetStageState(stageNo);

					Transform columnObject = rowObject.GetChild(column);

					//ボタン
					Button button = columnObject.GetComponent<Button>();
					SetupButtonImage(button, state);
					// The old page's listener is removed; the new one reads the number from the label when clicked.
					button.onClick.RemoveAllListeners();
					// button is declared inside the loop body, so each lambda holds its own cell's
					// button.
					button.onClick.AddListener(() => { OnClickStageButton(button); });
					button.interactable = !(state == StageState.Locked);

					//ステージ番号テキスト
					Text stageNoText = columnObject.GetChild(0).GetComponent<Text>();
					SetupStageNoText(stageNoText, state, stageNo);

					//ステージ状態アイコン
					Image icon = columnObject.GetChild(1).GetComponent<Image>();
					SetupStateIcon(icon, state, stageNo);

					//未開放アイコン
					GameObject lockIcon = columnObject.GetChild(2).gameObject;
					SetupLockIcon(lockIcon, state);

					++stageNo;
				}
			}
		}

		private void SetupStageNoText(Text target, StageState state, int stageNo) {

			target.text = stageNo.ToString();
			// buttonBG, textColor and the icon arrays are indexed by the StageState value, so each
			// needs one entry per state.
			target.color = textColor[(int)state];
		}

		private void SetupButtonImage(Button button, StageState state) {
			Image image = button.GetComponent<Image>();
			image.sprite = buttonBG[(int)state];
		}

		private void SetupLockIcon(GameObject icon, StageState state) {
			if(state == StageState.Locked) {
				icon.SetActive(true);
			}
			else {
				icon.SetActive(false);
			}
		}

		private void SetupStateIcon(Image icon, StageState state, int stageNo)  {

			switch(StageManager.Instance.GetStageType(stageNo)) {
				case StageType.Movie:
					icon.sprite = iconMovie[(int)state];
					break;
				case StageType.Campaign:
					icon.sprite = iconCampaign[(int)state];
					break;
				case StageType.Normal:
					icon.sprite = iconNormal[(int)state];
					break;
				// Any other stage type keeps the sprite already on the icon.
				default:
					break;
			}
		}

		public void OnClickStageButton(Button button) {
			// The number is parsed from the label that SetupStageNoText wrote, so it follows
			// whichever page is currently shown.
			int stageNo = int.Parse(button.transform.GetChild(0).GetComponent<Text>().text);
			Log.D("OnClickStageButton:" + stageNo);

			GameManager.Instance.SelectStage(stageNo);
			// Players who haven't seen the tutorial go there first; TutorialGUIController later
			// loads the game for the stage selected here.
			if(PlayerPrefsManager.Instance.IsShownTutorial()) {
				Application.LoadLevel(SceneNames.Game);
			}
			else {
				Application.LoadLevel(SceneNames.Tutorial);
			}

			SoundManager.Instance.StopBGM();
			SoundManager.Instance.PlaySE(SoundManager.SEType.StartStage);
		}
	}
}
