/*
 * Pooled projectile that damages enemies, bosses and items it touches without stopping, so it
 * keeps flying until its 2-second despawn timer fires.
 */
using UnityEngine;
using PathologicalGames;
public class KnightBullet : Bullet {

    void OnEnable()
    {
        // Cancelling first stops an old timer from a previous spawn despawning it early.
        base.CancelInvoke("Deactive");
        base.Invoke("Deactive", 2f);
    }
    void OnDisable()
    {
        base.CancelInvoke("Deactive");
    }
    private void Deactive()
    {
        PoolManager.Pools["GamePool"].Despawn(transform);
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
    }
}
