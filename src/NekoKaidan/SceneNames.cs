/*
 * Scene name constants; the class derives from MonoBehaviour but holds only const strings.
 */
using UnityEngine;

namespace NekoKaidan
{
	public class SceneNames : MonoBehaviour
	{
		public const string Top 	= "Home";
		public const string Mode	= "ModeSelect";
		public const string Stage 	= "StageSelect";
		public const string Tutorial= "Tutorial";
		public const string Game 	= "Game";
	}
}
