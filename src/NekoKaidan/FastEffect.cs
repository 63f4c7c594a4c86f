/*
 * Shows one of two smoke sprites when climbs come close together, then fades it out over
 * transrateTime seconds. ShowEffect measures the gap since its previous call, picks the sprite by
 * direction and restarts the fade. Update lowers alpha until the fade ends, and then StopEffect
 * hides everything.
 */
using UnityEngine;

namespace NekoKaidan
{
	/// <summary>
	/// プレイヤーの足場から出る煙の早い動きのエフェクトを表示する
	/// </summary>
	public class FastEffect : MonoBehaviour
	{
		public GameObject[] effects;
		
		public float fastClimbTime;
		public float transrateTime;

		/// <summary>
		/// Index 0 serves negative directions and index 1 all others.
		/// </summary>
		private SpriteRenderer[] renderers = new SpriteRenderer[2];
		
		/// <summary>
		/// -1 means no effect is playing.
		/// </summary>
		private int enableIndex;
		private float oldClimbTime;
		private float startTime;

		void Start ()
		{
			renderers [0] = effects [0].GetComponent<SpriteRenderer> ();
			renderers [1] = effects [1].GetComponent<SpriteRenderer> ();
			
			enableIndex = -1;
			oldClimbTime = -1;
			startTime = -1;
			// Starts hidden, and Update does not run until StartEffect reactivates the object.
			gameObject.SetActive (false);
		}
	
		void Update ()
		{
			if (!gameObject.activeSelf) {
				return;
			}
			
			if (enableIndex < 0) {
				return;
			}

			// Fade progress from 0 to 1; with transrateTime 0.5, 0.25 s after the start gives 0.5
			// and alpha 0.5.
			float timer = (Time.fixedTime - startTime) / transrateTime;
			if (timer > 1f) {
				StopEffect ();
				return;
			}
			
			float alpha = Mathf.Lerp (1f, 0f, timer);
			ChangeAlpha (enableIndex, alpha);
		}
		
		void ChangeAlpha (int index, float alpha)
		{
			Color color = renderers [index].color;
			color.a = alpha;
			renderers [index].color = color;
		}
	
	
		public void StopEffect ()
		{
			enableIndex = -1;
			ChangeAlpha (0, 0f);
			ChangeAlpha (1, 0f);
			effects [0].SetActive (false);
			effects [1].SetActive (false);
			gameObject.SetActive (false);
		}

		void StartEffect (int index)
		{
			enableIndex = index;
			// Picks the other index: 0 gives 1 and 1 gives 0.
			int noEnableIndex = ~index & 1;
			effects [enableIndex].SetActive (true);
			effects [noEnableIndex].SetActive (false);
			ChangeAlpha (index, 1f);
			gameObject.SetActive (true);
			startTime = Time.fixedTime;
		}
		
		/// <summary>
		/// 早いと判定されたらエフェクトを表示
		/// </summary>
		public void ShowEffect (int direction)
		{
			if (!isFast ()) {
				return;
			}
			
			int index = direction < 0 ? 0 : 1;
			if (enableIndex != index) {
				// When switching sides or starting from none, both sprites are hidden first.
				StopEffect ();
			}
			StartEffect (index);
		}
		
		bool isFast ()
		{
			// Every call records its time, so even a slow climb resets the reference for the next
			// one. With fastClimbTime 0.3, climbs at 1.0 and 1.2 are 0.2 apart and count as fast.
			float gap = Time.fixedTime - oldClimbTime;
			oldClimbTime = Time.fixedTime;
			return gap <= fastClimbTime;
		}
	}
}
