/*
 * A pooled arm that plays a random grab animation and starts its particles when spawned, then
 * returns itself to the "Effect" pool after 5 s.
 */
using UnityEngine;
using PathologicalGames;

public class ZomebieArm : MonoBehaviour
{
    public Animation anim;
    public ParticleSystem effect;
	void OnEnable ()
    {
        // The integer Random.Range excludes its upper bound, so this plays "grab1" or "grab2".
        anim.Play("grab" + Random.Range(1,3));
        GameManager.ActiveParticle(effect);
        Invoke("Deactive", 5);
	}

    void OnDisable()
    {
        // Cancels the pending Deactive so it can't fire after the arm has already been despawned.
        CancelInvoke();
    }

    void Deactive()
    {
        PoolManager.Pools["Effect"].Despawn(transform);
    }
}
