/*
 * Rebuilds a saved dungeon run from an XML file. MapGenerate.Generate reads a SaveData, spawns a
 * block for each saved block, recreates the room rectangles so they can place their doors, and
 * puts back the boss room and gate. It then recreates the player, restores its stats, and refills
 * GameManager's enemy list and floor. SaveData does the XML file I/O, and SaveVector3 carries
 * positions as plain floats. Generate dereferences DungeonGenerator.instance and
 * GameManager.instance, so both must exist before it runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.IO;

public class MapGenerate : MonoBehaviour
{
    public GameObject block;
    /// <summary>
    /// Set in Awake, so it is only usable after this component has awoken; a later instance
    /// overwrites it.
    /// </summary>
    public static MapGenerate instance;
    WWW _www;
    string path;
    Stream s;
    void Awake()
    {
        instance = this;
    }
    public void Generate()
    {

        // FileMode.Open throws if the file is missing, so the null check below covers only a
        // deserialization that yields null.
        SaveData saveData = SaveData.Load(MapSaver.GetFileDir());

        if (saveData != null)
        {
            for (int i = 0; i < saveData.listBlock.Length; i++)
            {
                // Null entries are skipped, so the array may be sparse.
                if (saveData.listBlock[i] != null)
                {
                    GameObject go = Instantiate(block) as GameObject;

                    go.transform.parent = transform;
                    go.GetComponent<Block>().Init(saveData.listBlock[i]);

                }
            }

            for (int j = 0; j < saveData.roomes.Length; j++)
            {
                Rectangle sectRect;

                sectRect = new Rectangle(
                        saveData.roomes[j].x,
                        saveData.roomes[j].y,
                        saveData.roomes[j].w,
                        saveData.roomes[j].h);
                // The rectangle is not stored; it is built only so GetDoor runs for each saved
                // room.
                sectRect.GetDoor();
            }

            if (saveData.roomBoss != null)
            {
                GameObject obj = GameObject.Instantiate(DungeonGenerator.instance.bossRoomPrefab) as GameObject;
                obj.transform.position = saveData.roomBoss.position.ToVector3();
                obj.transform.eulerAngles = saveData.roomBoss.rotation.ToVector3();
                DungeonGenerator.instance.bossRoom = obj;
                obj.GetComponent<Room>().isViewed = saveData.isViewBoss;
                obj.GetComponent<Room>().indexGate = saveData.roomBoss.index;
            }

            if (saveData.gate != null)
            {
                GameObject gate = Instantiate(DungeonGenerator.instance.gatePrefab) as GameObject;
                gate.transform.position = saveData.gate.position.ToVector3();
                gate.transform.eulerAngles = saveData.gate.rotation.ToVector3();
                DungeonGenerator.instance.gate = gate;
                gate.GetComponent<Room>().indexGate = saveData.gate.index;
            }


            // The saved integer is cast straight to PLAYER_TYPE, so it must match an enum value.
            GameManager.playerData = new PlayerData((PlayerData.PLAYER_TYPE)saveData.character.type);
            PLayerController pL = GameManager.CreatePlayer(GameManager.playerData.GetType()).GetComponent<PLayerController>();
            // Starting at 1 means a saved level of 3 calls LevelUpData twice, taking a new level-1
            // PlayerData to level 3. Health, mana and exp are set afterwards, so the saved values
            // are the last ones written.
            for (int l = 1; l < saveData.character.level; l++)
            {
                GameManager.playerData.LevelUpData();
            }
            GameManager.playerData.SetHealth(saveData.character.health);
            GameManager.playerData.SetMana(saveData.character.mana);
            GameManager.playerData.SetExp(saveData.character.exp);
            pL.transform.position = saveData.character.position.ToVector3();
            // The list is replaced, not appended to, so enemies from an earlier state are dropped.
            GameManager.instance.dataList = new List<EnemyData>();
            for (int m = 0; m < saveData.enemies.Length; m++)
            {
                GameManager.instance.dataList.Add(saveData.enemies[m].ToEnemyData());

            }
            GameManager.floor = saveData.floor;
        }

    }


    /// <summary>
    /// Must run as a coroutine with path already set. Once the download finishes, its bytes are
    /// wrapped in a MemoryStream kept in s.
    /// </summary>
    System.Collections.IEnumerator LoadWWW()
    {
        _www = new WWW(path);
        yield return _www;
        s = new MemoryStream(_www.bytes);
    }
}
[XmlRoot("SaveData")]
public class SaveData
{
    /// <summary>
    /// These attributes name the wrapper element and each item element in the XML.
    /// </summary>
    [XmlArray("ListBlocks"), XmlArrayItem("MapBlock")]
    public MapBlock[] listBlock { get; set; }

    public CharacterData character;
    [XmlArray("RoomDatas"), XmlArrayItem("RoomData")]
    public RoomData[] roomes { get; set; }
    [XmlArray("EnemyDataSaves"), XmlArrayItem("EnemyDataSave")]
    public EnemyDataSave[] enemies { get; set; }
    public TransformData gate;
    public TransformData roomBoss;
    public int floor;
    public bool isViewBoss;
    public void Save(string path)
    {
        var serializer = new XmlSerializer(typeof(SaveData));
        // FileMode.Create overwrites any existing file at path.
        using (var stream = new FileStream(path, System.IO.FileMode.Create))
        {
            serializer.Serialize(stream, this);

        }
    }

    public static SaveData Load(string path)
    {
        var serializer = new XmlSerializer(typeof(SaveData));
        // With a null XmlResolver, the reader does not fetch external resources referenced by the
        // XML.
        using (var stream = new FileStream(path, System.IO.FileMode.Open))
        using (var reader = XmlReader.Create(stream, new XmlReaderSettings { XmlResolver = null }))
        {
            return serializer.Deserialize(reader) as SaveData;
        }
    }
}
public class SaveVector3
{
    public float x;
    public float y;
    public float z;
    public SaveVector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;

    }
    public SaveVector3(Vector3 pVec)
    {
        this.x = pVec.x;
        this.y = pVec.y;
        this.z = pVec.z;
    }
    /// <summary>
    /// XmlSerializer needs this parameterless constructor to deserialize positions.
    /// </summary>
    public SaveVector3() { }
    public Vector3 ToVector3()
    {
        return new Vector3(x, y, z);
    }
}
