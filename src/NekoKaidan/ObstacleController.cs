/*
 * Spawns an obstacle at each block the player touches, giving it a random sprite from the current
 * area's set, and removes obstacles that have left the camera view.
 */
using UnityEngine;
using System.Collections;

namespace NekoKaidan
{
	/// <summary>
	/// 流れ森モードの障害物制御
	/// </summary>
	public class ObstacleController : MonoBehaviour
	{
		public Obstacle obstacle;
		public GameObject block;
	
		public Sprite[] area1;
		public Sprite[] area4;
		public Sprite[] area5;
		public Sprite[] area6;
		public Sprite[] area7;
		
		public CameraController cameraController;
		
		/// <summary>
		/// 各エリア毎の障害物のSprite配列
		/// </summary>
		private ArrayList areaSprites;
	
		private Vector3 blockSize;
		
		void Awake () {
			areaSprites = new ArrayList();
			
			// 0..3はarea0-arae3に該当するので適当なエリア画像に設定
			areaSprites.Add(area1);
			areaSprites.Add(area1);
			areaSprites.Add(area1);
			areaSprites.Add(area1);
			areaSprites.Add(area4);
			areaSprites.Add(area5);
			areaSprites.Add(area6);
			areaSprites.Add(area7);
			
			SpriteRenderer spriteRenderer = block.GetComponent<SpriteRenderer>();
			// Obstacle offsets are given in block units and scaled by this size.
			blockSize = spriteRenderer.bounds.size;
		}
		
		void Update ()
		{
			foreach (Transform t in transform) {
				if (cameraController.isOutsideViewport (t.position)) {
					Destroy(t.gameObject);
					// Only the first off-screen child is destroyed each frame; any others wait for
					// later frames.
					break;
				}
			}
		}

		/// <summary>
		/// 障害物を作成
		/// </summary>
		public void CreateObstacle (Transform targetTransform, int areaNo)
		{
			Obstacle obj = (Obstacle)Instantiate (obstacle, targetTransform.position, Quaternion.identity);
			obj.transform.parent = transform;
			Vector3 objPosition;
			// Example: startPosition (2, -1) with blockSize (1.2, 0.6) offsets the obstacle by
			// (2.4, -0.6) from the touched block.
			objPosition.x = obj.startPosition.x * blockSize.x;
			objPosition.y = obj.startPosition.y * blockSize.y;
			objPosition.z = 0f;
			obj.transform.position += objPosition;
			
			// areaNo must be 0 to 7; any other value throws from the ArrayList indexer.
			Sprite[] sprites = (Sprite[])areaSprites[areaNo];
			// The integer Range excludes its maximum, so every element can be picked; an empty set
			// gives index 0 and throws.
			int randomIndex = UnityEngine.Random.Range(0, sprites.Length);
			ChangeSprite(obj, sprites[randomIndex]);
		}
		
		private void ChangeSprite(Obstacle obstacle, Sprite sprite)
		{
			SpriteRenderer spriteRenderer = obstacle.GetComponent<SpriteRenderer>();
			spriteRenderer.sprite = sprite;
		}
	}
}
