using UnityEngine;
using System;
using System.Text;
using System.Collections;

namespace Belravio {
/// <summary>
/// Downloads campaign dates and text and caches them in preferences.
/// </summary>
public class CampaignManager:Singleton<CampaignManager>
{

    /** キャンペーン開始日 */
    private const String prefKeyStart = "belravio_campaign_start";

    /** キャンペーン終了日 */
    private const String prefKeyEnd = "belravio_campaign_end";

    /** 抽選日 */
	private const String prefKeyLot = "belravio_campaign_lot";

    /** キャンペーン情報の文言 */
    private const String prefKeyText = "belravio_campaign_text";

	/** ロード完了フラグリセット発生時刻(AM□時まで前回ロードを更新しない) */
	private const double resetLoadedFlagHour = 3;
	
	public string iOSJsonURL;
	public string AndroidJsonURL;
	
	private bool isLoaded = false;	/* ロード完了フラグ */
	private DateTime timeLastLoaded;	//最後にロードした時間
	
	private Action completeLoadDelegate = null;
	
	public void LoadCampaign(Action completeLoadDelegate = null, bool force = false)
	{
		if(isLoaded){
			// A load older than 3 hours is treated as stale, so the next call downloads again.
			if(timeLastLoaded.AddHours(resetLoadedFlagHour).CompareTo(System.DateTime.Now) < 0){
				isLoaded = false;
				Log.D("キャンペーンロード完了フラグリセット");
			}
		}
		
		// force bypasses the cache; otherwise a cached result calls back immediately.
		if(!force && isLoaded){
			if(completeLoadDelegate != null){
				completeLoadDelegate();
			}
			return;
		}
		
		// A second load started before the first finishes replaces the pending callback.
		this.completeLoadDelegate = completeLoadDelegate;
		
		StartCoroutine(LoadCampaignJSON());
	}
	
	public bool IsDuringCampaign()
	{
		var start = PlayerPrefs.GetString(prefKeyStart);
		var end = PlayerPrefs.GetString(prefKeyEnd);
		// With no stored dates, or before any successful load, there is no campaign.
		if(string.IsNullOrEmpty(start) || string.IsNullOrEmpty(end)){
			return false;
		}
		
		DateTime today = DateTime.Today;
		DateTime startAt = System.DateTime.Parse(start);
		DateTime endAt = System.DateTime.Parse(end);
		
		// Both ends inclusive: with start 2020/01/01 and end 2020/01/31, the 31st still counts.
		return (today.CompareTo(startAt) >= 0 && today.CompareTo(endAt) <= 0);
	}
	
	public string GetCampaignText(){
		return PlayerPrefs.GetString(prefKeyText);
	}
	
	IEnumerator LoadCampaignJSON()
	{
		string timestamp = System.DateTime.Now.ToString("yyyyMMddHHmmssff");
		// A timestamp query string keeps each request from hitting a cache.
#if UNITY_IPHONE
		string url = string.Format("{0}?{1}", iOSJsonURL, timestamp);
#else
		string url = string.Format("{0}?{1}", AndroidJsonURL, timestamp);
#endif
		
		Log.D("キャンペーンURL:" + url);
		
		WWW www = new WWW(url);
		
		// Waits at most 5 seconds of game time; after a timeout isDone is false and nothing is
		// parsed.
		yield return StartCoroutine(CheckResponseTimeout(www, 5.0f));
		
		if (www.error != null)
		{
			Log.W("Request error: " + www.error);
		}
		else if (www.isDone)
		{
			try {
				ParseCampaignJSON(www.text);
			} catch (Exception e) {
				Log.W("Campaign JSON error: " + e.Message);
			}
		}
		
		// Called on error, timeout or an unreadable document too, so callers must not assume new data.
		if(completeLoadDelegate != null){
			completeLoadDelegate();
		}
	}

	IEnumerator CheckResponseTimeout(WWW www, float timeout){

		var requestTime = Time.time;
		while (!www.isDone)
		{
			if (Time.time - requestTime < timeout){
				yield return null;
			}
			else{
				Log.W("Request Timeout");
				break;
			}
		}
		yield return null;
	}
	
	void ParseCampaignJSON(string json)
	{
		LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(json);
		string start = (string)jsonData["start"];
		string end = (string)jsonData["end"];
		string lot = (string)jsonData["lot"];
		string text = (string)jsonData["text"];
		
		// 日付は 2013/9/4 とかでも入るので03で扱えるように補正する
		DateTime result;
		// Any unparsable date aborts without saving, keeping the previous campaign and leaving
		// isLoaded unchanged.
		if(DateTime.TryParse(start, out result)){
			// Normalizes to zero-padded form, e.g. 2013/9/4 becomes 2013/09/04.
			start = result.ToString("yyyy/MM/dd");
		}else{
			return;
		}
		
		if(DateTime.TryParse(end, out result)){
			end = result.ToString("yyyy/MM/dd");
		}else{
			return;
		}
		
		if(DateTime.TryParse(lot, out result)){
			lot = result.ToString("yyyy/MM/dd");
		}else{
			return;
		}
		
		// Placeholders in the text get the normalized dates.
		text = text.Replace("%%start%%", start).Replace("%%end%%", end).Replace("%%lot%%", lot);
		
		PlayerPrefs.SetString(prefKeyStart, start);
		PlayerPrefs.SetString(prefKeyEnd, end);
		PlayerPrefs.SetString(prefKeyLot, lot);
		PlayerPrefs.SetString(prefKeyText, text);
		Log.D(String.Format("キャンペーン情報 開始日: {0}, 終了日: {1}, 抽選日: {2}", start, end, lot));
		
		isLoaded = true;
		timeLastLoaded = DateTime.Now;
	}
}
}
