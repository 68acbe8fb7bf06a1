/*
 * Base projectile: Init sets damage range, speed and facing, and each frame DoUpdate keeps the
 * rigidbody moving straight along its facing at that speed.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

    protected float damageMin;
    protected float damageMax;
    protected bool isActive;
    protected float speed;

    public virtual void Init(float damgeMi, float damageMa, float speed, Vector3 targetPoint)
    {
        damageMin = damgeMi;
        damageMax = damageMa;
        this.speed = speed;
        transform.LookAt(targetPoint);
        // Zeroing velocity clears any motion it already had; DoUpdate sets the real velocity on
        // the next frame.
        rigidbody.velocity = Vector3.zero;
    }

    void Update()
    {
        DoUpdate();
    }

    public virtual void DoUpdate()
    {
        rigidbody.velocity = transform.forward * speed;
    }

    public float GetDamage() {
        return Random.Range(damageMin, damageMax);
    }
}
