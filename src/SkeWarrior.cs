/*
 * Melee enemy that sometimes answers a new target with a timed dash, driving forward at four times
 * its speed and knocking down the player on contact, before returning to idle.
 */
using UnityEngine;
using PathologicalGames;

public class SkeWarrior : Enemy
{

    public Transform slashPoint;
    float timeDash;
    Transform dash;
    public override void InitProperties ()
    {
        base.InitProperties ();
        
        health = 200;
        
        sizeRadius = 0.5f;

        speed = 1;
        coinValue = Random.Range (15, 20);
        attackRange = 2;
        attackRate = 2;
        expGaint = 150;
        damage = 10;
        // percentHit is set to 80 here.
        percentHit = 80;
    }
	
    protected override void Attack ()
    {
        anim.Play ("attack");
    }

    public override void AttackActive ()
    {
        base.AttackActive ();
        if (CanAttack ()) {
            attackTarget.GetHit (damage);
        }
    }

    protected override void OnDetectTarget ()
    {
        // Range (0, 9) yields 0 to 8, so a dash starts on 0 or 1, a 2 in 9 chance.
        int i = Random.Range (0, 9);
        if (i < 2) {
            SetState (State.STRONG_ATTACK);
            model.transform.LookAt (attackTarget.transform, Vector3.up);
            // The dash lasts 1.5 seconds; its effect is parented to the model one unit ahead so it
            // moves and turns with the body.
            timeDash = Time.time + 1.5f;
            anim.Play ("Dash");
            dash = PoolManager.Pools ["GamePool"].Spawn ("WarriorDash");
            dash.parent = model.transform;
            dash.localPosition = Vector3.forward;
            dash.localRotation = Quaternion.identity;
        }
    }
    protected override void UpdateStrongAttackState (float elapsedSeconds)
    {
        // The knockdown check runs every update of the dash, so the player can be knocked down on
        // each frame they stay within 1.1 units.
        if (GetDistance (GameManager.instance.player.transform.position) < 1.1f) {
            GameManager.instance.player.GetComponent<PLayerController> ().Fall (transform.position);
        }

        // Forward speed is set directly from the model's facing, 4 units per second at speed 1,
        // while the current vertical velocity is kept so gravity still applies.
        rigidbody.velocity = speed * 4f * model.transform.forward + Vector3.up * rigidbody.velocity.y;
        if (timeDash < Time.time) {
            SetState (State.IDLE);
        }
    }
	
    protected override void EnterState ()
    {
        // Any state change, including the dash's own switch to IDLE, returns the dash effect to
        // the pool first; the activeInHierarchy test skips an effect that is already inactive.
        if (dash != null && dash.gameObject.activeInHierarchy) {
            PoolManager.Pools ["GamePool"].Despawn (dash);
        }
        base.EnterState ();
    }


}
