/*
 * Pooled magic projectile: each enable starts a two-second despawn timer, and hitting an enemy,
 * boss, item or wall spawns an explosion and despawns it early. Enemies and bosses take damage
 * through Enemy, items through Character, and walls take none.
 */
using UnityEngine;
using PathologicalGames;
public class MagicBaseBullet : Bullet
{
	void OnEnable () {
        // Cancelling first keeps a reused bullet from carrying an earlier timer into this spawn.
        CancelInvoke("Deactive");
        Invoke("Deactive",2);
	}
    void OnDisable()
    {
        CancelInvoke("Deactive");
    }
    void Deactive()
    {
        PoolManager.Pools["GamePool"].Despawn(transform);
        CancelInvoke();
    }
    void OnTriggerEnter(Collider other) {
        if (other.tag == "Enemy"||other.tag=="Boss") {
            other.GetComponent<Enemy>().GetHit(GetDamage());
            Transform obj=PoolManager.Pools["Effect"].Spawn("MagicBallExplode", transform.position, Quaternion.identity);
            GameManager.ActiveParticle(obj.particleSystem);
            Deactive();
        }else if(other.tag=="Item"){
            other.GetComponent<Character>().GetHit(GetDamage());
           Transform obj=PoolManager.Pools["Effect"].Spawn("MagicBallExplode",transform.position,Quaternion.identity);
            GameManager.ActiveParticle(obj.particleSystem);
                Deactive();
        }else if(other.tag=="wall") {
            Transform obj = PoolManager.Pools["Effect"].Spawn("MagicBallExplode", transform.position, Quaternion.identity);
            GameManager.ActiveParticle(obj.particleSystem);
                Deactive();
            }
    }
}
