/*
 * Builds the staircase for a stage. Setup resets state, adds up the per-run counts in
 * stage.blocks, and spawns runs until the opening quota is met; after that, OnCreateBlock adds one
 * run at a time as the player nears the last spawned block. Each run places stage.blocks[i] blocks
 * on a diagonal, each one block width sideways and one height up from the previous, and then the
 * sideways direction flips. Every block becomes a child of this object. Its type comes from its
 * overall spawn index, checked against the stage's fire, blind and front lists, and the final
 * index becomes the goal.
 */
using UnityEngine;
using Belravio;

namespace NekoKaidan
{
	/// <summary>
	/// 次のブロックを生成する
	/// </summary>
	public class BlockCreator : MonoBehaviour
	{
		/// <summary>
		/// デフォルトでは左方向から生成する
		/// </summary>
		private const int DefaultDirection = -1;
		
		/// <summary>
		/// Per-mode wait bounds read from minFallTime/maxFallTime in Awake; each block gets a
		/// random wait between them.
		/// </summary>
		private float fallWaitTimeMin;
		private float fallWaitTimeMax;
		
		/// <summary>
		/// totalBlock is the sum of stage.blocks; spawnCounter counts the blocks spawned so far and
		/// is also the index of the next block.
		/// </summary>
		public int totalBlock { get; private set; }
		public int spawnCounter { get; private set; }
		
		public Block blockNormal;
		
		public BlockFire blockFire;
		
		public Block blockBlind;
		
		public Block blockGoal;
		
		/// <summary>
		/// 最初に生成する場所
		/// </summary>
		public Vector3 startPosition;
		
		public GameObject landmark;
		
		public float[] minFallTime;
		public float[] maxFallTime;
	
		/// <summary>
		/// -1 steps left and +1 steps right; the sign flips after each run.
		/// </summary>
		private int direction = DefaultDirection;
		private Vector3 blockSize;
		private Vector3 spawnPosition;
		
		private Stage stage;
		/// <summary>
		/// Index in stage.blocks of the next run to spawn.
		/// </summary>
		private int blockDataIndex;
		
		void Awake ()
		{
			// Spacing for every block type comes from the normal prefab's sprite bounds.
			blockSize = blockNormal.GetComponent<SpriteRenderer>().bounds.size;
			// The mode's enum value indexes both arrays, so each array needs an entry for every
			// mode.
			int mode = (int)GameManager.Instance.mode;
			fallWaitTimeMin = minFallTime[mode];
			fallWaitTimeMax = maxFallTime[mode];
			spawnCounter = 0;
		}
	
		float GetFallTime ()
		{
			return Random.Range(fallWaitTimeMin, fallWaitTimeMax);
		}
	
		/// <summary>
		/// The position moves before each spawn, so the first block sits one step off startPosition
		/// rather than on it. Example: with blockSize (1, 0.5), startPosition at the origin and
		/// stage.blocks {3, 2}, the first run lands at x -1, -2, -3 with y 0.5, 1, 1.5. Direction
		/// then turns to +1, and the next run lands at x -2, -1 with y 2, 2.5.
		/// </summary>
		void UpdateSpawnPosition ()
		{
			spawnPosition.x += blockSize.x * direction;
			spawnPosition.y += blockSize.y;
		}
	
		void TurnDirection ()
		{
			direction *= -1;
		}
	
		public void Setup (Stage stage)
		{
			this.stage = stage;
			direction = DefaultDirection;
			spawnPosition = startPosition;
			blockDataIndex = 0;
			spawnCounter = 0;
			
			SetupTotalBlockNum();
			SetupFirstBlocks ();
		}
	
		void SetupTotalBlockNum ()
		{
			totalBlock = 0;
			foreach (int num in stage.blocks) {
				totalBlock += num;
			}
		}
	
		void SetupFirstBlocks ()
		{
			// Whole runs are spawned, so spawnCounter can pass the quota: a quota of 10 with runs
			// of 4 stops at 12. Capping at totalBlock lets the loop end on stages with fewer
			// blocks than the quota.
			int lessBlock = Mathf.Min (Constants.InitialBlockNum, totalBlock);
			while (spawnCounter < lessBlock) {
				CreateBlocks ();
			}
			Log.D ("SetupFirstBlocks: spawnCounter=" + spawnCounter);
		}
	
		/// <summary>
		/// 次位置にブロックを生成する
		/// </summary>
		void CreateBlocks ()
		{
			// Once every run is placed, further calls spawn nothing and leave the direction
			// unchanged.
			if (blockDataIndex >= stage.blocks.Length) {
				return;
			}
			
			int blockNum = stage.blocks [blockDataIndex];
			
			for (int i = 0; i < blockNum; i++) {
				UpdateSpawnPosition ();
				Spawn ();
			}
			TurnDirection ();
			blockDataIndex++;
		}
	
		/// <summary>
		/// 現在の生成座標にブロックを生成
		/// </summary>
		void Spawn ()
		{
			Log.D ("Spawn block");
			BlockType type = GetSpawnBlockType ();
			switch (type) {
			case BlockType.Fire:
				CreateFireBlock ();
				break;
			case BlockType.Blind:
				CreateBlindBlock ();
				break;
			case BlockType.Front:
				CreateObstacleBlock ();
				break;
			case BlockType.Goal:
				CreateGoalBlock ();
				break;
			default:
				CreateNormalBlock ();
				break;
			}
	
			spawnCounter++;
		}
	
		/// <summary>
		/// ブロックデータから次の生成ブロックタイプを取得
		/// </summary>
		BlockType GetSpawnBlockType ()
		{
			// Checks run in the order fire, blind, front, then goal. An index listed in several
			// lists takes the first match, and a final index that appears in any list gets no goal
			// block or landmark.
			if (ContainsTargetIndex (spawnCounter, stage.fire)) {
				return BlockType.Fire;
			}
			if (ContainsTargetIndex (spawnCounter, stage.blind)) {
				return BlockType.Blind;
			}
			if (ContainsTargetIndex (spawnCounter, stage.front)) {
				return BlockType.Front;
			}
			if (spawnCounter == (totalBlock - 1)) {
				return BlockType.Goal;
			}
			
			return BlockType.Normal;
		}
	
		Block CreateNormalBlock ()
		{
			Block block = (Block)Instantiate (blockNormal, spawnPosition, Quaternion.identity);
			block.transform.parent = transform;
			block.Setup (GetFallTime (), BlockType.Normal);
			return block;
		}
	
		BlockFire CreateFireBlock ()
		{
			BlockFire block = (BlockFire)Instantiate (blockFire, spawnPosition, Quaternion.identity);
			block.transform.parent = transform;
			block.Setup (GetFallTime (), BlockType.Fire);
			return block;
		}
	
		Block CreateBlindBlock ()
		{
			Block block = (Block)Instantiate (blockBlind, spawnPosition, Quaternion.identity);
			block.transform.parent = transform;
			block.Setup (GetFallTime (), BlockType.Blind);
			return block;
		}
	
		Block CreateObstacleBlock ()
		{
			// Front blocks reuse the normal prefab and differ only by the type passed to Setup.
			Block block = (Block)Instantiate (blockNormal, spawnPosition, Quaternion.identity);
			block.transform.parent = transform;
			block.Setup (GetFallTime (), BlockType.Front);
			return block;
		}
	
		Block CreateGoalBlock ()
		{
			Block block = (Block)Instantiate (blockGoal, spawnPosition, Quaternion.identity);
			block.transform.parent = transform;
			block.Setup (GetFallTime (), BlockType.Goal);
			// The landmark is parented after the goal block, so it becomes the last child.
			CreateLandmark (spawnPosition);
			return block;
		}
	
		/// <summary>
		/// データ配列に対象indexが含まれているかチェック
		/// </summary>
		bool ContainsTargetIndex (int dataIndex, int[] targetData)
		{
			// A stage with no blocks of a special type may leave that list null.
			if (targetData == null) {
				return false;
			}
			foreach (var index in targetData) {
				if (index == dataIndex) {
					return true;
				}
			}
			return false;
		}
	
		/// <summary>
		/// 最後の生成位置から20ブロック手前にプレイヤーが来た場合に生成
		/// </summary>
		public void OnCreateBlock (int stepCount)
		{
			// Adds at most one run per call, and only when fewer than 20 spawned blocks lie ahead
			// of stepCount. With spawnCounter 40 and stepCount 21 the gap is 19, so a run is
			// added; with stepCount 20 the gap is 20 and nothing happens.
			if (spawnCounter - stepCount < 20) {
				Log.D ("CreateBlock");
				CreateBlocks ();
			}
		}
	
		public Block GetBlock (int blockIndex)
		{
			// Children are appended in spawn order, so index n is the n-th spawned block as long
			// as no earlier child has been removed. An index past the child count throws.
			return transform.GetChild (blockIndex).gameObject.GetComponent<Block> ();
		}
	
		/// <summary>
		/// ゴール演出のランドマークを作成
		/// </summary>
		void CreateLandmark (Vector3 position)
		{
			Log.D ("Create Landmark");
			GameObject landmarkChild = (GameObject)Instantiate (landmark, position, Quaternion.identity);
			landmarkChild.transform.parent = transform;
		}
	}
}
