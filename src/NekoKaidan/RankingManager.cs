/*
 * Signs in to the Lobi service on setup, submits the cleared-stage count and fetches the player's
 * own ranking entry. The native bridge answers asynchronously by messaging this object's name with
 * a callback method name given as a string, so renaming those private methods breaks delivery. The
 * user id from either signup or ranking results is saved through PlayerPrefsManager.
 */
using System;
using UnityEngine;
using Beltelio.Lobi.SDK;
using LitJson;
using Belravio;

namespace NekoKaidan
{
	public class RankingManager:Singleton<RankingManager> {

		const String LobiRankingID = "clear_stage";
		
		public delegate void ActionGetRanking(bool success);
		private ActionGetRanking actionRanking;

		protected override void Setup(){
			// The string "LobiSignupCallback" must match the method below exactly.
			LobiCoreAPIBridge.SignupWithBaseName(gameObject.name, "LobiSignupCallback", "にゃんぷー");
		}

		private void LobiSignupCallback(String message){
			JsonData jsonData = JsonMapper.ToObject(message);
			String statusCode = (String)jsonData["status_code"];
			Log.D("LobiSignupCallback json:" + jsonData.ToString());
			// Any status other than "0" leaves the stored uid untouched.
			if(statusCode == "0"){	//成功
				JsonData result = jsonData["result"];
				if(JSONUtil.JsonDataContainsKey(result, "uid") == true){
					String uid = (String)result["uid"];
					PlayerPrefsManager.Instance.SetLobiUID(uid);
					Log.D("Lobi uid: " + uid);
				}
			}
		}


		public void PresentRanking(){
			LobiRankingBridge.PresentRanking();
		}


		public void Send(int clearedNum){

			// When not signed in, the score is dropped without notice or retry.
			if(LobiCoreBridge.IsSignedIn()){
				LobiRankingAPIBridge.SendRanking(gameObject.name, "LobiSendRankingCallback", LobiRankingID, clearedNum);
			}
		}

		private void LobiSendRankingCallback(String message){
			Log.D("SendRankingCallback:" + message);
			
		}

		public void LobiGetRanking(ActionGetRanking action){
			// A second request before the callback arrives replaces the first action, so only the
			// latest caller is notified.
			actionRanking = action;

			LobiRankingAPIBridge.GetRanking(
				gameObject.name, 
				"LobiGetRankingCallback", 
				LobiRankingID,	// ランキングID
				LobiRankingAPIBridge.RankingRange.All,	// 期間
				LobiRankingAPIBridge.RankingCursorOrigin.Self,	// 起点
				1,	// 本人の前後何人
				1 // ユーザーの同点の人数の最大数
			);
		}

		private void LobiGetRankingCallback(String message){
		
			String uid = null;
			JsonData jsonData = JsonMapper.ToObject(message);
			Log.D("LobiGetRankingCallback json:" + jsonData.ToString());
			
			String statusCode = (String)jsonData["status_code"];
			if(statusCode == "0"){	//成功
				JsonData result = jsonData["result"];
			
				if(JSONUtil.JsonDataContainsKey(result, "self_order")) {	//自分のランキング情報
					JsonData self_info = result["self_order"];
					if(JSONUtil.JsonDataContainsKey(self_info, "uid")){
						uid = (String)self_info["uid"];
						PlayerPrefsManager.Instance.SetLobiUID(uid);
						Log.D("Lobi uid: " + uid);
					}
				}
			}
			
			// Success means a non-empty uid was found under self_order; a non-zero status or
			// missing entry reports false.
			if(actionRanking != null){
				actionRanking(!String.IsNullOrEmpty(uid));
			}
		}

	}
}
