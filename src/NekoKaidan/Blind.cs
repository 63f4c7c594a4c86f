/*
 * An overlay that stays centred on a camera and zooms its scale between maxScale and minScale.
 * StartBlind shrinks it toward minScale. StopBlind grows it back to maxScale, and once it gets
 * there it deactivates its own game object. Update runs the scaling only while a change is in
 * progress.
 */
using UnityEngine;
using Belravio;

namespace NekoKaidan
{
	public class Blind : MonoBehaviour {

		public Camera targetCamera;
		public float minScale;
		public float maxScale;
		public float interpolatePosition = 0.3f;

		private int direction; // -1...縮小，1...戻る
		private bool isChanging;

		// Use this for initialization
		void Awake () {
			this.isChanging = false;
			this.direction = -1;
			this.transform.localScale = new Vector3 (maxScale, maxScale, 1.0f);
		}
		
		// Update is called once per frame
		void Update () {
			this.Move ();
			if (this.isChanging) {
				ChangeScale ();
			}
		}

		private void Move()
		{
			Vector3 cameraPos = this.targetCamera.transform.position;
			// Only x and y follow the camera; the overlay keeps its own z.
			cameraPos.z = transform.position.z;	
			transform.position = cameraPos;
		}

		private void ChangeScale()
		{
			float currentScale = transform.localScale.x;
			float targetScale = 1.0f;

			if (this.direction < 0) {
				// Each frame closes interpolatePosition of the remaining gap, for example 10
				// toward 1 at 0.3 gives 7.3 and then 5.41. The shrink ends only when
				// Mathf.Approximately sees the target.
				targetScale = Mathf.Lerp (currentScale, 
				                         this.minScale, 
				                         this.interpolatePosition);
				this.isChanging = (Mathf.Approximately (targetScale, 
				                                       this.minScale)? false: true);
			}	else {
				targetScale = Mathf.Lerp (currentScale, 
				                         this.maxScale, 
				                         this.interpolatePosition);
				this.isChanging = (Mathf.Approximately (targetScale, 
				                                       this.maxScale)? false: true);	
				if (this.isChanging == false) {
					// A completed return hides the overlay; BlindController reactivates it on the
					// next StartBlind.
					this.gameObject.SetActive (false);
				}
			}

			transform.localScale = new Vector3 (targetScale, targetScale, 1.0f);
		}

		public void StartBlind()
		{
			this.direction = -1;
			this.isChanging = true;
		} 

		public void StopBlind()
		{
			this.direction = 1;
			this.isChanging = true;
			Log.D ("stop blind");
		}
	}
}
