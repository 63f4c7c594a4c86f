/*
 * PlayerPrefs key names; Stage is a prefix that StageManager completes with a mode name.
 */
using UnityEngine;

namespace NekoKaidan {
	public class PlayerPrefsConstants {

		public const string RemoveAds = "remove_ads";
		public const string GameMode = "game_mode";
		public const string SoundVolume = "sound_volume";
		public const string Stage = "stage_";
	}
}
