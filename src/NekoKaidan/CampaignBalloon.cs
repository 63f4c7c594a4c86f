/*
 * Bobs the object along y by speed each frame, flipping direction every moveCount + 2 frames (62
 * with the default 60).
 */
using UnityEngine;

namespace NekoKaidan {
	public class CampaignBalloon : MonoBehaviour {

		private int counter;
		public float speed = 0.1f;
		public int moveCount = 60;
		private int direction = 1;

		void Start () {
			counter = 0;
		}

		void Update () {
			if(counter++ > moveCount) {
				counter = 0;
				direction *= -1;
			}

			Vector3 pos = transform.position;
			pos.y += speed * direction;
			transform.position = pos;
		}
	}
}
