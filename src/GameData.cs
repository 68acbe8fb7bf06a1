/*
 * Plain save records. RoomData holds an integer rectangle. EnemyDataSave converts an EnemyData's
 * vectors into SaveVector3 values and rebuilds an EnemyData from them with ToEnemyData.
 */
using System;
using System.Xml.Serialization;

public class RoomData 
{
    public int x, y, w, h;
    /// <summary>
    /// Keeps the type constructible without arguments, which XmlSerializer requires.
    /// </summary>
    public RoomData()
    {
    }
    public RoomData(int x, int y, int w, int h)
    {
        this.x = x;
        this.y = y;
        this.w = w;
        this.h = h;
    }

    public RoomData(Rectangle rect)
    {
        this.x = rect.x;
        this.y = rect.y;
        this.w = rect.width;
        this.h = rect.height;
    }
}

public class EnemyDataSave
{
    public SaveVector3 position;
    public SaveVector3 rotation;
    public float health;
    public float healthMax;
    public String name;
    public EnemyDataSave()
    {
    }
    /// <summary>
    /// Copies position and rotation into SaveVector3 so the record holds only serializable fields.
    /// </summary>
    public EnemyDataSave(EnemyData data)
    {
        position = new SaveVector3(data.position);
        rotation = new SaveVector3(data.rotation);
        name = data.name;
        health = data.health;
        healthMax = data.healthMax;
    }
    public EnemyData ToEnemyData()
    {
        // Passes the fields back in the order the EnemyData constructor takes them: health, max,
        // name, position, rotation.
        return new EnemyData(health, healthMax, name, position.ToVector3(), rotation.ToVector3());
    }
}
