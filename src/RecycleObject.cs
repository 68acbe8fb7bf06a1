/*
 * Each time this pooled object is enabled, it schedules its own despawn into the named pool after
 * `time` seconds.
 */
using UnityEngine;
using PathologicalGames;

public class RecycleObject : MonoBehaviour {

    public float time;
    public string poolName = "GamePool";

    private void OnEnable()
    {
        Invoke("ReUse", time);
    }

    void ReUse()
    {
        PoolManager.Pools[poolName].Despawn(this.transform);

    }

    void OnDisable()
    {
        // Cancels the pending despawn so an object returned to the pool early does not get a stale
        // despawn after it is reused.
        CancelInvoke("ReUse");
    }
}
