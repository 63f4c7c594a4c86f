/*
 * Keeps the per-mode lock/open/clear state of every stage in memory and persists it to PlayerPrefs
 * under "stage_" plus the mode name. InitStage must run before any state query or change, and
 * PutStates writes changes back; nothing is saved otherwise.
 */
using UnityEngine;
using Belravio;

namespace NekoKaidan {
	public class StageManager : Singleton<StageManager>
	{

		//無料お試しで遊べるステージ
		public int[] movieStages;

		//期間限定で遊べるキャンペーンステージ
		public int[] campaignStages;


		int[] stageStates;

		protected override void Setup()
		{
		}

		public void InitStage(Mode mode)
		{
			var key = PlayerPrefsConstants.Stage + mode.ToString();
			// Loads 100 states for this mode, defaulting each to Locked when nothing is saved.
			stageStates = PlayerPrefsX.GetIntArray(key, (int)StageState.Locked, Constants.MaxStageNum);

			// Stage numbers are 1-based; the first InitialUnlockStage stages are opened, leaving
			// already cleared ones as they are.
			for (int i = 1; i <= Constants.InitialUnlockStage; ++i) {
				if(GetStageState(i) == StageState.Locked){
					OpenStage(i);
				}
			}

		}

		public void PutStates(Mode mode){
			var key = PlayerPrefsConstants.Stage + mode.ToString();
			PlayerPrefsX.SetIntArray(key, stageStates);
		}

		public StageState GetStageState(int stageNo){
			return (StageState)stageStates[stageNo-1];
		}

		/// <summary>
		/// Only a Locked stage becomes Opened, so calling this on a cleared stage keeps it Cleared.
		/// </summary>
		public void OpenStage(int stage) {
			if (stage > Constants.MaxStageNum) {
				return;
			}

			var stageIndex = stage - 1;

			if(stageStates[stageIndex] == (int)StageState.Locked){
				stageStates[stageIndex] = (int)StageState.Opened;
			}
		}

		public void SetStageState(int stageNo, StageState state){
			if (stageNo > Constants.MaxStageNum) {
				return;
			}

			var stageIndex = stageNo - 1;
			stageStates[stageIndex] = (int)state;
		}

		public void SetCleared(int stageNo){
			SetStageState(stageNo, StageState.Cleared);
		}

		public StageType GetStageType(int stageNo){

			// Movie stages take precedence: a number in both arrays is reported as Movie.
			foreach(var i in movieStages){
				if(i == stageNo){
					return StageType.Movie;
				}
			}

			foreach(var i in campaignStages){
				if(i == stageNo){
					return StageType.Campaign;
				}
			}

			return StageType.Normal;
		}

		public int GetClearedNum(Mode gameMode){
			int num = 0;

			var key = PlayerPrefsConstants.Stage + gameMode.ToString();
			// Reads the saved prefs, not stageStates, so changes not yet written by PutStates are
			// not counted.
			var states = PlayerPrefsX.GetIntArray(key, (int)StageState.Locked, Constants.MaxStageNum);
			foreach(var state in states){
				if(state == (int)StageState.Cleared){
					num += 1;
				}
			}
			
			return num;
		}
	}
}
