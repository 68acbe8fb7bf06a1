/*
 * Pooled arrow like the skill arrow but with plain hits, a delayed trail and a guard so it returns
 * to the pool once per spawn.
 */
using UnityEngine;
using PathologicalGames;
public class ArcherNormalArrow : Bullet {
    public TrailRenderer trail;

    void OnEnable()
    {
        // On reuse the trail keeps the length 0 that Deactive left until 0.05 seconds after
        // spawning.
        base.Invoke("ActiveTrail", 0.05f);
        base.CancelInvoke("Deactive");
        base.Invoke("Deactive", 2f);
        isActive = true;
    }
    private void ActiveTrail()
    {
        trail.time = 0.2f;
    }
    void OnDisable()
    {
        base.CancelInvoke("Deactive");
    }
    private void Deactive() {
        trail.time = 0f;
        // isActive is set on spawn and cleared here, so a wall hit followed by the timer despawns
        // only once.
        if (isActive)
        {
            PoolManager.Pools["GamePool"].Despawn(transform);
            isActive = false;
        }
        base.CancelInvoke("Deactive");
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Enemy")
        {
            other.GetComponent<Enemy>().GetHit(this.GetDamage());
        }
        else if (other.tag == "Boss")
        {
            other.GetComponent<Enemy>().GetHit(this.GetDamage());
        }
        else if (other.tag == "Item")
        {
            other.GetComponent<Character>().GetHit(GetDamage());
        }
        else if (other.tag == "wall")
        {
            Deactive();
        }
    }

}
