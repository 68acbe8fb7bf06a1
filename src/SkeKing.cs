/*
 * Boss enemy whose stats grow with the floor number; it attacks in melee, switches to a cleave
 * below 40 percent health, fires a timed special effect on its target, summons room enemies, and
 * on death drops a treasure box and moves the boss-room camera to the exit door.
 */
using UnityEngine;
using ThinksquirrelSoftware.Utilities;
using PathologicalGames;

public class SkeKing : Enemy
{

    public Transform slashPoint;
    public GameObject specialEff;
    bool isSumoned;
    float timeSpecial;
    CameraBoss cam;
    public override void InitProperties ()
    {

        base.InitProperties ();
        // Example: on floor 2 health and maxHealth are 700, exp 600 and damage 25.
        health = 300 + 200 * GameManager.floor;
        
        maxHealth = health;

        sizeRadius = 0.5f;

        speed = 1;
        coinValue = Random.Range (7, 13);

        attackRange = 2;
        attackRate = 3;
        expGaint = 200 + GameManager.floor * 200;
        damage = 15 + GameManager.floor * 5;
        mass = 5;
        percentHit = 10;
        // The enraged roar plays after 2.5 seconds unless DataBind or Skip cancels it first.
        Invoke ("Enraged", 2.5f);

        GameManager.instance.player.GetComponent<PLayerController> ().StopMoving ();
    	CreateData("King");
    	// First special attack comes 10 to 19 seconds after spawn (int Random.Range excludes the
    	// upper bound).
    	timeSpecial = Random.Range(10,20);
    }

    /// <summary>
    /// After binding data it cancels the pending roar, finds the tagged boss room, runs the camera
    /// from the room effect towards the gate, and stores that camera through SetCameraBoss, which
    /// is where ActiveDeath later gets cam.
    /// </summary>
    public override void DataBind (EnemyData data)
    {
    	base.DataBind(data);
    	CancelInvoke("Enraged");
		Transform boss = GameObject.FindGameObjectWithTag("roomboss").transform;
		Transform effect = boss.FindChild("Effect");
		CameraBoss cam = boss.FindChild("Camera").GetComponent<CameraBoss>();
		cam.CloseContinue(effect.transform.position, boss.GetComponent<Room>().gate.position);
		SetCameraBoss(cam);
    }
	public void SetCameraBoss(CameraBoss pCam)
	{
		cam = pCam;
	}
    void Enraged ()
    {
        anim.Play ("enraged");
        AudioManager.PlaySound ("king_call");
    }

    protected override void Attack ()
    {
    	// Below 40 percent of maxHealth, draws 0 to 999 and cleaves for values under 600, a 60
    	// percent chance; otherwise it uses the normal attack.
    	if(health<maxHealth*0.4f)
		{
			int i = Random.Range(0,1000);
	        if(i<600)
			{
				SetState(State.STRONG_ATTACK);
				anim.Play ("attack_cleave");
			}
			else
			{
		        anim.Play ("attack");
			}
    	}
		else
		{
			anim.Play ("attack");
		}
    }

    public override void AttackActive ()
    {
        base.AttackActive ();
        if (CanAttack ()) {
            attackTarget.GetHit (damage);
        }
    }

    protected override void ActiveDeath ()
    {

 
        if (dieEffect != null) {
            Instantiate (dieEffect, transform.position, Quaternion.identity);
        }
      AudioManager.PlaySound ("king_die");
	  // The box is placed at the boss's x and z but at a fixed height of 0.6.
	  Transform box=PoolManager.Pools ["GamePool"].Spawn ("king_box", new Vector3 (transform.position.x, 0.6f,transform.position.z),
	                        transform.rotation);
	  box.GetComponent<TresureController>().Init(TresureController.TRESTURE_VALUE.RAMDOM);
      cam.ViewDoorEnd();
        PoolManager.Pools ["GamePool"].Despawn (transform);
    }

    void SumonEnemy ()
    {
        isSumoned = true;
        transform.parent.GetComponent<Room> ().Sumond ();
    }

    /// <summary>
    /// Stops the roar, returns to idle and summons the room's enemies; isSumoned keeps the summon
    /// from happening twice if SumonEnemy already ran.
    /// </summary>
    public void Skip ()
    {
        CancelInvoke ("Enraged");
        anim.Play ("idle");
        if (!isSumoned) {
            transform.parent.GetComponent<Room> ().Sumond ();
            isSumoned = true;
        }
    }

    void ShakeCamera ()
    {
        ((CameraShake)FindObjectOfType (typeof(_CameraShake))).DoShake ();
    }

    /// <summary>
    /// Replaces the base state entry entirely: it pushes the state number to the animator, resets
    /// the state timer and restores normal animation speed.
    /// </summary>
    protected override void EnterState ()
    {
        anim.SetInteger ("State", (int)state);
        totalElapsedSeconds = 0;
        anim.speed = 1f;
        switch (state) {
        case State.DIE:
            // Death cancels every pending Invoke, including the roar, then removes the boss,
            // grants exp and delays ActiveDeath by one second.
            CancelInvoke ();
            GameManager.instance.RemoveEnemy (this);
            GameManager.instance.player.GetComponent<PLayerController> ().GetPlayerData ().IncreaseExp (expGaint);
            attackTarget = null;
            Invoke ("ActiveDeath", 1f);
            break;
        case State.ATTACK:
            attackTime = Time.time + 0.3f;
            break;
        }
    }

    void EndAttack ()
    {
        SetState (State.IDLE);

    }
    void ActiveStrongAttack ()
    {
        PoolManager.Pools["Effect"].Spawn("Landing1",new Vector3(slashPoint.position.x,0.1f,slashPoint.position.z),Quaternion.identity);
        // The hit counts if the target's edge, distance minus its size radius, lies within
        // attackRange of the slash point, not of the boss's body; a hit also knocks the player
        // down away from the boss.
        if (attackTarget != null && GetDistance (attackTarget.transform.position, slashPoint.position) - attackTarget.GetSizeRadius () <= attackRange) {
            attackTarget.GetHit (damage);
			attackTarget.GetComponent<PLayerController>().Fall(transform.position);
        }
        AudioManager.PlaySound ("king_attack");
    }

    void SlowAnimation ()
    {
        anim.speed = 0.3f;
    }

    void ReturnAnimation ()
    {
        anim.speed = 1f;
    }
    public override void DoUpdate (float elapsedSeconds)
    {
        base.DoUpdate(elapsedSeconds);
        if (!IsDead () && HaveTarget ())
        {
        	// The special timer counts down by Time.deltaTime rather than elapsedSeconds, and only
        	// while alive with a target; after firing it resets to 5 to 14 seconds.
        	timeSpecial -= Time.deltaTime;
			if(timeSpecial <= 0)
			{
			    SetState(State.SPECIAL_SKILL);
				anim.Play("king_special");
				timeSpecial = Random.Range(5,15);
			}
        }
    }
	public void SpecialAttack()
	{
		if(HaveTarget())
		{
			GameObject spe = Instantiate(specialEff) as GameObject;
			// The effect is placed at the target's position at that moment, just above the ground
			// at y 0.1.
			spe.transform.position = new Vector3( attackTarget.transform.position.x ,0.1f, attackTarget.transform.position.z);
		}
	}
}
