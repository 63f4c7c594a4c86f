/*
 * Reads the text asset at Resources/StageData/<mode>/Stage<n> and maps it to a Stage, so Hard
 * stage 3 comes from StageData/Hard/Stage3. A missing asset leaves txt null.
 */
using UnityEngine;
using LitJson;

namespace NekoKaidan {
	public static class StageLoader {
		public static Stage load(Mode mode, int stageNo) {
			TextAsset txt = Resources.Load("StageData/" + mode.ToString() + "/Stage" + stageNo) as TextAsset;
			return JsonMapper.ToObject<Stage>(txt.text);
		}
	}
}
