/*
 * Represents one 5-unit cell of the dungeon grid and builds its scenery, its reveal state and the
 * fight in its room. A block is set up in one of two ways. From the generator matrix, InitRoom
 * derives blockWeight from the neighbours through GetWeight or GetWeightRoad. From saved MapBlock
 * data, Init copies the values. Start then places the block and picks models from blockWeight, or
 * destroys it when its matrix cell is 0 outside the resume level. SetVisibleMap reveals the block
 * and spreads through relateNodes with SetVisibleMap1 and SetVisibleMap2; on the first entry into
 * a room in DungeonGenerator.listRoom it starts enemy waves, which Update tops up until the room
 * is cleared and its gates drop. Blocks share state through DungeonGenerator.instance.matrix and
 * matrixBlock.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class Block : MonoBehaviour
{
		/// <summary>
		/// ROAD is 0 and ROOM is 1, so Init can cast the saved integer type straight to this enum.
		/// </summary>
		public enum BLOCK_TYPE
		{
				ROAD = 0,
				ROOM
		}

		/// <summary>
		/// Each side is a different decimal digit, so any set of distinct sides has a unique sum:
		/// UP+DOWN is 11, DOWN+LEFT+RIGHT is 1110 and all four are 1111.
		/// </summary>
		public enum BLOCK_DIRECTION
		{
				UP = 1,
				DOWN = 10,
				LEFT = 100,
				RIGHT = 1000,
		}

		//PARAM TOA DO
		public int roomIndex = -1;
		/// <summary>
		/// Enemy pool for the current floor, picked by EnemyActive from floor1 to floor9.
		/// </summary>
		private Enemy.ENEMY_TYPE[] floor;
		public BLOCK_TYPE type;
		public int x;
		public int y;
		/// <summary>
		/// Neighbour cells that GetWeight found occupied, or that Init copied from saved data; the
		/// SetVisibleMap methods walk these to spread the reveal. GetWeightRoad adds nothing, so a
		/// road built by InitRoom keeps this list empty.
		/// </summary>
		public List<Point> relateNodes;
		/// <summary>
		/// Data of the live enemies spawned for this block's room; Update drops each entry whose
		/// health reaches 0.
		/// </summary>
		public List<EnemyData> enemyList;
		/// <summary>
		/// Gates placed by SpawnGate; Update deactivates and clears them once enemyList is empty.
		/// </summary>
		public List<Transform> blockGates;
		private Rectangle room;
		/// <summary>
		/// Set once SetVisibleMap starts this block's room; until then Update does nothing, which
		/// matters because room and floor are still unset.
		/// </summary>
		private bool isActive;
		public SpriteRenderer spr;
		/// <summary>
		/// Sum of the BLOCK_DIRECTION values for the sides this cell connects to; CreateModel uses
		/// it to choose the models and the rotation.
		/// </summary>
		public int blockWeight;
		private int enemyCount;
		private int enemyCountMax;
		private int enemyCountTotal;
		/// <summary>
		/// Set by SpawnGate; only after that does Update refresh the kill counter on screen.
		/// </summary>
		private bool isSpawn;

		/// <summary>
		/// isOpen marks a revealed block whose sprite collider is off; isView marks a block drawn
		/// at 0.4 alpha. Init also reads both from MapBlock, and Start reapplies them when
		/// resuming.
		/// </summary>
		public bool isOpen = false;
		public bool isView = false;

		private Enemy.ENEMY_TYPE[] floor1 = new Enemy.ENEMY_TYPE[] {Enemy.ENEMY_TYPE.WARRIOR01};
		private Enemy.ENEMY_TYPE[] floor2 = new Enemy.ENEMY_TYPE[] {Enemy.ENEMY_TYPE.WARRIOR01, Enemy.ENEMY_TYPE.WARRIOR02};
		private Enemy.ENEMY_TYPE[] floor3 = new Enemy.ENEMY_TYPE[] {Enemy.ENEMY_TYPE.WARRIOR01, Enemy.ENEMY_TYPE.WARRIOR02, Enemy.ENEMY_TYPE.ARCHER01};
		private Enemy.ENEMY_TYPE[] floor4 = new Enemy.ENEMY_TYPE[] {Enemy.ENEMY_TYPE.WARRIOR01, Enemy.ENEMY_TYPE.WARRIOR02, Enemy.ENEMY_TYPE.ARCHER02};
		private Enemy.ENEMY_TYPE[] floor5 = new Enemy.ENEMY_TYPE[] {Enemy.ENEMY_TYPE.WARRIOR02, Enemy.ENEMY_TYPE.WARRIOR03, Enemy.ENEMY_TYPE.ARCHER02, Enemy.ENEMY_TYPE.MAGE};
		private Enemy.ENEMY_TYPE[] floor6 = new Enemy.ENEMY_TYPE[] {Enemy.ENEMY_TYPE.WARRIOR02, Enemy.ENEMY_TYPE.WARRIOR03, Enemy.ENEMY_TYPE.ARCHER03, Enemy.ENEMY_TYPE.MAGE};
		private Enemy.ENEMY_TYPE[] floor7 = new Enemy.ENEMY_TYPE[] {Enemy.ENEMY_TYPE.WARRIOR03, Enemy.ENEMY_TYPE.WARRIOR04, Enemy.ENEMY_TYPE.ARCHER03, Enemy.ENEMY_TYPE.MAGE};
		private Enemy.ENEMY_TYPE[] floor8 = new Enemy.ENEMY_TYPE[] {Enemy.ENEMY_TYPE.WARRIOR03, Enemy.ENEMY_TYPE.WARRIOR04, Enemy.ENEMY_TYPE.ARCHER04, Enemy.ENEMY_TYPE.MAGE};
		private Enemy.ENEMY_TYPE[] floor9 = new Enemy.ENEMY_TYPE[] {Enemy.ENEMY_TYPE.WARRIOR04, Enemy.ENEMY_TYPE.ARCHER04, Enemy.ENEMY_TYPE.MAGE};

		/// <summary>
		/// Relies on Init or InitRoom having already set x, y, type and blockWeight, since it
		/// positions and builds the cell from them.
		/// </summary>
		void Start ()
		{
				// The lists are created here rather than in Init, so EnemyActive and SpawnGate
				// only work after Start has run.
				enemyList = new List<EnemyData>();
				blockGates = new List<Transform>();
				// When resuming, the block is rebuilt from its saved flags without consulting the
				// generator matrix, and its revealed state is put back.
				if (Application.loadedLevelName == "PlayResume") {
						transform.position = GetPosition ();
						CreateModel ();  
						if (isOpen) {
								spr.collider.enabled = false;
						}
						if (isView) {
								Color a = spr.color;
								a.a = 0.4f;
								spr.color = a;
						}
						return;
				}
				int[][] matrix = DungeonGenerator.instance.matrix;
				// A 0 cell is empty ground: the grid slot is cleared so that GetBlockAtPoint
				// returns null there, and the object is removed.
				if (matrix [x] [y] == 0) {
						DungeonGenerator.instance.matrixBlock [x] [y] = null;
						Destroy (gameObject);
				} else {                       
						transform.position = GetPosition ();
						CreateModel ();        
				}
		}

		public void Init(MapBlock aBlock)
	{
				x = aBlock.x;
				y = aBlock.y;
				DungeonGenerator.instance.matrixBlock [x] [y] = this;
				type = (BLOCK_TYPE)aBlock.type;
				relateNodes = new List<Point> ();
				blockWeight = aBlock.weight;
				tag = aBlock.tag;
				if(aBlock.relateNodes != null ){
						for (int i = 0; i < aBlock.relateNodes.Length; i++) {
								if(aBlock.relateNodes[i] != null ){
										relateNodes.Add (aBlock.relateNodes [i]);
								}
						}
				}
				isOpen = aBlock.isOpen;
				isView = aBlock.isView;
		}

		public Vector3 GetPosition ()
	{
				// Cells are 5 units apart and grid y grows toward negative z, so (2, 3) maps to
				// (10, 0, -15).
				return new Vector3 ((float)x * 5, 0, -(float)y * 5);
		}

		public static Vector3 GetPosition (int x, int y)
	{
				return new Vector3 ((float)x * 5, 0, -(float)y * 5);
		}

		/// <summary>
		/// Builds the visuals in three passes. First it picks a wall piece from the shape in
		/// blockWeight. Then it turns the whole block so that piece faces the open sides. Last it
		/// adds a random floor piece, and afterwards tints and hides the minimap sprite.
		/// </summary>
		private void CreateModel ()
	{
				GameObject g;
				// A weight with no case here, such as 1111 for a four-way cell, gets no wall
				// piece.
				switch (blockWeight) {
				case (int)BLOCK_DIRECTION.UP:
				case (int)BLOCK_DIRECTION.DOWN:
				case (int)BLOCK_DIRECTION.LEFT:
				case (int)BLOCK_DIRECTION.RIGHT:
						g = (GameObject)Instantiate (Resources.Load ("Block__4"));
						g.transform.parent = transform;
						g.transform.localPosition = Vector3.zero;
						break;
				case (int)BLOCK_DIRECTION.UP + (int)BLOCK_DIRECTION.DOWN:
				case (int)BLOCK_DIRECTION.LEFT + (int)BLOCK_DIRECTION.RIGHT:
						// Random.Range with int bounds excludes the max, so this returns 0 or 1
						// and the test is a coin flip.
						if (UnityEngine.Random.Range (0, 2) > 0.5f) {
								int a = UnityEngine.Random.Range (0, 4);
								g = (GameObject)Instantiate (Resources.Load ("Block__1_" + a));
								g.transform.parent = transform;
								g.transform.localPosition = Vector3.zero;
								// Either 0 or 180 degrees; the plain piece below is turned a
								// further 180 so that the two pieces face opposite ways.
								g.transform.localEulerAngles = Vector3.up * 180 * UnityEngine.Random.Range (0, 2);
								GameObject g2 = (GameObject)Instantiate (Resources.Load ("Block__1_" + 0));
								g2.transform.parent = transform;
								g2.transform.localPosition = Vector3.zero;
								g2.transform.localEulerAngles = g.transform.localEulerAngles + Vector3.up * 180;
						} else {
								g = (GameObject)Instantiate (Resources.Load ("Block__1_" + 0));
								g.transform.parent = transform;
								g.transform.localPosition = Vector3.zero;
								g = (GameObject)Instantiate (Resources.Load ("Block__1_" + 0));
								g.transform.parent = transform;
								g.transform.localPosition = Vector3.zero;
								g.transform.localEulerAngles = Vector3.up * 180;
						}
						break;
				case (int)BLOCK_DIRECTION.UP + (int)BLOCK_DIRECTION.LEFT:
				case (int)BLOCK_DIRECTION.DOWN + (int)BLOCK_DIRECTION.LEFT:
				case (int)BLOCK_DIRECTION.UP + (int)BLOCK_DIRECTION.RIGHT:
				case (int)BLOCK_DIRECTION.DOWN + (int)BLOCK_DIRECTION.RIGHT:
						g = (GameObject)Instantiate (Resources.Load ("Block__3"));
						g.transform.parent = transform;
						g.transform.localPosition = Vector3.zero;
						break;
				case (int)BLOCK_DIRECTION.UP + (int)BLOCK_DIRECTION.DOWN + (int)BLOCK_DIRECTION.LEFT:
				case (int)BLOCK_DIRECTION.UP + (int)BLOCK_DIRECTION.DOWN + (int)BLOCK_DIRECTION.RIGHT:
				case (int)BLOCK_DIRECTION.UP + (int)BLOCK_DIRECTION.LEFT + (int)BLOCK_DIRECTION.RIGHT:
				case (int)BLOCK_DIRECTION.DOWN + (int)BLOCK_DIRECTION.LEFT + (int)BLOCK_DIRECTION.RIGHT:
						if (UnityEngine.Random.Range (0, 2) > 0.5f) {
								int a = UnityEngine.Random.Range (0, 4);
								g = (GameObject)Instantiate (Resources.Load ("Block__1_" + a));
						} else {
								g = (GameObject)Instantiate (Resources.Load ("Block__1_" + 0));
						}
						g.transform.parent = transform;
						g.transform.localPosition = Vector3.zero;
						break;
				}

				// The children were parented before this step, so rotating the block turns them
				// too; shapes with no case keep 0 degrees.
				switch (blockWeight) {
				case (int)BLOCK_DIRECTION.DOWN:
				case (int)BLOCK_DIRECTION.UP + (int)BLOCK_DIRECTION.LEFT:
				case (int)BLOCK_DIRECTION.UP + (int)BLOCK_DIRECTION.LEFT + (int)BLOCK_DIRECTION.RIGHT:
						transform.localEulerAngles = Vector3.up * 180;
						break;
				case (int)BLOCK_DIRECTION.LEFT:
				case (int)BLOCK_DIRECTION.RIGHT:
				case (int)BLOCK_DIRECTION.UP + (int)BLOCK_DIRECTION.RIGHT:
				case (int)BLOCK_DIRECTION.UP + (int)BLOCK_DIRECTION.DOWN + (int)BLOCK_DIRECTION.RIGHT:
						transform.localEulerAngles = Vector3.up * -90;
						break;
				case (int)BLOCK_DIRECTION.UP + (int)BLOCK_DIRECTION.DOWN:
				case (int)BLOCK_DIRECTION.DOWN + (int)BLOCK_DIRECTION.LEFT:
				case (int)BLOCK_DIRECTION.UP + (int)BLOCK_DIRECTION.DOWN + (int)BLOCK_DIRECTION.LEFT:
						transform.localEulerAngles = Vector3.up * 90;
						break;
				}

				// Half the time a random floor variant is used: Block_1 to Block_7 for a four-way
				// cell (1111) and Block_1 to Block_6 otherwise, since the int max is excluded.
				if (UnityEngine.Random.Range (0, 2) > 0.5f) {
						int a;
						if (blockWeight == ((int)BLOCK_DIRECTION.UP + (int)BLOCK_DIRECTION.DOWN + (int)BLOCK_DIRECTION.LEFT + (int)BLOCK_DIRECTION.RIGHT)) {
								a = UnityEngine.Random.Range (1, 8);
						} else {
								a = UnityEngine.Random.Range (1, 7);
						}
						g = (GameObject)Instantiate (Resources.Load ("Block_" + a));
				} else {
						g = (GameObject)Instantiate (Resources.Load ("Block_" + 0));
				}
				g.transform.parent = transform;
				g.transform.localPosition = Vector3.zero;
				// A random turn of 0, 90, 180 or 270 degrees.
				g.transform.localEulerAngles = Vector3.up * (90 * UnityEngine.Random.Range (0, 4));
				Color clr = spr.color;
				if (type == BLOCK_TYPE.ROOM) {
						clr = Color.blue;
				} else if (tag == "door") {
						clr = Color.green;
				}
				// The sprite starts fully transparent; SetVisibleMap2 later raises its alpha to
				// 0.4.
				clr.a = 0;
				spr.color = clr;
		}

		/// <summary>
		/// Sets type, tag and roomIndex from the generator matrix value: 1 makes a room and
		/// anything else a road. The x and y fields are assigned before the weight is computed
		/// because both weight methods read them.
		/// </summary>
		public void InitRoom (int x, int y)
	{
				relateNodes = new List<Point> ();
				int[][] matrix = DungeonGenerator.instance.matrix;
				DungeonGenerator.instance.matrixBlock [x] [y] = this;
				if (matrix [x] [y] == 1) {
						type = BLOCK_TYPE.ROOM;
						gameObject.tag = "room";
				} else {
						type = BLOCK_TYPE.ROAD;
						gameObject.tag = "road";
				}
				this.x = x;
				this.y = y;
				roomIndex = matrix [x] [y];
				// Rooms and cells of value 2 count every occupied neighbour; other roads connect
				// only to their own value or to 2.
				if (type == BLOCK_TYPE.ROOM || roomIndex == 2) {
						blockWeight = GetWeight ();
				} else {
						blockWeight = GetWeightRoad ();
				}
		}

		/// <summary>
		/// Adds the direction of each neighbour whose matrix value is positive and records that
		/// neighbour in relateNodes, so relateNodes must already exist. A cell of value 2 next to a
		/// room cell (1) is tagged door. Both bounds checks use matrix.Length, so x and y share one
		/// range. For example, occupied cells to the left and below give 100 + 10 = 110.
		/// </summary>
		public int GetWeight ()
	{
				int[][] matrix = DungeonGenerator.instance.matrix;
				int _result = 0;
				//LEFT
				if (x > 0) {
						if (matrix [x - 1] [y] > 0) {
								_result += (int)BLOCK_DIRECTION.LEFT;
								relateNodes.Add (new Point (x - 1, y));
						}
						if (roomIndex == 2 && matrix [x - 1] [y] == 1) {
								gameObject.tag = "door";
						}
				}
				//RIGHT
				if (x < matrix.Length - 1) {
						if (matrix [x + 1] [y] > 0) {
								_result += (int)BLOCK_DIRECTION.RIGHT;
								relateNodes.Add (new Point (x + 1, y));
						}
						if (roomIndex == 2 && matrix [x + 1] [y] == 1) {
								gameObject.tag = "door";
						}
				}
				if (y < matrix.Length - 1) {
						if (matrix [x] [y + 1] > 0) {
								_result += (int)BLOCK_DIRECTION.DOWN;
								relateNodes.Add (new Point (x, y + 1));
						}
						if (roomIndex == 2 && matrix [x] [y + 1] == 1) {
								gameObject.tag = "door";
						}
				}
				//UP
				if (y > 0) {
						if (matrix [x] [y - 1] > 0) {
								_result += (int)BLOCK_DIRECTION.UP;
								relateNodes.Add (new Point (x, y - 1));
						}
						if (roomIndex == 2 && matrix [x] [y - 1] == 1) {
								gameObject.tag = "door";
						}
				}
				return _result;
		}

		/// <summary>
		/// Neighbours with the same matrix value, or with value 2, count as connected. Other
		/// positive neighbours are collected apart in _otherSides.
		/// </summary>
		public int GetWeightRoad ()
	{
				int[][] matrix = DungeonGenerator.instance.matrix;
				int _result = 0;
				int _otherSides = 0;
				int _index = matrix [x] [y];
				Point manySideCorner = null;
				//LEFT
				if (x > 0) {
						if (matrix [x - 1] [y] == _index || matrix [x - 1] [y] == 2) {
								_result += (int)BLOCK_DIRECTION.LEFT;
						} else if (matrix [x - 1] [y] > 0) {
								_otherSides += (int)BLOCK_DIRECTION.LEFT;
								manySideCorner = new Point (x - 1, y);
						}
				}
				//RIGHT
				if (x < matrix.Length - 1) {
						if (matrix [x + 1] [y] == _index || matrix [x + 1] [y] == 2) {
								_result += (int)BLOCK_DIRECTION.RIGHT;
						} else if (matrix [x + 1] [y] > 0) {
								_otherSides += (int)BLOCK_DIRECTION.RIGHT;
								manySideCorner = new Point (x + 1, y);
						}
				}
				if (y < matrix.Length - 1) {
						if (matrix [x] [y + 1] == _index || matrix [x] [y + 1] == 2) {
								_result += (int)BLOCK_DIRECTION.DOWN;
						} else if (matrix [x] [y + 1] > 0) {
								_otherSides += (int)BLOCK_DIRECTION.DOWN;
								manySideCorner = new Point (x, y + 1);
						}
				}
				//UP
				if (y > 0) {
						if (matrix [x] [y - 1] == _index || matrix [x] [y - 1] == 2) {
								_result += (int)BLOCK_DIRECTION.UP;
						} else if (matrix [x] [y - 1] > 0) {
								_otherSides += (int)BLOCK_DIRECTION.UP;
								manySideCorner = new Point (x, y - 1);
						}
				}
				// If only one side matches, the cell is a dead end of its own road. The other
				// occupied sides are then added so the cell joins them, and the last of those
				// neighbours is set to 2 in the shared matrix unless it is a room. The cell is
				// also tagged door. For example, road value 5 with a 5 to the left and a 7 below
				// gives 100 + 10 = 110 and sets the lower cell to 2.
				switch (_result) {
				case (int)BLOCK_DIRECTION.UP:
				case (int)BLOCK_DIRECTION.DOWN:
				case (int)BLOCK_DIRECTION.LEFT:
				case (int)BLOCK_DIRECTION.RIGHT:
						_result += _otherSides;
						// Because this writes to the shared matrix, a neighbour's InitRoom that
						// runs afterwards sees 2 and goes through GetWeight instead of
						// GetWeightRoad.
						if (manySideCorner != null && matrix [manySideCorner.x] [manySideCorner.y] != 1) {
								matrix [manySideCorner.x] [manySideCorner.y] = 2;
						}
						gameObject.tag = "door";
						break;
				}
				return _result;

		}

		/// <summary>
		/// Reveals the cell the player has entered. It opens this cell, and opens linked room cells
		/// and doors through SetVisibleMap1. It starts the enemies of the containing room once.
		/// Then it fades in every block of the surrounding 3x3 area, this one included.
		/// </summary>
		public void SetVisibleMap ()
	{
				spr.collider.enabled = false;
				isOpen = true;
				isView = true;
				if (type == BLOCK_TYPE.ROOM) {
						for (int i = 0; i < relateNodes.Count; i++) {
								Block block = GetBlockAtPoint (relateNodes [i]);
								// Skipping blocks that are already open keeps the recursion from
								// looping back and forth between neighbours.
								if (block != null && !block.isOpen) {
										if (block.type == BLOCK_TYPE.ROOM) {
												block.SetVisibleMap1 ();
										} else if (block.tag == "door") {
												block.SetVisibleMap1 ();
										}
								}
						}
				}
				// The matched room is removed from listRoom, so its enemies and gates start only
				// on the first entry.
				for (int i = 0; i < DungeonGenerator.instance.listRoom.Count; i++) {
						if (DungeonGenerator.instance.listRoom [i].IsContain (new Point (x, y))) {
								EnemyActive (DungeonGenerator.instance.listRoom [i]);
								isActive = true;
								if (DungeonGenerator.instance.listRoom [i].isCloseRoom) {
										SpawnGate (DungeonGenerator.instance.listRoom [i]);
								}
								DungeonGenerator.instance.listRoom.RemoveAt (i);
								break;
				
						}
				}
				for (int i = x - 1; i < x + 2; i++) {
						for (int j = y - 1; j < y + 2; j++) {
								Block block = GetBlockAtPoint (new Point (i, j));
								if (block != null) {
										block.SetVisibleMap2 ();
								}
						}
				}
		}

		/// <summary>
		/// Runs after EnemyActive, whose counts it shows; one pooled gate is placed on each door
		/// cell of the room.
		/// </summary>
		private void SpawnGate (Rectangle room)
	{
				for (int i = 0; i < room.listDoor.Count; i++) {
						Transform _blockGate = PoolManager.Pools ["GamePool"].Spawn ("BlockGate");
						_blockGate.position = GetPosition (room.listDoor [i].x, room.listDoor [i].y);
						blockGates.Add (_blockGate);
						_blockGate.GetComponent<BlockGate> ().Active ();
				}
				CharacterUI.instance.SetEnemy (enemyCountMax.ToString () + "/" + enemyCountTotal.ToString ());
				isSpawn = true;
		}

		/// <summary>
		/// Works like SetVisibleMap but without enemies or the 3x3 fade: room cells pass the open
		/// state on, while doors reached from here are only faded in, not opened.
		/// </summary>
		public void SetVisibleMap1 ()
	{
				spr.collider.enabled = false;
				isOpen = true;
				isView = true;
				if (type == BLOCK_TYPE.ROOM) {
						for (int i = 0; i < relateNodes.Count; i++) {
								Block block = GetBlockAtPoint (relateNodes [i]);
								if (block != null && !block.isOpen) {
										if (block.type == BLOCK_TYPE.ROOM) {
												block.SetVisibleMap1 ();
										} else if (block.tag == "door") {
												block.SetVisibleMap2 ();
										}
								}
						}
						
				}
		}

		/// <summary>
		/// Fades the block in to 0.4 alpha and spreads through room cells and doors, and the isView
		/// check stops repeats. A door spreads no further, since only rooms walk relateNodes.
		/// </summary>
		public void SetVisibleMap2 ()
	{
				Color a = spr.color;
				a.a = 0.4f;
				spr.color = a;
				isView = true;
				if (type == BLOCK_TYPE.ROOM) {
						for (int i = 0; i < relateNodes.Count; i++) {
								Block block = GetBlockAtPoint (relateNodes [i]);
								if (block != null && !block.isView) {
										if (block.type == BLOCK_TYPE.ROOM) {
												block.SetVisibleMap2 ();
										} else if (block.tag == "door") {
												block.SetVisibleMap2 ();
										}
								}
						}
						
				}
		}

		/// <summary>
		/// Density grows by 0.05 per floor from 0.5 and is capped at 2. On floor 4 it is 0.7, so a
		/// room with GetSpace 20 gets (int)(20 * 0.7) = 14 enemies. At most 6 spawn now, and Update
		/// releases the rest in waves.
		/// </summary>
		public void EnemyActive (Rectangle pRoom)
	{
				room = pRoom;
				int index;
				float density = 0.5f + 0.05f * GameManager.floor;
				density = Mathf.Min (2, density);
				// Floors above 9, and any floor not listed, use the floor9 pool.
				switch (GameManager.floor) {
				case 1:
						floor = floor1;
						break;
				case 2:
						floor = floor2;
						break;
				case 3:
						floor = floor3;
						break;
				case 4:
						floor = floor4;
						break;
				case 5:
						floor = floor5;
						break;
				case 6:
						floor = floor6;
						break;
				case 7:
						floor = floor7;
						break;
				case 8:
						floor = floor8;
						break;
				case 9:
						floor = floor9;
						break;
				default:
						floor = floor9;
						break;
				}
				// enemyCount is how many are still to spawn. enemyCountMax is the total minus
				// kills, and enemyCountTotal is the total.
				enemyCount = (int)(room.GetSpace () * density);
				enemyCountMax = enemyCount;
				enemyCountTotal = enemyCountMax;
				int length = Mathf.Min (enemyCount, 6);
				for (int i = 0; i < length; i++) {
						index = Random.Range (0, floor.Length);                        
						// Each position is random inside the room rectangle, scaled by 5 into
						// world units to match GetPosition, with z negated.
						Enemy enemy = Room.CreateEnemy (floor [index], new Vector3 (Random.Range (room.left * 5f, (room.right - 1) * 5f), 0.1f, Random.Range (-(room.bottom - 1) * 5f, -room.top * 5f)));
						enemyList.Add (enemy.GetData ());
				}
				enemyCount -= length;
		}

		/// <summary>
		/// Runs each frame after activation. It removes dead enemies, sends a new wave of up to 6
		/// when 3 or fewer remain, and opens the room when none are left.
		/// </summary>
		void Update ()
	{
				if (isActive) {
						for (int i = 0; i < enemyList.Count; i++) {
								if (enemyList [i].health <= 0) {
										enemyList.RemoveAt (i);
										// Stepping back keeps the next entry from being skipped
										// after RemoveAt shifts the list.
										i--;
										enemyCountMax--;
										if (isSpawn) {
												CharacterUI.instance.SetEnemy (enemyCountMax.ToString () + "/" + enemyCountTotal.ToString ());
										}
								}
						}
						// For example, 14 enemies arrive in waves of 6, 6 and 2; once none are
						// left to spawn, the wave is empty.
						if (enemyList.Count <= 3) {
								int length = Mathf.Min (enemyCount, 6);
								for (int i = 0; i < length; i++) {
										int index = Random.Range (0, floor.Length);                        
										Enemy enemy = Room.CreateEnemy (floor [index], new Vector3 (Random.Range (room.left * 5f, (room.right - 1) * 5f), 0.1f, Random.Range (-(room.bottom - 1) * 5f, -room.top * 5f)));
										enemyList.Add (enemy.GetData ());
								}
								enemyCount -= length;
						}
						// Gates drop whenever the list is empty; the component and the counter
						// turn off only when no spawns remain.
						if (enemyList.Count == 0) {
								while (blockGates.Count > 0) {
										blockGates [0].GetComponent<BlockGate> ().Deavtive ();
										blockGates.RemoveAt (0);
								}
								if (enemyCount <= 0) {
										enabled = false;
										CharacterUI.instance.DisableEnemyView();
								}
						}
				}
		}

		/// <summary>
		/// Block At Point
		/// </summary>
		public static Block GetBlockAtPoint (Point pos)
	{
				// Returns null for an empty or destroyed cell; pos must lie inside the grid.
				return DungeonGenerator.instance.matrixBlock [pos.x] [pos.y];
		}

		public static Block GetDoorAtPoint (Point pos)
	{
				// Returns the block only when it is tagged door, and null otherwise.
				Block c = DungeonGenerator.instance.matrixBlock [pos.x] [pos.y];
				if (c != null && c.tag == "door") {
						return c;
				}
				return null;
		}
}
