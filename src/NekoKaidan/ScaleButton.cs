/*
 * Pulses the parent Button's scale once per click. Start hooks StartScaling to onClick, and Update
 * then follows half a sine wave until the scale returns to 1. ResetScaling needs targetButton, so
 * Start sets it first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace NekoKaidan 
{
	public class ScaleButton : MonoBehaviour {

		public float changeScale = 0.5f;
		public float accel = 16;	// 変化度
		private int deg = 0;
		private Button targetButton;

		private bool enableScaling;

		// Use this for initialization
		void Start () {
			this.targetButton = transform.parent.GetComponent<Button> (); 
			this.targetButton.onClick.AddListener (StartScaling);
			this.ResetScaling ();
		}
		
		// Update is called once per frame
		void Update () {
			if (enableScaling == false) {
				return;
			}

			// With accel 16 and changeScale 0.5, deg 5 gives sin 80° and a scale of about 1.49.
			// After deg 11 (176°), deg becomes 12 and 192 exceeds 180, so the scale snaps back to
			// 1; a pulse lasts 12 frames.
			float scale = Mathf.Sin (Mathf.Deg2Rad * (this.deg++ * accel));

			Vector3 scaleV = targetButton.transform.localScale;
			scaleV.x = 1 + scale * changeScale;
			scaleV.y = 1 + scale * changeScale;
			targetButton.transform.localScale = scaleV;

			if (deg * accel > 180) {
				this.targetButton.transform.localScale = new Vector3 (1, 1, 1);
				this.enableScaling = false;
			}
		}

		/// <summary>
		/// スケーリング開始
		/// </summary>
		public void StartScaling () {
			// A click in the middle of a pulse restarts it from 0°.
			this.enableScaling = true;
			this.deg = 0;
		}

		/// <summary>
		/// スケーリングリセット
		/// </summary>
		public void ResetScaling () {
			this.enableScaling = false;
			this.targetButton.transform.localScale = new Vector3 (1, 1, 1);
			this.deg = 0;
		}
	}
}
