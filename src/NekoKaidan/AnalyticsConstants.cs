/*
 * Holds string constants for screen names and button labels. ScreenNameStages has one stage-select
 * name for each game mode, three in all, and it is a mutable static array rather than a const.
 */
using System;


namespace NekoKaidan {
	public class AnalyticsConstants {
		public const String ScreenNameTop 		= "トップ";
		public const String ScreenNameMode		= "モード選択";
		public static String[] ScreenNameStages = { "ステージ選択(ふつう)", "ステージ選択(ちょいムズ)", "ステージ選択(激ムズ)" };
		public const String ScreenNameGame		= "ゲーム";
		public const String ScreenNameWin		= "ゲームクリア";
		public const String ScreenNameLose		= "ゲームオーバー";
		public const String ScreenNameTutorial	= "チュートリアル";

		// Button名
		public const String LabelNameTwitter	= "Twitter";
		public const String LabelNameFacebook	= "Facebook";
		public const String LabelNameHelp		= "ヘルプ";
		public const String LabelNameRanking	= "順位";
		public const String LabelNameSound 		= "音量";
	}
}
