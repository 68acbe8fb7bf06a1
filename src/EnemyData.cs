using UnityEngine;

/// <summary>
/// What is kept of an enemy while it is off screen or saved; name is its pool prefab's name.
/// </summary>
public class EnemyData
{
    /// <summary>
    /// Half the ground the screen shows around the hero, across (x) and up (z).
    /// </summary>
    public const float SCREEN_HALF_WIDTH = 16f;
    public const float SCREEN_HALF_HEIGHT = 10f;

    public float health;
    public float healthMax;
    public string name;
    public Vector3 position;
    public Vector3 rotation;

    public EnemyData(float health, float healthMax, string name, Vector3 position, Vector3 rotation)
    {
        this.health = health;
        this.healthMax = healthMax;
        this.name = name;
        this.position = position;
        this.rotation = rotation;
    }

    public bool IsRendered()
    {
        return IsOnScreen(position);
    }

    /// <summary>
    /// With no hero yet there is no screen to leave, so everything counts as on screen.
    /// </summary>
    public static bool IsOnScreen(Vector3 pos)
    {
        Character player = GameManager.instance.player;
        if (player == null)
            return true;
        Vector3 center = player.GetTransform().position;
        return Mathf.Abs(pos.x - center.x) <= SCREEN_HALF_WIDTH && Mathf.Abs(pos.z - center.z) <= SCREEN_HALF_HEIGHT;
    }
}
