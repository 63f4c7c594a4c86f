using UnityEngine;
using Belravio;

namespace NekoKaidan
{
	/// <summary>
	/// ゲーム画面での入力制御
	/// </summary>
	public class GameInputController : MonoBehaviour
	{
		public GameGUIController GUIController;
	
		void Update ()
		{
			// 戻るが押された時の処理 (Escape => Android backボタン相当のやつ)
			if (Input.GetKeyDown(KeyCode.Escape)) {
				// The back key works like the pause button, toggling pause and resume.
				GUIController.OnClickPauseButton();
			}
		}
	}
}
