/*
 * Draws a box in the top-left corner with an optional frames-per-second reading, in play mode or
 * in the editor when showInEditor is set. Start seeds the sample timer from Time.fixedTime, and
 * OnGUI refreshes the reading at most once per FPSUpdateInterval before drawing.
 */
using UnityEngine;
using System.Text;

[ExecuteInEditMode]
public class AllocMem : MonoBehaviour
{

	public bool show = true;

	public bool showFPS;

	public float FPSUpdateInterval = 1.0f;

	public bool showInEditor = false;

	private float oldFPSUpdateTime;

	private float lastFPS;

	public void Start()
	{
		useGUILayout = false;
		oldFPSUpdateTime = Time.fixedTime;
		lastFPS = 0.0f;
	}

	public void OnGUI()
	{
		if (!show || !Application.isPlaying && !showInEditor)
			return;
		StringBuilder builder = new StringBuilder();
		if (Time.fixedTime - oldFPSUpdateTime > FPSUpdateInterval)
		{
			// One frame's deltaTime gives the reading, so 0.02 seconds shows 50.0 fps until the
			// next sample.
			lastFPS = 1.0f / Time.deltaTime;
			oldFPSUpdateTime = Time.fixedTime;
		}
		if (showFPS)
			builder.Append("\n" + lastFPS.ToString("0.0") + " fps");
		GUI.Box(new Rect(5, 5, 310, 80 + (showFPS ? 16 : 0)), string.Empty);
		GUI.Label(new Rect(10, 5, 1000, 200), builder.ToString());

	}
}
