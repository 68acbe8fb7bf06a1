/*
 * Spawns particle effects from the "Effect" pool around this object at a fixed interval, with a
 * random per-axis offset.
 */
using UnityEngine;
using PathologicalGames;

public class SpawnerC : MonoBehaviour {

    public string ObjectSpawn;
    public float LifeTimeObject = 1f;
    public int LimitObject = 3;
    public float SpawnRate;
    public Vector3 PositionRandomSize;
    public Vector3 PositionOffset;

    private float lastSpawnTime;
    /// <summary>
    /// Counts spawns over the spawner's whole life. Nothing here decreases it, so spawning stops
    /// after LimitObject effects.
    /// </summary>
    private int objcount;
    

    void Start()
    {
        lastSpawnTime = Time.time;
    }

	// Update is called once per frame
	void Update () {
		
        if(Time.time > lastSpawnTime + SpawnRate)
        {
            if (objcount < LimitObject)
            {
                // Each axis is offset by a random value in plus or minus PositionRandomSize. A
                // zero size puts that axis exactly at the spawner plus PositionOffset.
                Vector3 randomizePos = new Vector3(Random.Range(-PositionRandomSize.x, PositionRandomSize.x), Random.Range(-PositionRandomSize.y, PositionRandomSize.y), Random.Range(-PositionRandomSize.z, PositionRandomSize.z));
                Transform obj = PoolManager.Pools["Effect"].Spawn(ObjectSpawn, transform.position + randomizePos + PositionOffset, transform.rotation);
                GameManager.ActiveParticle(obj.gameObject.particleSystem);
                objcount++;
            }

            // The timer restarts even when the limit blocks spawning.
            lastSpawnTime = Time.time;
        }
	}
}
