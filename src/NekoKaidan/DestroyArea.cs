/*
 * A trigger area that follows the camera's height and destroys whatever enters it, ending the game
 * first when that object is the player.
 */
using UnityEngine;
using Belravio;

namespace NekoKaidan
{
	/// <summary>
	/// 画面の奥で動的に移動する破壊エリア
	/// </summary>
	public class DestroyArea : MonoBehaviour
	{
		public Camera targetCamera;
		public GameController gameController;

		void Update ()
		{
			Vector3 pos = transform.position;
			pos.y = targetCamera.transform.position.y ;
			transform.position = pos;
		}
		
		void OnTriggerEnter2D (Collider2D other)
		{
			if (other.gameObject.GetComponent<Player> () != null) {
				Log.D ("Destroy Player");
				gameController.OnGameOver ();
			}
			// The player is destroyed too, after game over has been reported.
			Destroy (other.gameObject);
		}
	}
}
