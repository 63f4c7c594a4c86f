/*
 * Stacks background sprites upward as the player climbs, and eases its own transform toward a
 * target that Move shifts one step at a time. Awake works out how many steps one background
 * covers. Setup places the first two images. After that, each CreateBackground call on a multiple
 * of that interval adds the next image above the last. spawnPosition and placeNo carry the top of
 * the stack and the current image between calls. Setup must run before CreateBackground, because
 * it sets the spawn start.
 */
using UnityEngine;
using UnityEngine.UI;
using Belravio;

namespace NekoKaidan {
	public class BackgroundController : MonoBehaviour {
		public GameObject background;
		public int sky;
		public int space;
		private int placeNo;

		private Vector3 spawnPosition;
		public Vector3 startPosition;
		public Vector3 stepMove;	// 移動量
		private Vector3 targetPosition;
		public GameObject block;
		private int interval;		// 何ブロックごとに背景を配置するか
		private int type;
		private int totalPlaceNum;
		private int skyPlaceNo;
		private int spacePlaceNo;

		void Awake () {
			Bounds blockBounds = block.GetComponent<SpriteRenderer>().bounds;
			Bounds backgroundBounds = background.GetComponent<SpriteRenderer>().bounds;
			// Steps per background are the image height divided by the net rise per step,
			// truncated. For example, height 10, block 1.5 and stepMove.y 0.5 give 10. Every later
			// division uses this value, so it must come out at least 1.
			this.interval = (int)(backgroundBounds.size.y / (blockBounds.size.y - this.stepMove.y));		// 単純に割ると一つ少ないので、段々が現れるy座標ベースの移動量を考慮して補正
			Log.D ("interval:" + this.interval);
			this.stepMove.x = blockBounds.size.x;
			// The int overload of Random.Range excludes the max, so type is 0, 1 or 2.
			this.type = Random.Range (0, 3);
			this.totalPlaceNum = 0;
			this.skyPlaceNo = this.sky / this.interval;
			this.spacePlaceNo = this.space / this.interval;
			Log.D ("sky:" + this.skyPlaceNo + " space:" + this.spacePlaceNo);
		}
		// Use this for initialization
		void Start () 
		{
			this.targetPosition = this.transform.position;
		}
		
		// Update is called once per frame
		void Update () 
		{
			// Covers a quarter of the remaining distance each frame, so Move's jumps show as
			// easing.
			this.transform.position = Vector3.Lerp (this.transform.position, this.targetPosition, 0.25f);
		}

		/// <summary>
		/// 足したステップ数を元に背景を作る 
		/// </summary>
		/// <param name="stepCount">段数</param>
		public void CreateBackground (int stepCount) {
			// A stepCount of zero also passes this check.
			if (stepCount % interval != 0) {
				// 背景を作らない
				return;
			}

			placeNo = this.NextImageIndex ();
			Vector3 size = AddBackground (type, placeNo, this.spawnPosition); 
			this.spawnPosition.y += size.y;
			totalPlaceNum++;
		}

		/// <summary>
		/// 空・宇宙の枚数で表示面数が変わるのを吸収する
		/// </summary>
		/// <returns>次の面の index</returns>
		private int NextImageIndex() {
			// Indexes up to 3 always advance. Index 4 repeats until totalPlaceNum reaches
			// skyPlaceNo, 5 always advances, 6 repeats until spacePlaceNo, and 7 or higher
			// repeats. Starting from Setup's 2, the sequence is 3, 4, 4..., 5, 6, 6..., then 7
			// forever.
			if ((this.placeNo <= 3) 
			|| (this.placeNo == 4 && this.totalPlaceNum >= this.skyPlaceNo)
			|| (this.placeNo == 5 || this.placeNo == 6 && this.totalPlaceNum >= this.spacePlaceNo)) {
				// 空, 空, 空, 宇宙１， 宇宙２の表示
				return this.placeNo + 1; 
			}
			return this.placeNo;
		}

		public void Setup()
		{
			this.spawnPosition = startPosition;

			Vector3 size = AddBackground (this.type, 1, this.spawnPosition);
			this.spawnPosition.y += size.y;
			size = AddBackground (this.type, 2, this.spawnPosition);
			this.spawnPosition.y += size.y;

			this.placeNo = 2;
			totalPlaceNum = 2;	// 初めの二つは設置済み
		}

		private Vector3 AddBackground (int type, int place, Vector3 bgPosition) {
			GameObject bg = (GameObject)GameObject.Instantiate (this.background,
			                                  new Vector3 (0, 0, 0),
			                                  Quaternion.identity);
			bg.transform.parent = this.transform;
			bg.transform.localPosition = bgPosition;
			SpriteRenderer spriteRenderer = bg.GetComponent<SpriteRenderer> ();
			// Returns the sprite's own bounds size so the caller can stack the next image on top.
			return (spriteRenderer.sprite = LoadSprite (type, place)).bounds.size;
		}

		private Sprite LoadSprite (int type, int place) {
			// For example, place 2 with type 1 loads Background/bg_2_1, while place 5 loads
			// Background/bg_5, which every type shares.
			string spriteFileName = "Background/" + "bg_" + place;
			if (place <= 3) {
				spriteFileName += "_" + type;
			}
			Sprite sprite = Resources.Load<Sprite> (spriteFileName);
			return sprite;
		}

		/// <summary>
		/// 1ステップあがる
		/// </summary>
		/// <param name="direction">Direction.</param>
		public void Move(int direction)
		{
			this.targetPosition.x += this.stepMove.x * direction;
			this.targetPosition.y += this.stepMove.y;
		}

		public int GetAreaNo(int stepNum)
		{
			// With interval 10, sky 50 and space 80: steps 5 and 15 give 1, 35 gives 3, 45 gives
			// 4, 55 gives 5, 65 gives 6 and 85 gives 7.
			int no = stepNum / this.interval;
			if (no == 0) {
				return 1;
			}	else if (no <= 3) {
				return no;
			}	else if (stepNum < this.sky) {
				return 4;
			}	else if ((stepNum - this.sky) / this.interval < 1) {
				return 5;
			}	else if (stepNum < this.space) {
				return 6;
			}	else  {
				return 7;
			}
		}
	}
}
