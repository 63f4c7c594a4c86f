/*
 * Typed getters and setters over PlayerPrefs for the tutorial flag, the ranking user id and a
 * cleared-stage count, each under its own fixed key.
 */
using System;
using UnityEngine;
using Belravio;

namespace NekoKaidan {
public class PlayerPrefsManager : Singleton<PlayerPrefsManager>{

		const string KeyTutorial = "shown_tutorial";
		const string KeyLobiUID = "lobi_uid";
		const string KeyClearedStageNum = "cleared_stage_num";

		private String lobiUID;

		public void SetShownTutorial(){
			PlayerPrefsX.SetBool(KeyTutorial, true);
		}

		/// <summary>
		/// PlayerPrefsX.GetBool is called without a default, so an unsaved flag reads as its
		/// default.
		/// </summary>
		public bool IsShownTutorial(){
			return PlayerPrefsX.GetBool(KeyTutorial);
		}

		public void SetLobiUID(String uid){
			PlayerPrefs.SetString(KeyLobiUID, uid);
		}
		public String GetLobiUID(){
			return PlayerPrefs.GetString(KeyLobiUID);
		}

		/// <summary>
		/// Returns 0 until SetClearedStageNum has stored a value.
		/// </summary>
		public int GetClearedStageNum(){
			return PlayerPrefs.GetInt(KeyClearedStageNum, 0);
		}

		public void SetClearedStageNum(int num){
			PlayerPrefs.SetInt(KeyClearedStageNum, num);
		}
	}

}
