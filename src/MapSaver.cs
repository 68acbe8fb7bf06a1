using System;
using UnityEngine;
public class MapSaver:MonoBehaviour{
    private static SaveData aSave;
	public static void save()
	{
			MapAnalysis ();
            PlayerPrefs.SetInt("continue", 1);
			PlayerPrefs.Save();
	}
	public static string GetFileDir()
	{
        string name = string.Empty;
#if UNITY_EDITOR
        name = "UnityEditor-";
#elif UNITY_ANDROID
            name = "Android-";
#endif
        string savePath = Application.persistentDataPath;
		string saveFile = savePath + "/"+name+"map.txt";
		Debug.Log (saveFile);
		return saveFile;
	}
	public static void MapAnalysis()
	{
        if (GameManager.instance.player == null)
        {
            return;
        }
        aSave = new SaveData();
        aSave.character = new CharacterData(GameManager.instance.player.GetComponent<PLayerController>());
        aSave.listBlock = new MapBlock[500];
        int k=0;
        Block[][] matrix = DungeonGenerator.instance.matrixBlock;
        for (int i = 0; i < matrix.Length; i++)
        {

            for (int j = 0; j < matrix[i].Length; j++)
            {
                if(matrix[i][j] != null)
                {
                    aSave.listBlock[k] = new MapBlock(matrix[i][j]);
                    k++;
                }
            }
        }
        aSave.roomes = new RoomData[DungeonGenerator.instance.listRoom.Count];
        for (int i = 0; i < aSave.roomes.Length; i++)
        {
            aSave.roomes[i] = new RoomData(DungeonGenerator.instance.listRoom[i]);
        }
        if (DungeonGenerator.instance.gate != null)
        {
            aSave.gate = new TransformData(DungeonGenerator.instance.gate.transform);
            aSave.gate.index = DungeonGenerator.instance.gate.GetComponent<Room>().indexGate;
        }
        if (DungeonGenerator.instance.bossRoom != null)
        {
            aSave.roomBoss = new TransformData(DungeonGenerator.instance.bossRoom.transform);
            aSave.roomBoss.index = DungeonGenerator.instance.bossRoom.GetComponent<Room>().indexGate;
            aSave.isViewBoss = DungeonGenerator.instance.bossRoom.GetComponent<Room>().isViewed;
        }
        aSave.enemies = new EnemyDataSave[GameManager.instance.dataList.Count + GameManager.instance.enemiesList.Count];
        for (int i = 0; i < aSave.enemies.Length; i++)
        {
            if (i < GameManager.instance.dataList.Count)
            {
                aSave.enemies[i] = new EnemyDataSave(GameManager.instance.dataList[i]);
            }
            else
            {
                aSave.enemies[i] = new EnemyDataSave(GameManager.instance.enemiesList[i - GameManager.instance.dataList.Count].GetData());
            }
        }
        aSave.floor = GameManager.floor;
        aSave.Save(GetFileDir());
	}
    void OnApplicationPause(bool pauseStatus)
    {
        if (GameManager.instance.state==GameManager.GAME_STATE.PLAY)
        {
            PlayerPrefs.SetInt("GameCoin", GameManager.instance.coin);
            PlayerPrefs.SetInt("KillCount", GameManager.killCount);
            save();
        }
    }
}
[Serializable]
public class Point
{
    public int x = 0;
    public int y = 0;

    public Point() { }

    public Point( int X, int Y)
    {
        x = X;
        y = Y;
    }

}
[Serializable]
public class MapBlock
{
    public int weight;
    public int x;
    public int y;
    public int type;
    public Point[] relateNodes;
    public bool isView, isOpen;
    public string tag;
    public MapBlock(Block aBlock)
    {
        weight = aBlock.blockWeight;
        x = aBlock.x;
        y = aBlock.y;
        type = (int)aBlock.type;
        tag = aBlock.gameObject.tag;
        if (aBlock.relateNodes.Count > 0)
        {
            relateNodes = new Point[aBlock.relateNodes.Count];
            for (int i=0; i <aBlock.relateNodes.Count; i++)
            {
                relateNodes[i] = aBlock.relateNodes[i];
            }
        }
        isOpen = aBlock.isOpen;
        isView=aBlock.isView;
    }
    public MapBlock()
    {
    }
}
[Serializable]
public class CharacterData
{
    public SaveVector3 position;
    public float health, mana, level, exp;
    public int type;
    public CharacterData()
    {

    }
    public CharacterData(PLayerController aChar)
    {
        PlayerData data = aChar.GetPlayerData();
        health = data.GetHealth();
        mana = data.GetMana();
        level = data.GetLevel();
        exp = data.GetEXP();
        type = (int) data.GetType();
        position = new SaveVector3(aChar.transform.position);
    }
}

[Serializable]
public class TransformData
{
    public SaveVector3 position;
    public SaveVector3 rotation;
    public SaveVector3 scale;
    public int index;
    public TransformData()
    {

    }
    public TransformData(Transform aObj)
    {
        position = new SaveVector3(aObj.position);
        rotation = new SaveVector3(aObj.eulerAngles);
        scale = new SaveVector3(aObj.localScale);
    }
}
