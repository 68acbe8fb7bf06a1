/*
 * Builds a 25 by 25 grid dungeon: leaves of a binary split are subdivided until none splits,
 * root.createRooms runs, and a Block is instantiated for each matrix cell above zero. Two
 * single-door rooms are then taken out of listRoom and their cells cleared, one for the gate
 * prefab and one for the boss room prefab, each placed off its door block. When the PlayResume
 * scene is loaded, MapGenerate builds the map instead.
 */
using UnityEngine;
using System.Collections.Generic;
public class DungeonGenerator : MonoBehaviour {
	static public DungeonGenerator instance;
	public const int MAX_SIZE = 25;

	public int[][] matrix;

	public Block[][] matrixBlock;

	public GameObject block;
	public List<Rectangle> listRoom;

	public GameObject gatePrefab;
	public GameObject bossRoomPrefab;

	public GameObject gate;
	public GameObject bossRoom;

	void Awake() {
		instance = this;
		listRoom = new List<Rectangle> ();
		matrix = new int[MAX_SIZE][];
		matrixBlock = new Block[MAX_SIZE][];
		for(int i=0;i<matrix.Length;i++){
			matrix[i] = new int[MAX_SIZE];
			matrixBlock[i] = new Block[MAX_SIZE];
		}
		// The gate is created before the boss room, and each call removes its room from listRoom,
		// so the two prefabs never take the same room.
		if (Application.loadedLevelName != "PlayResume") {
			Leaf.Init ();
			GenerateMap ();
			gate = CreateRoom (gatePrefab);
			bossRoom = CreateRoom1 (bossRoomPrefab);
		} else {
			MapGenerate.instance.Generate();
		}
	}

	public GameObject CreateRoom(GameObject prefab) {
		Rectangle room = null;
		List<Rectangle> temp = new List<Rectangle> ();
		for (int i = 0; i < listRoom.Count; i++) {
			listRoom[i].GetDoor();
			// GetDoor fills listDoor first; only rooms with exactly one door become candidates, so
			// the prefab attaches through that single door.
			if(listRoom[i].listDoor.Count  == 1) {
				temp.Add(listRoom[i]);
			}
		}
		List<Rectangle> listHope = new List<Rectangle>();
		for (int i = 0;i < temp.Count; i++) {
			if(temp[i].CanReplace()) {
				listHope.Add(temp[i]);
				temp.RemoveAt(i);
				i--;
				break;
			}
		}
		// With no room that qualifies, room stays null and no prefab is placed.
		if (listHope.Count > 0)
			room = listHope [Random.Range (0, listHope.Count)];
		listRoom.Remove(room);
		if (room != null) {
			for (int i=room.left;i<room.right;i++) {
				for (int j=room.top;j<room.bottom;j++) {
					// Indexing is matrix[x][y], with x from left to right and y from top to
					// bottom, exclusive of right and bottom.
					matrix[i][j] = 0;
				}
			}
			Point p = room.listDoor[0];
			Block door = Block.GetDoorAtPoint (p);
			GameObject newRoom = Instantiate (prefab) as GameObject;
			// The rotation is set before forward is read, so the 10-unit push follows
			// room.direction around Y.
			newRoom.transform.eulerAngles = Vector3.up * room.direction;
			newRoom.transform.position = Block.GetPosition(door.x, door.y) + newRoom.transform.forward * 10f;
			// gateIndex 1 to 4 shifts the room 5 units back, forward, right or left, and direction
			// picks gate slot 1 or 2; e.g. gateIndex 3 with direction 180 moves right and calls
			// RepositionGate(2). Any other gateIndex leaves both unchanged.
			if(room.gateIndex == 1) {
				newRoom.transform.position += Vector3.back * 5f;
				if(room.direction == 90) {
					newRoom.GetComponent<Room>().RepositionGate(1);
				} else {
					newRoom.GetComponent<Room>().RepositionGate(2);
				}
			} else if(room.gateIndex == 2) {
				newRoom.transform.position += Vector3.forward * 5f;
				if(room.direction == 90) {
					newRoom.GetComponent<Room>().RepositionGate(2);
				} else {
					newRoom.GetComponent<Room>().RepositionGate(1);
				}
			} else if(room.gateIndex == 3) {
				newRoom.transform.position += Vector3.right * 5f;
				if(room.direction == 180) {
					newRoom.GetComponent<Room>().RepositionGate(2);
				} else {
					newRoom.GetComponent<Room>().RepositionGate(1);
				}
			} else if(room.gateIndex == 4) {
				newRoom.transform.position += Vector3.left * 5f;
				if(room.direction == 180) {
					newRoom.GetComponent<Room>().RepositionGate(1);
				} else {
					newRoom.GetComponent<Room>().RepositionGate(2);
				}
			}
			return newRoom;
		}
		return null;
	}

	/// <summary>
	/// Repeats CreateRoom step for step on whatever rooms remain in listRoom.
	/// </summary>
	public GameObject CreateRoom1(GameObject prefab) {
		Rectangle room = null;
		List<Rectangle> temp = new List<Rectangle> ();
		for (int i = 0; i < listRoom.Count; i++) {
			listRoom[i].GetDoor();
			if(listRoom[i].listDoor.Count  == 1) {
				temp.Add(listRoom[i]);
			}
		}
		List<Rectangle> listHope = new List<Rectangle>();
		for (int i = 0;i < temp.Count; i++) {
			if(temp[i].CanReplace()) {
				listHope.Add(temp[i]);
				temp.RemoveAt(i);
				i--;
				break;
			}
		}
		if (listHope.Count > 0)
			room = listHope [Random.Range (0, listHope.Count)];
		listRoom.Remove(room);
		if (room != null) {
			for (int i=room.left;i<room.right;i++) {
				for (int j=room.top;j<room.bottom;j++) {
					matrix[i][j] = 0;
				}
			}
			Point p = room.listDoor[0];
			Block door = Block.GetDoorAtPoint (p);
			GameObject newRoom = Instantiate (prefab) as GameObject;
			newRoom.transform.eulerAngles = Vector3.up * room.direction;
			newRoom.transform.position = Block.GetPosition(door.x, door.y) + newRoom.transform.forward * 10f;
			if(room.gateIndex == 1) {
				newRoom.transform.position += Vector3.back * 5f;
				if(room.direction == 90) {
					newRoom.GetComponent<Room>().RepositionGate(1);
				} else {
					newRoom.GetComponent<Room>().RepositionGate(2);
				}
			} else if(room.gateIndex == 2) {
				newRoom.transform.position += Vector3.forward * 5f;
				if(room.direction == 90) {
					newRoom.GetComponent<Room>().RepositionGate(2);
				} else {
					newRoom.GetComponent<Room>().RepositionGate(1);
				}
			} else if(room.gateIndex == 3) {
				newRoom.transform.position += Vector3.right * 5f;
				if(room.direction == 180) {
					newRoom.GetComponent<Room>().RepositionGate(2);
				} else {
					newRoom.GetComponent<Room>().RepositionGate(1);
				}
			} else if(room.gateIndex == 4) {
				newRoom.transform.position += Vector3.left * 5f;
				if(room.direction == 180) {
					newRoom.GetComponent<Room>().RepositionGate(1);
				} else {
					newRoom.GetComponent<Room>().RepositionGate(2);
				}
			}
			return newRoom;
		}
		return null;
	}

	public void GenerateMap() 
	{
		List<Leaf> leafList = new List<Leaf> ();
		Leaf root = new Leaf (0, 0, MAX_SIZE, MAX_SIZE);
		leafList.Add (root);
		
		// A pass that splits nothing ends the loop; children appended during a pass are visited in
		// that same pass since Count is reread.
		bool didSplit = true;
		while (didSplit) {
			didSplit = false;
			for (int i = 0; i < leafList.Count; i++) {
				Leaf leaf = leafList[i];
				if(leaf.leftChild == null && leaf.rightChild == null) {
					// A leaf wider or taller than 10 cells always tries to split; a smaller one
					// tries with a 75% chance, since the roll must exceed 0.25.
					if(leaf.width > 10 || leaf.height > 10 || Random.Range(0f, 1f) > .25f) {
						if(leaf.split()) {
							leafList.Add(leaf.leftChild);
							leafList.Add(leaf.rightChild);
							didSplit = true;
						}
					}
				}
			}
		}

		root.createRooms ();
		for(int i=0;i<matrix.Length;i++) {
			for(int j=0;j<matrix[i].Length;j++) {
				// Values 1, 2 or any other positive id each get one Block at grid position (i, j).
				if(matrix[i][j] > 0) {
					GameObject newBlock = Instantiate(block) as GameObject;
					newBlock.transform.parent = transform;
					newBlock.GetComponent<Block>().InitRoom(i, j);
				}
			}
		}
	}

	public void AddNode(Rectangle aRect, int id) {
		for (var x = aRect.left; x < aRect.right; x++) {
			for (var y = aRect.top; y < aRect.bottom; y++) {
				// id 1 overrides and is never overwritten here; a cell already holding a value
				// above 1 becomes 2, even for the same id; any other cell takes id. E.g. id 3 on 0
				// gives 3, then id 4 gives 2, then id 1 gives 1.
				if(id == 1 || matrix[x][y] == 1) {
					matrix[x][y] = 1;
				} else if (matrix[x][y] > 1) {
					matrix[x][y] = 2;
				} else {
					matrix[x][y] = id;
				}
			}
		}
	}
}
