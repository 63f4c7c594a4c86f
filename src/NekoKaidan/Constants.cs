/*
 * Game-wide constants: frame rate, stage count and unlock steps, mode names, sound levels, and the
 * texts and image names used for sharing.
 */
using UnityEngine;


namespace NekoKaidan
{
	public class Constants
	{
		public const int FPS			 = 60;
		public const int MaxStageNum	 = 100;
		public const int InitialUnlockStage = 3;
		public const int NextUnlockStage = 3;
		public const int InitialBlockNum = 20;
		/// <summary>
		/// Three entries, in the same mode order as AnalyticsConstants.ScreenNameStages.
		/// </summary>
		public readonly static string[] GameModeNames = { "ふつう", "ちょいムズ", "げきムズ" };
		public const float SoundOn		 = 1.0f;
		public const float SoundOff		 = 0.0f;

		// twitter,fbシェア用
		public const string ShareURL 						= "http://share.example/game";
		public const string ShareNormalMessage				= "激ムズ！ねこ階段ハマる✧٩(ↀДↀ)۶✧ 全300ステージの大ボリューム！ #ねこ階段";
		// キャンペーン期間
		public const string ShareCampaignMessage			= "激ムズ！ねこ階段ハマる✧٩(ↀДↀ)۶✧ 全300ステージの大ボリューム！ギフト券GETキャンペーン開催中！ #ねこ階段";
		public const string ShareUnlockHardMessage			= "激ムズ！ねこ階段ハマる✧٩(ↀДↀ)۶✧ 全300ステージの大ボリューム！ちょいムズに挑戦！ #ねこ階段";
		/// <summary>
		/// These are composite format strings: this one takes two arguments and
		/// CampaignApplyMessage takes four. Passing too few makes string.Format throw
		/// FormatException.
		/// </summary>
		public const string ShareLoseMessage				= "ムズい。。ↀωↀ …［{0}］の{1}面をクリアできず！ #ねこ階段";
		public const string ShareNormalImage				= "share";
		public const string ShareCampaignImage				= "share_campaign";

		// キャンペーン期間
		public const string CampaignApplyMessage			= "激ムズ！ねこ階段 {0}{1}クリア！ギフト券もらえると嬉しいな [{2}_{3}] @sample_event #ねこ階段 #ねこ階段キャンペーン";

		public const int UnlockVeryHardStageNum 			= 20;	// ちょいムズ解放面数 
	}
}
