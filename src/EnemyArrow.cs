/*
 * Pooled enemy projectile that despawns 2 seconds after spawning or on touching any trigger,
 * damaging the player first when that collider is tagged Player.
 */
using UnityEngine;
using PathologicalGames;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class EnemyArrow : Bullet{
	public string deathEffect;
	void OnEnable() {
		CancelInvoke ("Deactive");
		Invoke ("Deactive", 2f);
	}

	void OnDisable() {
		CancelInvoke ("Deactive");
	}

    private void Deactive()
    {
        PoolManager.Pools["GamePool"].Despawn(transform);
    }

	void OnTriggerEnter (Collider other)
	{
		if (other.tag == "Player") {
			OnHitPlayer(other.gameObject);
		} 
		OnRecycle (); 
	}

	protected virtual void OnHitPlayer(GameObject player) {
		player.GetComponent<PLayerController>().GetHit(GetDamage());
	}

	public virtual void OnRecycle() {
		if(deathEffect != string.Empty) {	
			// When deathEffect names an effect, it is spawned from the Effect pool where the arrow
			// was, before the arrow itself is despawned.
			Transform effect = PoolManager.Pools ["Effect"].Spawn (deathEffect, transform.position, Quaternion.identity);
            GameManager.ActiveParticle(effect.particleSystem);
		}
        PoolManager.Pools["GamePool"].Despawn(transform);
	}
}
