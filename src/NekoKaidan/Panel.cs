using UnityEngine;
using Belravio;

namespace NekoKaidan {
	public class Panel : MonoBehaviour {

		public float MaxHeight = 1920f;

		// Use this for initialization
		void Start () {
			RectTransform rt = GetComponent<RectTransform> ();
			
			Log.D ("panel rect height:" + rt.rect.height);
			// Only tall screens are capped. With centred anchors, sizeDelta becomes the absolute
			// size.
			if (MaxHeight < rt.rect.height) {
				Log.D ("apply MaxHeight");
				// The width is read before the anchors are centred, while it is still the stretched one.
				float width = rt.rect.width;
				rt.anchorMin = new Vector2 (0.5f, 0.5f);
				rt.anchorMax = new Vector2 (0.5f, 0.5f);
				rt.sizeDelta = new Vector2 (width, MaxHeight);
			}
		}
	}
}
