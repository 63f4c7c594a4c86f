// Stand-in for the Lobi SDK's account and ranking bridges (not Lobi's code): accounts and scores
// kept in memory, answered through UnitySendMessage in the next frame as the SDK's callbacks are.
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace Beltelio.Lobi.SDK
{
	/// <summary>
	/// The account signed in on this device, if any, and the scores under each ranking id.
	/// </summary>
	public static class LobiServer
	{
		public static string uid;
		public static readonly Dictionary<string, Dictionary<string, long>> rankings = new Dictionary<string, Dictionary<string, long>>();

		internal static void Reset()
		{
			uid = null;
			rankings.Clear();
		}

		internal static void Answer(string gameObjectName, string callbackMethodName, JsonData result)
		{
			var message = new JsonData();
			message["status_code"] = uid == null ? "1" : "0";
			if (uid != null) {
				message["result"] = result;
			}
			Engine.SendMessage(gameObjectName, callbackMethodName, message.ToJson());
		}
	}

	public class LobiCoreBridge
	{
		public static bool IsSignedIn() => LobiServer.uid != null;
	}

	public class LobiCoreAPIBridge
	{
		/// <summary>
		/// Makes an account with a new uid and signs in.
		/// </summary>
		public static void SignupWithBaseName(string gameObjectName, string callbackMethodName, string baseName)
		{
			LobiServer.uid = Guid.NewGuid().ToString("N");
			var result = new JsonData();
			result["uid"] = LobiServer.uid;
			LobiServer.Answer(gameObjectName, callbackMethodName, result);
		}
	}

	public class LobiRankingAPIBridge
	{
		public enum RankingRange
		{
			All
		}

		public enum RankingCursorOrigin
		{
			Self
		}

		public static void SendRanking(string gameObjectName, string callbackMethodName, string rankingId, long score)
		{
			if (LobiServer.uid != null) {
				if (!LobiServer.rankings.ContainsKey(rankingId)) {
					LobiServer.rankings[rankingId] = new Dictionary<string, long>();
				}
				LobiServer.rankings[rankingId][LobiServer.uid] = score;
			}
			LobiServer.Answer(gameObjectName, callbackMethodName, new JsonData(score));
		}

		/// <summary>
		/// The result holds self_order only when the user has a score in that ranking.
		/// </summary>
		public static void GetRanking(string gameObjectName, string callbackMethodName, string rankingId,
			RankingRange range, RankingCursorOrigin origin, int cursor, int limit)
		{
			var result = new JsonData();
			result.SetJsonType(JsonType.Object);
			if (LobiServer.uid != null && LobiServer.rankings.TryGetValue(rankingId, out var scores)
				&& scores.TryGetValue(LobiServer.uid, out var score)) {
				var self = new JsonData();
				self["uid"] = LobiServer.uid;
				self["score"] = score;
				result["self_order"] = self;
			}
			LobiServer.Answer(gameObjectName, callbackMethodName, result);
		}
	}
}
