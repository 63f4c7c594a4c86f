/*
 * Calls the static Java method presentRanking through Unity's AndroidJavaClass, so it works only
 * on Android.
 */
namespace Beltelio.Lobi.SDK
{
	public class LobiRankingBridge
	{
		public static void PresentRanking ()
		{
			var javaClass = new UnityEngine.AndroidJavaClass ("com.beltelio.lobi.sdk.ranking.unity.LobiRankingBridge");
			javaClass.CallStatic ("presentRanking");
		}
	}
}
