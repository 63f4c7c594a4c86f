/*
 * Keeps the chosen mode and stage number for the whole game, applies app-wide settings in Setup,
 * and wraps a banner ad found by tag. Progress is written in three places: mode lock flags and the
 * sound switch through PlayerPrefsX, per-stage states through StageManager, and a cleared-stage
 * total that is sent to RankingManager. StageManager's state methods take no mode, so SelectMode
 * calls InitStage(mode) before the stage scene loads, and each later save goes back through
 * PutStates with a mode.
 */
using Belravio;
using UnityEngine;

namespace NekoKaidan {
	public class GameManager : Singleton<GameManager> {

		private NendUnityPlugin.AD.NendAdBanner adBanner;

		public bool isShownTopScreen;

		public Mode mode { get; private set; }
		public int stageNo { get; private set; }

		/// <summary>
		/// Singleton hook: fixes the frame rate, turns off multi-touch and full screen, and starts
		/// every session on Normal stage 1 with the top-screen flag cleared.
		/// </summary>
		protected override void Setup() {
			Application.targetFrameRate = Constants.FPS;
			Input.multiTouchEnabled = false;
			Screen.fullScreen = false;

			mode = Mode.Normal;
			stageNo = 1;
			isShownTopScreen = false;
		}

		void Start() {
			SetupBannerAd();
		}

		/// <summary>
		/// The banner is looked up once, by the "BannerAd" tag; if none is found, ShowBannerAd and
		/// HideBannerAd do nothing.
		/// </summary>
		void SetupBannerAd() {
			GameObject target = GameObject.FindGameObjectWithTag("BannerAd");
			if(target != null) {
				adBanner = target.GetComponent<NendUnityPlugin.AD.NendAdBanner>();
			}
		}

		public void ShowBannerAd() {
			if(adBanner != null) {
				adBanner.Show();
			}
		}

		public void HideBannerAd() {
			if(adBanner != null) {
				adBanner.Hide();
			}
		}

		/// <summary>
		/// True only when the current stage is the last: with stageNo equal to
		/// Constants.MaxStageNum, stageNo + 1 is larger.
		/// </summary>
		public bool ExistNextStage() {
			return (stageNo + 1) > Constants.MaxStageNum;
		}

		public void SelectStage(int stage) {
			stageNo = stage;
		}

		/// <summary>
		/// Only a stage's first clear counts. Replaying a Cleared stage neither raises the cleared
		/// total nor sends a new ranking score.
		/// </summary>
		public void ClearStage() {

			if(StageManager.Instance.GetStageState(stageNo) != StageState.Cleared) {
				ClearStage(stageNo);
				int clearedStageNum = CountUpClearedStageNum();
				RankingManager.Instance.Send(clearedStageNum);
			}
		}

		/// <summary>
		/// If Constants.NextUnlockStage were 2, clearing stage 5 would open stages 6 and 7 before
		/// the current mode's states are saved.
		/// </summary>
		private void ClearStage(int stageNo) {
			//現在のステージをクリア
			StageManager.Instance.SetCleared(stageNo);

			//隣のステージを開放
			for(int i = 1; i <= Constants.NextUnlockStage; ++i) {
				StageManager.Instance.OpenStage(stageNo + i);
			}

			StageManager.Instance.PutStates(mode);
		}

		/// <summary>
		/// Normal, Hard and VeryHard each get their own key, built from the enum's integer value.
		/// </summary>
		private string GetModeStatePrefsKey(Mode mode) {
			return "game_mode" + (int)mode;
		}

		public bool IsLockedMode(Mode mode) {
			// The default of true leaves a mode locked until OpenMode stores false under its key.
			return PlayerPrefsX.GetBool(GetModeStatePrefsKey(mode), true);
		}

		public void OpenMode(Mode mode) {
			PlayerPrefsX.SetBool(GetModeStatePrefsKey(mode), false);
		}

		public void SelectMode(Mode mode) {
			this.mode = mode;

			StageManager.Instance.InitStage(mode);
			Application.LoadLevel(SceneNames.Stage);
		}

		/// <summary>
		/// AudioListener.volume is global, so this mutes or restores every sound. The choice is
		/// saved so IsEnableSound can restore it on the next launch.
		/// </summary>
		public void SetSound(bool enable) {
			if(enable) {
				AudioListener.volume = Constants.SoundOn;
			}
			else { 
				AudioListener.volume = Constants.SoundOff;
			}
			PlayerPrefsX.SetBool(PlayerPrefsConstants.SoundVolume, enable);
		}

		public bool IsEnableSound() {
			return PlayerPrefsX.GetBool(PlayerPrefsConstants.SoundVolume, true);	//初期値:ON
		}

		/// <summary>
		/// Read, add one, write back; the new total is what RankingManager receives.
		/// </summary>
		private int CountUpClearedStageNum() {
			int num = PlayerPrefsManager.Instance.GetClearedStageNum() + 1;
			PlayerPrefsManager.Instance.SetClearedStageNum(num);
			return num;
		}

		/// <summary>
		/// Unlocks Hard and VeryHard. Then, for each of the three modes, it loads that mode's
		/// states, turns every Locked stage into Opened, leaves Cleared stages as they are, and
		/// saves the mode before moving on to the next.
		/// </summary>
		private void OpenAllStage() {
			OpenMode(Mode.Hard);
			OpenMode(Mode.VeryHard);

			StageManager.Instance.InitStage(Mode.Normal);
			for(int i = 1; i <= Constants.MaxStageNum; ++i) {
				if(StageManager.Instance.GetStageState(i) == StageState.Locked) {
					StageManager.Instance.SetStageState(i, StageState.Opened);
				}
			}
			StageManager.Instance.PutStates(Mode.Normal);

			StageManager.Instance.InitStage(Mode.Hard);
			for(int i = 1; i <= Constants.MaxStageNum; ++i) {
				if(StageManager.Instance.GetStageState(i) == StageState.Locked) {
					StageManager.Instance.SetStageState(i, StageState.Opened);
				}
			}
			StageManager.Instance.PutStates(Mode.Hard);

			StageManager.Instance.InitStage(Mode.VeryHard);
			for(int i = 1; i <= Constants.MaxStageNum; ++i) {
				if(StageManager.Instance.GetStageState(i) == StageState.Locked) {
					StageManager.Instance.SetStageState(i, StageState.Opened);
				}
			}
			StageManager.Instance.PutStates(Mode.VeryHard);
		}
	}
}
