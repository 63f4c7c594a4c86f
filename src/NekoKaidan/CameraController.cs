/*
 * Eases the camera toward a target set by SetTargetPosition and tests world points against the
 * viewport.
 */
using UnityEngine;
using Belravio;

namespace NekoKaidan
{
	/// <summary>
	/// カメラの制御クラス
	/// </summary>
	public class CameraController : MonoBehaviour
	{
		private Vector3 followPosition;
		private new Camera camera;
		
		void Start ()
		{
			camera = GetComponent<Camera> ();
			followPosition = transform.position;
		}
		
		void Update ()
		{
			Follow();
		}
		
		void Follow ()
		{
			// Moves a quarter of the remaining distance each frame, so it slows near the target
			// and its speed depends on frame rate.
			Vector3 target = Vector3.Lerp (transform.position, followPosition, 0.25f);
			// zだけは固定
			target.z = -10;
			transform.position = target;
		}
		
		public void SetTargetPosition (Vector3 target)
		{
			followPosition = target;
		}
		
		public bool isOutsideViewport (Vector3 position)
		{
			Vector3 vp = camera.WorldToViewportPoint(position);
			Log.D("check viewport:" + vp);
			// Viewport x of 0 is the left edge, so -1 or less means a full screen width or more to
			// its left.
			return vp.x <= -1f;
		}
	}
}
