/*
 * A dungeon map tile. On Awake it instantiates a random prefab variant as its model and hides that
 * model's minimap sprites. On Start it passes a gate index to the model's GateDoorGenerate for
 * gate and boss rooms. When the player touches the block trigger, SetVisibleMap reveals the
 * sprites, turns that trigger off and, unless isViewed is set, spawns enemies from the current
 * floor's list. A boss room instead pauses the game, plays a camera intro and spawns the King.
 * CreateEnemy is the pooled spawner shared by these spawn loops and Sumond.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Room : MonoBehaviour 
{
	public enum ROOM_TYPE
	{
		COURNER4,
		COURNER3,
		COURNER2,
		ROAD,
		ROOM1,
		ROOM2,
		ROOMEND,
		ROOMBOSS,
		GATE1,
		GATE2,
		NONE
	}

	/// <summary>
	/// Decides the spawn count, the start position and whether Start sets up a gate.
	/// </summary>
	public ROOM_TYPE type = ROOM_TYPE.COURNER4;

	/// <summary>
	/// Awake picks one of these at random as the room's model; if the array is empty, model stays
	/// null.
	/// </summary>
	public GameObject[] prefabs;

	public Transform gate;

	/// <summary>
	/// In the code here, only ActiveRoomBoss sets this. SetVisibleMap spawns nothing while it is
	/// true.
	/// </summary>
	public bool isViewed = false;

	/// <summary>
	/// The SpriteRenderer on the model's "block" child. When it is null, the reveal methods change
	/// nothing.
	/// </summary>
	private SpriteRenderer sprRender = null;

	private GameObject model = null;

	private Color clr;
	/// <summary>
	/// 10 means no gate index has been assigned. RepositionGate must set it before Start reads it.
	/// </summary>
	public int indexGate = 10; 

	/// <summary>
	/// Enemy types available on each floor. EnemyActive and Sumond pick uniformly from one list per
	/// spawn.
	/// </summary>
	private Enemy.ENEMY_TYPE[] floor1 = 
	{ 
		Enemy.ENEMY_TYPE.WARRIOR01
	};
	
	private Enemy.ENEMY_TYPE[] floor2 = 
	{ 
		Enemy.ENEMY_TYPE.WARRIOR01,
		Enemy.ENEMY_TYPE.WARRIOR02
	};

	private Enemy.ENEMY_TYPE[] floor3 = 
	{ 
		Enemy.ENEMY_TYPE.WARRIOR01,
		Enemy.ENEMY_TYPE.WARRIOR02,
		Enemy.ENEMY_TYPE.ARCHER01
	};

	private Enemy.ENEMY_TYPE[] floor4 = 
	{ 
		Enemy.ENEMY_TYPE.WARRIOR01,
		Enemy.ENEMY_TYPE.WARRIOR02,
		Enemy.ENEMY_TYPE.ARCHER02
	};

	private Enemy.ENEMY_TYPE[] floor5 = 
	{ 
		Enemy.ENEMY_TYPE.WARRIOR02,
		Enemy.ENEMY_TYPE.WARRIOR03,
		Enemy.ENEMY_TYPE.ARCHER02,
		Enemy.ENEMY_TYPE.MAGE
	};

	private Enemy.ENEMY_TYPE[] floor6 = 
	{ 
		Enemy.ENEMY_TYPE.WARRIOR02,
		Enemy.ENEMY_TYPE.WARRIOR03,
		Enemy.ENEMY_TYPE.ARCHER03,
		Enemy.ENEMY_TYPE.MAGE
	};

	private Enemy.ENEMY_TYPE[] floor7 = 
	{ 
		Enemy.ENEMY_TYPE.WARRIOR03,
		Enemy.ENEMY_TYPE.WARRIOR04,
		Enemy.ENEMY_TYPE.ARCHER03,
		Enemy.ENEMY_TYPE.MAGE
	};

	private Enemy.ENEMY_TYPE[] floor8 = 
	{ 
		Enemy.ENEMY_TYPE.WARRIOR03,
		Enemy.ENEMY_TYPE.WARRIOR04,
		Enemy.ENEMY_TYPE.ARCHER04,
		Enemy.ENEMY_TYPE.MAGE
	};

	private Enemy.ENEMY_TYPE[] floor9 = 
	{ 
		Enemy.ENEMY_TYPE.WARRIOR04,
		Enemy.ENEMY_TYPE.ARCHER04,
		Enemy.ENEMY_TYPE.MAGE
	};
		
	void Start()
	{
		// Start runs after Awake, so the model already exists. The gate is set up only for GATE1
		// and ROOMBOSS rooms that received an index.
		if(indexGate != 10)
		{
			if(type == ROOM_TYPE.GATE1)
			{
				model.GetComponent<GateDoorGenerate>().Init(indexGate);
			}else if(type == ROOM_TYPE.ROOMBOSS)
			{
				model.GetComponent<GateDoorGenerate>().Init(indexGate,gate);
			}
		}
	}

	void Awake()
	{
		if(prefabs.Length > 0)
		{
			// The integer Random.Range excludes its upper bound, so any index from 0 to Length − 1
			// can be picked.
			model = Instantiate(prefabs[Random.Range(0,prefabs.Length)]) as GameObject;
			model.transform.parent = transform;
			if(type == ROOM_TYPE.GATE1)
			{
				model.transform.localPosition = new Vector3(0,0,0);
			}
			else
			{
				model.transform.localPosition = Vector3.zero;
			}
			model.transform.localRotation = Quaternion.identity;

			// The "block" sprite and its sprite children start fully transparent, which keeps the
			// room hidden on the minimap until it is revealed.
			Transform block = model.transform.FindChild("block");
			if(block != null)
			{
				sprRender = block.GetComponent<SpriteRenderer>();
				clr = sprRender.color;
				clr.a = 0;
				sprRender.color = clr;

				for(int i = 0; i < sprRender.transform.childCount; i++)
				{
					SpriteRenderer spr = sprRender.transform.GetChild(i).GetComponent<SpriteRenderer>();
					if(spr != null)
					{
						clr = spr.color;
						clr.a = 0;
						spr.color = clr;
					}
				}
			}
		}
		gameObject.isStatic = true;
	}

	public void SetVisibleMap()
	{
		if(sprRender != null)
		{
			// The block sprite is shown at half alpha and its sprite children at full alpha.
			// Children without a sprite are activated instead.
			clr = sprRender.color;
			clr.a = 0.5f;
			sprRender.color = clr;

			// Disabling the block's collider stops the player's trigger from firing again for this
			// room, which also keeps the spawn from repeating.
			sprRender.collider.enabled = false;

			for(int i = 0; i < sprRender.transform.childCount; i++)
			{
				SpriteRenderer spr = sprRender.transform.GetChild(i).GetComponent<SpriteRenderer>();
				if(spr != null)
				{
					clr = spr.color;
					clr.a = 1;
					spr.color = clr;
				}else
				{
					sprRender.transform.GetChild(i).gameObject.SetActive(true);
				}
			}
		}

		if(isViewed == true)
		{
			return;
		}
		EnemyActive();
	}
	
	/// <summary>
	/// Performs the same reveal as SetVisibleMap but leaves the collider on and spawns nothing, so
	/// walking in later still spawns enemies.
	/// </summary>
	public void SeeMap()
	{
		if(sprRender != null)
		{
			clr = sprRender.color;
			clr.a = 0.5f;
			sprRender.color = clr;

			for(int i = 0; i < sprRender.transform.childCount; i++)
			{
				SpriteRenderer spr = sprRender.transform.GetChild(i).GetComponent<SpriteRenderer>();
				if(spr != null)
				{
					clr = spr.color;
					clr.a = 1;
					spr.color = clr;
				}else
				{
					sprRender.transform.GetChild(i).gameObject.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Only for GATE1 rooms; it activates the children without a sprite and leaves the sprites
	/// hidden.
	/// </summary>
	public void SeeGate()
	{
		if(type == ROOM_TYPE.GATE1)
		{
			if(sprRender != null)
			{
				for(int i = 0; i < sprRender.transform.childCount; i++)
				{
					SpriteRenderer spr = sprRender.transform.GetChild(i).GetComponent<SpriteRenderer>();

					if(spr == null)
					{
						sprRender.transform.GetChild(i).gameObject.SetActive(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// ROOM2 starts the player 4 units forward. Every other type starts just above and ahead of the
	/// room's origin.
	/// </summary>
	public Vector3 GetStartPosition()
	{
		switch(type)
		{
		case ROOM_TYPE.ROOM2:
			return transform.position + Vector3.forward*4f;
		}
		return transform.position + Vector3.up*0.1f + Vector3.forward*0.1f ;
	}

	/// <summary>
	/// Maps each type to a pool prefab name and passes the same name to CreateData; MAGE uses
	/// "Wizard". Types not listed fall back to "Grunt".
	/// </summary>
	public static Enemy CreateEnemy(Enemy.ENEMY_TYPE type, Vector3 pos)
	{
		Transform enemy;
		string nameEnemy;
		switch(type)
		{
		case Enemy.ENEMY_TYPE.GRUNT:
			enemy = PathologicalGames.PoolManager.Pools["GamePool"].Spawn("Grunt", pos, Quaternion.identity);
			nameEnemy = "Grunt";
			break;

		case Enemy.ENEMY_TYPE.WARRIOR:
			enemy = PathologicalGames.PoolManager.Pools["GamePool"].Spawn("Warrior", pos, Quaternion.identity);
			nameEnemy = "Warrior";
			break;

		case Enemy.ENEMY_TYPE.WARRIOR01:
			enemy = PathologicalGames.PoolManager.Pools["GamePool"].Spawn("Warrior01", pos, Quaternion.identity);
			nameEnemy = "Warrior01";
			break;

		case Enemy.ENEMY_TYPE.WARRIOR02:
			enemy = PathologicalGames.PoolManager.Pools["GamePool"].Spawn("Warrior02", pos, Quaternion.identity);
			nameEnemy = "Warrior02";
			break;

		case Enemy.ENEMY_TYPE.WARRIOR03:
			enemy = PathologicalGames.PoolManager.Pools["GamePool"].Spawn("Warrior03", pos, Quaternion.identity);
			nameEnemy = "Warrior03";
			break;

		case Enemy.ENEMY_TYPE.WARRIOR04:
			enemy = PathologicalGames.PoolManager.Pools["GamePool"].Spawn("Warrior04", pos, Quaternion.identity);
			nameEnemy = "Warrior04";
			break;

		case Enemy.ENEMY_TYPE.ARCHER:
			enemy = PathologicalGames.PoolManager.Pools["GamePool"].Spawn("Archer", pos, Quaternion.identity);
			nameEnemy = "Archer";
			break;

		case Enemy.ENEMY_TYPE.ARCHER01:
			enemy = PathologicalGames.PoolManager.Pools["GamePool"].Spawn("Archer01", pos, Quaternion.identity);
			nameEnemy = "Archer01";
			break;

		case Enemy.ENEMY_TYPE.ARCHER02:
			enemy = PathologicalGames.PoolManager.Pools["GamePool"].Spawn("Archer02", pos, Quaternion.identity);
			nameEnemy = "Archer02";
			break;

		case Enemy.ENEMY_TYPE.ARCHER03:
			enemy = PathologicalGames.PoolManager.Pools["GamePool"].Spawn("Archer03", pos, Quaternion.identity);
			nameEnemy = "Archer03";
			break;

		case Enemy.ENEMY_TYPE.ARCHER04:
			enemy = PathologicalGames.PoolManager.Pools["GamePool"].Spawn("Archer04", pos, Quaternion.identity);
			nameEnemy = "Archer04";
			break;


		case Enemy.ENEMY_TYPE.KING:
			enemy = PathologicalGames.PoolManager.Pools["GamePool"].Spawn("King", pos, Quaternion.identity);
			nameEnemy = "King";
			break;

		case Enemy.ENEMY_TYPE.MAGE:
			enemy = PathologicalGames.PoolManager.Pools["GamePool"].Spawn("Wizard", pos, Quaternion.identity);
			nameEnemy = "Wizard";
			break;
			
		default:
			enemy = PathologicalGames.PoolManager.Pools["GamePool"].Spawn("Grunt", pos, Quaternion.identity);
			nameEnemy = "Grunt";
			break;
		}

		Enemy pEnemy = enemy.GetComponent<Enemy>();
		// Properties are initialized before the data is created from the prefab name.
		pEnemy.InitProperties();
		pEnemy.CreateData(nameEnemy);

		// A birth effect is spawned from the same pool at the enemy's position.
		Transform eff = PathologicalGames.PoolManager.Pools["GamePool"].Spawn("EnemyBornEffect", pos, Quaternion.identity);
		GameManager.ActiveParticle(eff.particleSystem);
		return pEnemy;
	}

	private void EnemyActive()
	{
		int index;
		Enemy.ENEMY_TYPE[] floors;

		// Floor 9 and above, as well as 0 or below, use the floor9 list.
		switch(GameManager.floor)
		{
		case 1:
			floors = floor1;
			break;

		case 2:
			floors = floor2;
			break;

		case 3:
			floors = floor3;
			break;

		case 4:
			floors = floor4;
			break;

		case 5:
			floors = floor5;
			break;

		case 6:
			floors = floor6;
			break;

		case 7:
			floors = floor7;
			break;

		case 8:
			floors = floor8;
			break;

		case 9:
			floors = floor9;
			break;

		default:
			floors = floor9;
			break;
		}

		switch(type)
		{
		case ROOM_TYPE.ROOM1:
			// ROOM1 and ROOM2 spawn 3 + floor enemies, so floor 2 gives 5. The integer
			// Random.Range gives x and z offsets from −4 to 3.
			for(int i = 0; i < 3+GameManager.floor; i++)
			{
				
				index = Random.Range(0, floors.Length);
				CreateEnemy(floors[index],
				            transform.position+ new Vector3(Random.Range(-4,4), 0.1f, Random.Range(-4,4)));
			}
			break;
		case ROOM_TYPE.ROOM2:
			for(int i = 0; i < 3+GameManager.floor; i++)
			{
				index = Random.Range(0, floors.Length);
				CreateEnemy(floors[index],
				            transform.position+ new Vector3(Random.Range(-4,4), 0.1f, Random.Range(-4,4)));
			}
			break;
		case ROOM_TYPE.COURNER3:
		case ROOM_TYPE.COURNER4:
			// Corner rooms spawn 1 + floor enemies within ±2.5 units. COURNER2, ROAD, ROOMEND and
			// the gate types spawn none.
			for(int i = 0; i < 1+GameManager.floor; i++)
			{
				index = Random.Range(0, floors.Length);
				CreateEnemy(floors[index],
				            transform.position+ new Vector3(Random.Range(-2.5f,2.5f), 0.1f, Random.Range(-2.5f,2.5f)));
			}
			break;
		case ROOM_TYPE.ROOMBOSS:

			StartCoroutine(ActiveRoomBoss());
			break;
		}
	}

	/// <summary>
	/// Runs the boss intro. The camera is aimed from the effect toward the gate and the game is
	/// paused. The effect appears after 2 s, and the King spawns 1.5 s later. This needs the
	/// "Effect" and "Camera" children and an assigned gate.
	/// </summary>
	private IEnumerator ActiveRoomBoss()
	{
		Transform eff = transform.FindChild("Effect");
		transform.FindChild("Camera").GetComponent<CameraBoss>().Init(eff.transform.position, gate.position);

		GameManager.instance.PauseGame(true);

		yield return new WaitForSeconds(2f);
		eff.gameObject.SetActive(true);

		yield return new WaitForSeconds(1.5f);

		CreateBoss();

		isViewed = true;
	}

	private void CreateBoss()
	{
		Transform enemy = PathologicalGames.PoolManager.Pools["GamePool"].Spawn("King", transform.position + Vector3.up * 0.1f, transform.rotation);

		Enemy pKing = enemy.GetComponent<Enemy>();
		pKing.InitProperties();
		// The King is turned 180° from the room's rotation and parented to the room.
		enemy.eulerAngles += Vector3.up*180;
		enemy.parent = transform;
		enemy.GetComponent<SkeKing>().SetCameraBoss(transform.FindChild("Camera").GetComponent<CameraBoss>());
	}


	/// <summary>
	/// Spawns 3 + floor enemies around the room. Floors 6 and above, and 0 or below, use the floor6
	/// list.
	/// </summary>
	public void Sumond()
	{
		int index;
		Enemy.ENEMY_TYPE[] floors;

		switch(GameManager.floor)
		{
		case 1:
			floors = floor1;
			break;
		
		case 2:
			floors = floor2;
			break;

		case 3:
			floors = floor3;
			break;

		case 4:
			floors = floor4;
			break;

		case 5:
			floors = floor5;
			break;

		default:
			floors = floor6;
			break;

		}

		for(int i = 0; i < 3+GameManager.floor; i++)
		{
			index = Random.Range(0, floors.Length);
			CreateEnemy(floors[index],
			            transform.position+ new Vector3(Random.Range(-4,4), 0.1f, Random.Range(-4,4)));
		}
	}

	void ReleaseBossEff()
	{
		// Lifts the pause that ActiveRoomBoss applied.
		GameManager.instance.PauseGame(false);
	}

	/// <summary>
	/// Stores the gate index that Start passes to GateDoorGenerate. It only takes effect if called
	/// before Start runs.
	/// </summary>
	public void RepositionGate(int i)
	{
		indexGate = i;
	}
}
