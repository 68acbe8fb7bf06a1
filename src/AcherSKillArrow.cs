/*
 * Pooled piercing arrow that restarts a 2-second despawn timer each time it is spawned, damages
 * enemies, bosses and items it passes through, and despawns early on touching a wall.
 */
using UnityEngine;
using PathologicalGames;
public class AcherSKillArrow : Bullet {
    public TrailRenderer trail;

    void OnEnable()
    {
        trail.time = 0.5f;
        // Cancelling first keeps a timer left over from an earlier spawn of this pooled object
        // from despawning it early.
        base.CancelInvoke("Deactive");
        base.Invoke("Deactive", 2f);
    }
    void OnDisable()
    {
        base.CancelInvoke("Deactive");
    }
    private void Deactive()
    {
        trail.time = 0f;
        PoolManager.Pools["GamePool"].Despawn(transform);
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Enemy")
        {
            other.GetComponent<Enemy>().GetHit(this.GetDamage(), Character.GetDegree(other.transform.position, transform.position), 10f);
        }
        else if (other.tag == "Boss")
        {
            other.GetComponent<Enemy>().GetHit(this.GetDamage(), Character.GetDegree(other.transform.position, transform.position), 10f);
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
