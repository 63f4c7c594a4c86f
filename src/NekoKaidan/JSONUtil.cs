/*
 * Tests whether a LitJson JsonData object holds a key, returning false rather than throwing for
 * null, for data that isn't an object, or for data that can't be viewed as an IDictionary.
 */
using UnityEngine;
using LitJson;
using System.Collections;

namespace NekoKaidan {
	public class JSONUtil {
		public static bool JsonDataContainsKey(JsonData json, string key) {
			if(json == null) {
				return false;
			}

			if(json.IsObject == false) {
				return false;
			}

			IDictionary dictionary = json as IDictionary;
			if(dictionary == null) {
				return false;
			}

			return dictionary.Contains(key);
		}
	}
}
