/*
 * A temporary clone that guards an anchor transform. Each frame CheckTarget picks the nearest
 * enemy within range and sets the state. Update then moves the clone toward the target, attacks on
 * a timer, or walks back to the anchor. It despawns into the game pool when its lifetime ends.
 * Init must be called on spawn, and Start caches the transform.
 */
using UnityEngine;
using PathologicalGames;

public class ShadowClone : MonoBehaviour {
    public enum STATE
    {
        IDLE,RUN,ATTACK
    }
    public Animation anim;
    private STATE state;
    private float damage;
    private float v;
    private float attackRate;
    private float timeAttack;
    private float searchRange, attackRange;
    private float timeExist;

    private Character target;
    private Transform originalPos;
    private int index;

    private float t;
    private Transform thisTransform;
    private Rigidbody rigid;

    public void Init(float pDamage, float pVeligity, float pAttackRate, float pRange, float pTimeExist, Transform original)
    {
        damage = pDamage;
        v = pVeligity;
        attackRate = pAttackRate;
        target = null;
        SetState(STATE.IDLE);
        searchRange = pRange;
        // An absolute expiry time is stored, so Update compares it directly with Time.time.
        timeExist = Time.time + pTimeExist;
        Transform effect = PoolManager.Pools["Effect"].Spawn("CloneEff", transform.position + Vector3.up*0.5f, Quaternion.identity);
        GameManager.ActiveParticle(effect.particleSystem);

        originalPos = original;
    }

    void Start()
    {
        thisTransform = transform;
        rigid = rigidbody;
    }

	// Update is called once per frame
	void Update () {
        if (GameManager.instance != null)
        {
            CheckTarget();
        }
        switch (state)
        {
            case STATE.IDLE:
                break;
            case STATE.RUN:
                if (target != null)
                {
                    thisTransform.LookAt(new Vector3(target.GetTransform().position.x, thisTransform.position.y, target.GetTransform().position.z));
                    thisTransform.position += (thisTransform.forward * v) * Time.deltaTime;
                    // Resets the return-walk interpolation so a later walk back starts from zero.
                    t = 0;
                }
                else
                {
                    Vector3 pos = new Vector3(originalPos.position.x, thisTransform.position.y, originalPos.position.z);
                    thisTransform.LookAt(pos);
                    float distance = Vector3.Distance(thisTransform.position, pos);
                    // Far from the anchor, the clone closes in with Lerp, with t growing by
                    // deltaTime over the distance. Within 5 units it uses physics velocity
                    // instead, which CheckTarget zeroes once it is within 0.7.
                    if (distance > 5)
                    {
                        t += Time.deltaTime / distance;
                        thisTransform.position = Vector3.Lerp(thisTransform.position, pos, t);
                    }
                    else
                    {
                        rigidbody.velocity = thisTransform.forward * v;
                    }
                }
                break;
            case STATE.ATTACK:
                if (Time.time > timeAttack)
                {
                    thisTransform.LookAt(new Vector3(target.GetTransform().position.x, thisTransform.position.y, target.GetTransform().position.z));
                    anim.Play("AG_Attack00");
                    // The hit lands 0.2 s after the swing starts. The next swing is allowed
                    // attackRate seconds later.
                    Invoke("Attack", 0.2f);
                    timeAttack = Time.time + attackRate;
                }
                if (!anim.isPlaying)
                {
                    anim.Play("AG_Idle");
                }
                
                break;
        }

        if (Time.time > timeExist)
        {
            PoolManager.Pools["GamePool"].Despawn(transform);
        }
	}

    void Attack()
    {
        // The target may be cleared during the 0.2 s delay, so the hit is skipped then.
        if (target != null)
        {
            // The roll is between ten below the damage and the damage, but never below 1. Damage
            // 25 gives 15 to 25, and damage 5 gives 1 to 5.
            target.GetHitBase(UnityEngine.Random.Range(Mathf.Max(damage - 10, 1), damage));
        }
    }

    void SetState(STATE pState)
    {
        // The animation only restarts on a real state change, so calling this every frame does not
        // replay it.
        if (state != pState)
        {
            state = pState;
            ChangeState();
        }
    }

    void ChangeState()
    {
        switch (state)
        {
            case STATE.RUN:
                anim.Play("AG_Run");
                break;
            case STATE.IDLE:
                anim.Play("AG_Idle");
                break;
            case STATE.ATTACK:
                
                break;
        }
    }

    void CheckTarget()
    {
        if (target == null)
        {
            // Searching happens every frame while no target is held.
            target = GameManager.instance.FindClosestEnemy(thisTransform.position, searchRange);

            float dist = Vector3.Distance(thisTransform.position, originalPos.position);
            // Two thresholds: farther than 1.5 the clone runs home, closer than 0.7 it stops, and
            // in between it keeps its current state.
            if (dist > 1.5f)
            {
                SetState(STATE.RUN);
            }
            else if (dist < 0.7f)
            {
                t = 0;
                SetState(STATE.IDLE);
                rigidbody.velocity = Vector3.zero;
            }
        }
        else
        {
            // The walk back to the anchor ends once a target is held.
            rigidbody.velocity = Vector3.zero;
            if (target.IsDead() || !target.gameObject.activeInHierarchy)
            {
                target = null;
                SetState(STATE.IDLE);
                return;
            }
            float dist = Vector3.Distance(thisTransform.position, target.GetTransform().position) - target.GetSizeRadius();//Tinh khoang cach voi Source.
            if (dist > searchRange)//Ngoai tam van san target.
            {
                target = null;
                SetState(STATE.IDLE);
                return;
            }
            // Stays in ATTACK while a swing animation is playing, so moving out of the 1-unit
            // reach does not cut the swing short.
            if (dist <= 1f || anim.IsPlaying("AG_Attack00"))
            {
                SetState(STATE.ATTACK);
            }
            else
            {
                SetState(STATE.RUN);
            }
        }
    }
}
