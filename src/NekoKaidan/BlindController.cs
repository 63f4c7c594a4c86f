/*
 * Shows the child Blind overlay and, duration seconds later, asks it to grow back; the child hides
 * itself when done. Calling StartBlind again cancels and restarts the timer.
 */
using UnityEngine;

namespace NekoKaidan
{
	public class BlindController : MonoBehaviour {

		private Blind blind;
		public float duration;	// パニックになっている時間

		void Awake() {
			this.blind = this.transform.FindChild ("Blind").GetComponent<Blind> ();
			this.blind.gameObject.SetActive (false);
		}

		public void StartBlind()
		{
			this.blind.gameObject.SetActive (true);
			this.blind.StartBlind ();

			this.CancelInvoke ("StopBlind");
			this.Invoke ("StopBlind", this.duration);
		}

		public void StopBlind()
		{
			this.blind.StopBlind ();
		}
	}
}
