/*
 * Drives the player hero. Each frame it runs the combo timer, regenerates mana, applies fire
 * damage over time and pins the model at its parent's origin. While in IDLE it also turns joystick
 * input into velocity, facing, dash and footstep audio. Joystick events only write moveDirection
 * and degree, and UpdateIdleState reads them, so movement takes effect through the Character state
 * loop. Attacks, skills, hits, falls and treasure pickups all go through SetState, and EnterState
 * and LeaveState switch trails, sounds and transparency. Player stats live in the PlayerData that
 * InitData assigns to data, and DoUpdate reads it every frame, so InitData has to run first.
 */
using UnityEngine;
	
public class PLayerController : Character 
{
	/// <summary>
	/// Seconds allowed after the last attack start or combo step before DoUpdate sets the combo
	/// back to zero.
	/// </summary>
	const float COMBO_TIME = 1f;

	/// <summary>
	/// Weapon trails turned on by ActiveTrail and turned off whenever a state other than ATTACK is
	/// entered.
	/// </summary>
	public Xft.XWeaponTrail[] trail;
	public ParticleSystem baseAttackImpact;
	public GameObject levelUpEffect;
	public GameObject dashEffect;

	/// <summary>
	/// Renderers whose materials Invisible, Visible and SetColor change. Reading .material gives
	/// each renderer its own material instance.
	/// </summary>
	public Renderer[] render;

	protected int combo = 0;

	protected Vector2 moveDirection = Vector2.zero;
	protected PlayerData data;
	protected float degree = 0;
	/// <summary>
	/// Time.time of the last attack start or combo step, compared against COMBO_TIME in DoUpdate.
	/// </summary>
	protected float comboTime = 0;
	protected bool continueAttack = false;
	protected bool speedUp = false;
	/// <summary>
	/// IncreaseCombo wraps combo back to 0 once it reaches this count, so a value of 0 or 1 keeps
	/// combo at 0.
	/// </summary>
	protected int comboMax = 0;
	/// <summary>
	/// Forward push applied when an attack starts from a non-attack state. A value of 0 skips the
	/// push.
	/// </summary>
	protected int attackForce = 0;
	protected Transform modelTransform;
	/// <summary>
	/// True while the hero stands in a trigger tagged "fire". DoUpdate drains health while it is
	/// set.
	/// </summary>
	protected bool isFired = false;
	/// <summary>
	/// Seconds spent in fire since the last damage number was shown. It carries the remainder over
	/// so one number appears per full second.
	/// </summary>
	protected float timeFire;

	protected Character target;
	/// <summary>
	/// Set for one second after a non-assassin skill. GetHit ignores all damage while it is true.
	/// </summary>
	protected bool isImmunity;

	/// <summary>
	/// Tracks the movement mode: 0 standing, 1 walking, 2 dashing. Sounds start or stop only when
	/// this changes, so the loops are not restarted every frame.
	/// </summary>
	private int idleState = 0;

	public override void Init ()
	{
		modelTransform = model.transform;
		SetState(State.IDLE);
		isImmunity = false;
	}
	
	public PlayerData GetPlayerData()
	{ 
		return data;
	}

	protected override void UpdateIdleState (float elapsedSeconds)
	{
		if(moveDirection != Vector2.zero)
		{
			// Stick x maps to world x and stick y to world z. For example, axis (0,1) at speed 4
			// gives a velocity of (0,0,4).
			Vector3 velo = new Vector3(moveDirection.x,0, moveDirection.y) * data.GetSpeed();

			// A dash needs both the held flag and data.CanDash, and data.Dash is called on every
			// dashing frame. At speed 4 a dash moves at 4 × 1.7 = 6.8, with the animation at 2.5×
			// speed.
			if(speedUp && data.CanDash())
			{
				anim.speed = 2.5f;
				velo *= 1.7f;
				dashEffect.SetActive(true);

				data.Dash();
				if(idleState != 2)
				{
					MasterAudio.StopAllOfSound("walk");
					AudioManager.PlaySound("dash");
					idleState = 2;
				}

				// The first dash hides the dash guide, and the flag keeps it from being hidden
				// again.
				if(GameManager.instance.isDashGuide == true)
				{
					GameManager.instance.isDashGuide = false;
					GameManager.instance.dashGuide.SetActive(false);
				}
			}
			else
			{
				anim.speed = 1f;
				dashEffect.SetActive(false);
				if(idleState != 1)
				{
					AudioManager.PlaySound("walk");
					MasterAudio.StopAllOfSound("dash");
					idleState = 1;
				}
			}

			// Only the horizontal velocity is replaced, so the vertical velocity from gravity or a
			// knockback is kept.
			rigidbody.velocity = new Vector3(velo.x, rigidbody.velocity.y, velo.z);
			anim.SetFloat("Speed", data.GetSpeed());
			// Only the model turns, to the joystick angle; the root transform keeps its rotation.
			modelTransform.localEulerAngles = Vector3.up * degree;

			if(GameManager.instance.isMoveGuide == true)
			{
				GameManager.instance.isMoveGuide = false;
				GameManager.instance.moveGuide.SetActive(false);
			}
		}
		else
		{
			// With no input, horizontal motion stops at once, but the vertical velocity is kept.
			dashEffect.SetActive(false);
			rigidbody.velocity = new Vector3(0f, rigidbody.velocity.y, 0f);
			anim.SetFloat("Speed", 0f);
			anim.speed = 1f;

			if(idleState != 0)
			{
				MasterAudio.StopAllOfSound("walk");
				MasterAudio.StopAllOfSound("dash");
				idleState = 0;
			}
		}
	}

	protected override void EnterState ()
	{
		base.EnterState ();

		// Dash visuals, the faster animation and the footstep loop only belong to IDLE, so every
		// other state resets them.
		if(state != State.IDLE)
		{
			dashEffect.SetActive(false);
			anim.speed = 1f;
			MasterAudio.StopAllOfSound("walk");
			MasterAudio.StopAllOfSound("dash");
			idleState = 0;
		}

		if(state != State.ATTACK)
		{
			DeactiveTrail();
		}

		// Entering DIE raises the game-over screen and plays a death sound chosen by hero class.
		if(state == State.DIE)
		{
			GameManager.instance.ActiveGameOver();
		
			switch(data.GetType())
			{
			case PlayerData.PLAYER_TYPE.KNIGHT:
				AudioManager.PlaySound("knight_die");
				break;
			case PlayerData.PLAYER_TYPE.ARCHER:
			case PlayerData.PLAYER_TYPE.WIZARD:
			case PlayerData.PLAYER_TYPE.ASSASSIN:
				AudioManager.PlaySound("elf_die");
				break;
			}
		}

		// Entering FALL cancels the dash flag and makes the hero see-through until LeaveState
		// restores the shader.
		if(state == State.FALL)
		{
			speedUp = false;
			anim.SetFloat("Speed",0);
			Invisible();
		}
	}

	/// <summary>
	/// Invisible this instance.
	/// </summary>
	protected void Invisible()
	{
		// Replaces each material's shader with a transparent vertex-lit one and tints it white at
		// 30% alpha.
		for(int i =0; i < render.Length; i++)
		{	
			render[i].material.shader = Shader.Find("Transparent/VertexLit");
			Color clr = Color.white;
			clr.a = 0.3f;
			render[i].material.color= clr;
		}
	}

	protected void Visible()
	{
		for(int i =0; i < render.Length; i++)
		{
			render[i].material.shader = Shader.Find("Toon/Basic");
		}
	}

	protected override void LeaveState ()
	{
		base.LeaveState ();
		// The toon shader is restored only when the state being left is FALL.
		if(oldState == State.FALL)
		{
			Visible();
		}
	}

	public void SetColor(Color clr)
	{
		for(int i =0; i < render.Length; i++)
		{
			render[i].material.color = clr;
		}
	}

	/// <summary>
	/// Sets the state of the speed up.
	/// </summary>
	/// <param name="pState">If set to <c>true</c> p state.</param>
	public void SetSpeedUp(bool pState)
	{
		speedUp = pState;
	}

	/// <summary>
	/// Advances one combo step. With comboMax 3, combo runs 0, 1, 2, 0. It clears ContinueAttack,
	/// so the next step needs a new click, and restarts the combo timer. It drops ATTACK to IDLE,
	/// so a later OnNormalAttackClick re-enters ATTACK with the new Combo value.
	/// </summary>
	public void IncreaseCombo()
	{
		combo ++;
		if(combo >= comboMax)
		{
			combo = 0;
		}
		continueAttack = false;
		anim.SetBool("ContinueAttack", continueAttack);

		comboTime = Time.time;
		anim.SetInteger("Combo",combo);
		if(state == State.ATTACK)
		{
			SetState(State.IDLE);
		}
	}

	private void ResetCombo()
	{
		combo = 0;
		anim.SetInteger("Combo",combo);
		if(state == State.ATTACK)
		{
			SetState(State.IDLE);
		}
	}

	public override void DoUpdate (float elapsedSeconds)
	{
		base.DoUpdate (elapsedSeconds);

		// If the last step was at 10.0 s, the combo resets once Time.time passes 11.0. This check
		// runs every frame, and after the timeout it also sends an ongoing ATTACK back to IDLE.
		if(comboTime + COMBO_TIME < Time.time)
		{
			ResetCombo();
		}

		data.ManaGeneration();

		if(isFired && !IsDead())
		{
			// Burns 5 health per second, scaled by frame time. A 0.02 s frame takes 0.1 health,
			// and dying in fire is handled here rather than in GetHit.
			data.IncreaseHealth(-5f * Time.deltaTime);
			if(data.GetHealth() <= 0)
				SetState(State.DIE);

			timeFire += Time.deltaTime;
			if(timeFire >= 1f)
			{
				timeFire -= 1f;
				DamgeManager.instance.ShowPlayerDamge("5", transform.position);
			}
		}
		// Runs after the state update, so any offset the animation gives the model is undone every
		// frame.
		LockPosition();
	}

	/// <summary>
	/// Locks the position.
	/// </summary>
	protected virtual void LockPosition()
	{
		modelTransform.localPosition = Vector3.zero;
	}
	
	void OnEnable()
	{
		// This subscription is paired with DisableTouch in OnDisable and OnDestroy, so a disabled
		// hero stops receiving joystick input.
		EasyJoystick.On_JoystickMove += HandleOn_JoystickMove;
		EasyJoystick.On_JoystickTouchUp += HandleOn_JoystickTouchUp;
	}

	private void DisableTouch()
	{
		EasyJoystick.On_JoystickMove -= HandleOn_JoystickMove;
		EasyJoystick.On_JoystickTouchUp -= HandleOn_JoystickTouchUp;
	}

	void OnDisable()
	{
		DisableTouch();
	}

	void OnDestroy() 
	{
		DisableTouch();
		// The coin total is written to PlayerPrefs only when the loaded scene is "Play" or
		// "PlayResume".
		if(Application.loadedLevelName == "Play" || Application.loadedLevelName == "PlayResume")
		{
			PlayerPrefs.SetInt("Coin", data.GetCoin());
			PlayerPrefs.Save();
		}
	}
	
	void HandleOn_JoystickMove (MovingJoystick move)
	{
		// The axis is normalized, so movement speed does not depend on how far the stick is
		// pushed.
		moveDirection =  move.joystickAxis.normalized;

		degree = move.Axis2Angle(true);
	}
	
	void HandleOn_JoystickTouchUp (MovingJoystick move)
	{
		moveDirection = Vector2.zero;
	}

	void OnTriggerEnter(Collider other)
	{
		// Touching a room's "block" trigger reveals that room. The collider's parent is either a
		// Block or, one level higher, a Room.
		if(other.name == "block")
		{
			if(other.transform.parent.GetComponent<Block>() != null)
			{
				other.transform.parent.GetComponent<Block>().SetVisibleMap();
			}
			else
			{
				other.transform.parent.parent.GetComponent<Room>().SetVisibleMap();
			}
		}
		else if(other.tag == "Gate")
		{
			GameManager.instance.NextFloor();
		}
		else if(other.tag == "fire")
		{
			isFired = true;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		// Leaving fire stops the burn and resets the timer, so the next fire shows its first
		// number only after a full second.
		if(other.tag == "fire")
		{
			isFired = false;
			timeFire = 0;
		}
	}
	
	public virtual void TriggerEnter(Collider other)
	{
	}

	/// <summary>
	/// Clicks only count in IDLE or ATTACK. Starting an attack from another state begins the combo
	/// timer, aims and pushes the hero forward. A click during ATTACK only sets ContinueAttack for
	/// the animator.
	/// </summary>
	public virtual void OnNormalAttackClick ()
	{
		if(!CanAttack())
			return;
		continueAttack = true;
		if(state != State.ATTACK)
		{
			comboTime= Time.time;
			ForcusTarget ();
			if(attackForce !=0)
			{
				rigidbody.AddForce(model.transform.forward * attackForce);
			}
		}

		anim.SetBool("ContinueAttack", continueAttack);

		SetState (State.ATTACK);
	}

	protected bool CanAttack()
	{
		return state == State.IDLE || state == State.ATTACK;
	}

	public virtual void ActiveTrail()
	{
		for(int i =0; i < trail.Length; i++)
		{
			trail[i].Activate();
		}
	}

	public virtual void DeactiveTrail()
	{
		for(int i =0; i < trail.Length; i++)
		{
			trail[i].Deactivate();
		}
	}

	//used skill 1 if can use skill
	public bool OnSkill1Click (int mana)
	{
		// Because of the short-circuit, mana is only spent when the hero can act. Assassins run
		// Skill1Active with no state change and no immunity. Other classes aim, enter SKILL and
		// get one second of immunity.
		if (CanAttack () && data.DecreaseMana (mana)) {
			if(data.GetType () == PlayerData.PLAYER_TYPE.ASSASSIN)
			{
				Skill1Active();
			}
			else
			{
				ForcusTarget ();
				SetState (State.SKILL);
				switch(data.GetType())
				{
				case PlayerData.PLAYER_TYPE.KNIGHT:
					AudioManager.PlaySound("knight_skill1");
					break;
				case PlayerData.PLAYER_TYPE.ARCHER:
				case PlayerData.PLAYER_TYPE.WIZARD:
					AudioManager.PlaySound("elf_skill1");
					break;
				}
				isImmunity = true;
				// Each skill schedules its own DeactiveImmunity call one second later.
				Invoke("DeactiveImmunity",1f);
			}
			return true;
		}
		return false;
	}
	
	//used skill 2 if can use skill
	public bool OnSkill2Click (int mana)
	{
		// Works the same way as OnSkill1Click, but uses SKILL1 and Skill2Active.
		if (CanAttack () && data.DecreaseMana (mana)) {
			if(data.GetType () == PlayerData.PLAYER_TYPE.ASSASSIN)
			{
				Skill2Active();
			}
			else
			{
				ForcusTarget ();
				SetState (State.SKILL1);
				switch(data.GetType())
				{
				case PlayerData.PLAYER_TYPE.KNIGHT:
					AudioManager.PlaySound("knight_skill2");
					break;
				case PlayerData.PLAYER_TYPE.ARCHER:
				case PlayerData.PLAYER_TYPE.WIZARD:
				case PlayerData.PLAYER_TYPE.ASSASSIN:
					AudioManager.PlaySound("elf_skill2");
					break;
				}
				isImmunity = true;
				Invoke("DeactiveImmunity",1f);
			}
			return true;
		}
		return false;
	}

	private void DeactiveImmunity()
	{
		isImmunity = false;
	}
	/// <summary>
	/// Attack.
	/// </summary>
	protected void ForcusTarget ()
	{
		// Keeps the remembered target if it is alive and within searchingRange measured to its
		// edge. Otherwise it remembers the closest enemy within searchingRange. Failing that, it
		// faces the closest enemy within attackRange without remembering it. For example, a target
		// 6 units away with radius 1 and searchingRange 4 gives 6 − 1 = 5 > 4, so the target is
		// dropped and the search runs again.
		Character enemy = null;

		// Set direction for attack
		if (target == null || target.IsDead ()) {
			enemy = GameManager.instance.FindClosestEnemy(thisTransform.position, searchingRange);
			if (enemy != null) {
				target = enemy;
				modelTransform.LookAt(target.GetTransform(), Vector3.up);
			}
			else
			{
				enemy = GameManager.instance.FindClosestEnemy(thisTransform.position, attackRange);
				if (enemy != null) {
					Vector3 pos = enemy.transform.position;
					// The target's height is replaced with the model's, so the model turns without
					// tilting.
					pos.y = model.transform.position.y;
					model.transform.LookAt(pos, Vector3.up);
				}
			}
		} else {
			if (Vector3.Distance(target.GetTransform().position, thisTransform.position) - target.GetSizeRadius() > searchingRange)
			{
				target = null;
				ForcusTarget();
				return;
			}
			model.transform.LookAt(target.GetTransform());
		}

		// Keeps only the yaw from whichever LookAt ran, removing any pitch or roll.
		modelTransform.localEulerAngles = Vector3.up*modelTransform.localEulerAngles.y;
	}
	/// <summary>
	/// Skill1s the active.
	/// </summary>
	public virtual void Skill1Active()
	{
	}
	
	/// <summary>
	/// Bases the attack active.
	/// </summary>
	public virtual void BaseAttackActive()
	{
	}
	/// <summary>
	/// Skill2s the active.
	/// </summary>
	public virtual void Skill2Active()
	{
	}
	/// <summary>
	/// Actives the base effect.
	/// </summary>
	void ActiveBaseEffect()
	{
		GameManager.ActiveParticle(baseAttackImpact);
	}

	protected void EndAttack()
	{
		if(!IsDead())
		{
			SetState(State.IDLE);
		}
	}

	public void LevelUp()
	{
		// The effect is parented to the hero, so it follows the hero's movement.
		GameObject ob = Instantiate(levelUpEffect, transform.position, transform.rotation) as GameObject;
		ob.transform.parent = transform;

		DamgeManager.instance.ShowLevelUp(transform.position);

		AudioManager.PlaySound("level");
	}

	#region Character
	/// <summary>
	/// Gets the hit.
	/// </summary>
	/// <param name="damage">Damage.</param>
	public override void GetHit (float damage)
	{
		// No damage is taken while falling, dead or immune.
		if(state == State.FALL || IsDead() || isImmunity) return;

		// The shield item is a percentage. For example, 20 damage with a shield of 25 gives 15.
		// Damage never drops below 1, even at 100% shield.
		float actualDamage = damage - damage*data.GetShieldItem()/100f;

		if(actualDamage <= 1) 
		{
			actualDamage = 1;
		}

		data.IncreaseHealth(-actualDamage);
		
		DamgeManager.instance.ShowPlayerDamge(Mathf.RoundToInt(actualDamage).ToString(), thisTransform.position);
		
		if(data.GetHealth() <= 0)
		{
			// Sets Character's own health field to zero; the real health value is kept in data.
			health = 0;
			SetState(State.DIE);
		}
		else
		{
			switch(data.GetType())
			{
			case PlayerData.PLAYER_TYPE.KNIGHT:
				AudioManager.PlaySound("knight_hit");
				break;
			case PlayerData.PLAYER_TYPE.ARCHER:
			case PlayerData.PLAYER_TYPE.WIZARD:
			case PlayerData.PLAYER_TYPE.ASSASSIN:
				AudioManager.PlaySound("elf_hit");
				break;
			}
			// The hit animation only plays in IDLE, so attacks and skills are not cut off.
			if (state == State.IDLE) {
				anim.Play ("Hit");
			}
		}
	}

	#endregion

	public void Fall(Vector3 direction)
	{
		// Ignored while dead or already falling. The model faces the given point and is pushed 300
		// units away from it. OnUp returns the hero to IDLE after 2.5 s.
		if(!IsDead() && state != State.FALL)
		{
			rigidbody.velocity= Vector3.zero;
			model.transform.LookAt(direction, Vector3.up);
			rigidbody.AddForce(-model.transform.forward * 300f );
		
			SetState(State.FALL);
			anim.Play ("Down");
			Invoke("OnUp",2.5f);
		}
	}

	private void OnUp()
	{
		SetState(State.IDLE);
	}

	public void EffectItem(TresureController.TRESTURE_VALUE type)
	{
		switch(type)
		{
		case TresureController.TRESTURE_VALUE.HEALTH:
			PathologicalGames.PoolManager.Pools["Effect"].Spawn("healingRitual", transform.position + Vector3.up*0.05f, Quaternion.identity);
			// Restores 30% of maximum health; for example, a maximum of 200 gives +60.
			data.IncreaseHealth(data.GetHealthMax() * 0.3f);

			AudioManager.PlaySound("drink");
			break;
		case TresureController.TRESTURE_VALUE.MANA:
			PathologicalGames.PoolManager.Pools["Effect"].Spawn("manaRitual", transform.position +Vector3.up*0.05f, Quaternion.identity);
			data.FullMana();
			AudioManager.PlaySound("drink");
			break;
		case TresureController.TRESTURE_VALUE.STRENGTH:
			PathologicalGames.PoolManager.Pools["Effect"].Spawn("strengthRitual", transform.position+ Vector3.up*0.05f, Quaternion.identity);
			data.IncreaseDamge();
			CharacterUI.instance.UpdateAttackItem(data.GetAttackItem());
			break;
		case TresureController.TRESTURE_VALUE.SHIELD:
			PathologicalGames.PoolManager.Pools["Effect"].Spawn("shieldRitual", transform.position+ Vector3.up*0.05f, Quaternion.identity);
			data.IncreaseShield();
			CharacterUI.instance.UpdateShieldItem(data.GetShieldItem());
			break;
		}
	}

	/// <summary>
	/// Clears input and runs one idle update with no direction, so velocity, animation and sounds
	/// stop at once, whatever the current state.
	/// </summary>
	public void StopMoving()
	{
		speedUp = false;
		anim.SetFloat("Speed",0);
		moveDirection = Vector3.zero;
		UpdateIdleState (0f);
	}

	public bool IsCritical()
	{
		// Rolls 0–99. A critical value of 25 succeeds on 25 of 100 rolls; 100 or more always
		// succeeds, and 0 or less never does.
		int roll = Random.Range(0, 100);
		if(roll < data.GetCritical())
		{
			return true;
		}
		return false;
	}

	protected virtual float GetSkill1Mana()
	{
		return 0.0f;
	}

	/// <summary>
	/// Only the floor's hero (tagged "Player" beside a GameManager) carries the run's data and owns
	/// the skill buttons; UIUnlock's copy and the menu previews start fresh.
	/// </summary>
	protected void InitData(PlayerData.PLAYER_TYPE type, SkillData.SKILL_TYPE skill1, SkillData.SKILL_TYPE skill2)
	{
		bool hero = tag == "Player" && GameManager.instance != null;
		// The hero starts from a copy of the run's saved data when it exists; every other case
		// gets fresh data for the given type.
		data = hero && GameManager.playerData != null ? new PlayerData(GameManager.playerData) : new PlayerData(type);
		if(hero)
		{
			GameManager.instance.player = this;
			GameManager.instance.AddSkill(skill1);
			GameManager.instance.AddSkill(skill2);
		}
	}

	/// <summary>
	/// Makes a skill's object for the given seconds, taking the place of the one still out.
	/// </summary>
	protected GameObject Cast(ref GameObject current, GameObject prefab, Vector3 position, Quaternion rotation, float seconds)
	{
		// The caller's field is updated through ref. The old object is destroyed, and the new one
		// is destroyed after the given seconds.
		if(current != null)
			Destroy(current);
		current = Instantiate(prefab, position, rotation) as GameObject;
		Destroy(current, seconds);
		return current;
	}

	/// <summary>
	/// A melee blow on the enemies within attackRange in the half in front of the model.
	/// </summary>
	protected void HitInFront()
	{
		if(GameManager.instance == null)
			return;
		foreach(Character enemy in GameManager.instance.FindAllEnemy(thisTransform.position, attackRange))
		{
			// A non-negative dot product means the enemy is in front of or level with the model.
			if(Vector3.Dot(modelTransform.forward, enemy.GetTransform().position - thisTransform.position) >= 0)
			{
				int damage = data.GetDamage();
				// A critical hit doubles the damage, so 30 becomes 60. The roll happens separately
				// for each enemy.
				enemy.GetHit(IsCritical() ? damage * 2 : damage);
			}
		}
	}
}
