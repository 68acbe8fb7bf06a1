using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

/// <summary>
/// The knight: sword blows on the enemies in front, flying slashes (skill 1) and a burning guard
/// whose KnightSkill2 collider hits what it touches (skill 2).
/// </summary>
public class KnightController : PLayerController
{
	public override void Init ()
	{
		base.Init ();
		comboMax = 3;
		attackForce = 100;
		attackRange = 2f;
		searchingRange = 6f;
		// Only the floor's hero (tagged "Player" beside a GameManager) carries the run's data and
		// owns the skill buttons; UIUnlock's copy and the menu previews start fresh.
		bool hero = tag == "Player" && GameManager.instance != null;
		data = hero && GameManager.playerData != null ? new PlayerData(GameManager.playerData) : new PlayerData(PlayerData.PLAYER_TYPE.KNIGHT);
		if(hero)
		{
			GameManager.instance.player = this;
			GameManager.instance.AddSkill(SkillData.SKILL_TYPE.KNIGHT_SKILL1);
			GameManager.instance.AddSkill(SkillData.SKILL_TYPE.KNIGHT_SKILL2);
		}
	}

	public override void BaseAttackActive ()
	{
		if(GameManager.instance == null)
			return;
		List<Character> enemies = GameManager.instance.FindAllEnemy(thisTransform.position, attackRange);
		for(int i = 0; i < enemies.Count; i++)
		{
			// Only the half in front of the model is struck.
			if(Vector3.Dot(modelTransform.forward, enemies[i].GetTransform().position - thisTransform.position) >= 0)
			{
				int damage = data.GetDamage();
				enemies[i].GetHit(IsCritical() ? damage * 2 : damage);
			}
		}
	}

	public override void Skill1Active ()
	{
		int rate = PlayerPrefs.GetInt(SkillData.SKILL_TYPE.KNIGHT_SKILL1.ToString(), 0);
		// 1 slash up to level 10, 3 up to 20, then 5, fanned 20 degrees apart.
		int count = rate < 11 ? 1 : (rate < 21 ? 3 : 5);
		float damage = data.GetDamage() * SkillData.GetDamge(SkillData.SKILL_TYPE.KNIGHT_SKILL1);
		for(int i = 0; i < count; i++)
		{
			Quaternion rot = Quaternion.Euler(0, modelTransform.eulerAngles.y + (i - count / 2) * 20f, 0);
			Transform slash = PoolManager.Pools["GamePool"].Spawn("KnightBullet", thisTransform.position, rot);
			slash.GetComponent<KnightBullet>().Init(damage, damage, 12f, slash.position + rot * Vector3.forward * 10f);
		}
	}

	/// <summary>
	/// Effect (on this object) shows the KnightSkill2 collider, burning from level 10, for 2 s
	/// plus 0.1 s a level.
	/// </summary>
	public override void Skill2Active ()
	{
		gameObject.SendMessage("Skill");
		CancelInvoke("EndSkill2");
		Invoke("EndSkill2", 2f + PlayerPrefs.GetInt(SkillData.SKILL_TYPE.KNIGHT_SKILL2.ToString(), 0) * 0.1f);
	}

	void EndSkill2 ()
	{
		gameObject.SendMessage("Destroy");
	}

	public override void TriggerEnter (Collider other)
	{
		if(other.tag == "Enemy" || other.tag == "Boss" || other.tag == "Item")
		{
			other.GetComponent<Character>().GetHit(data.GetDamage() * SkillData.GetDamge(SkillData.SKILL_TYPE.KNIGHT_SKILL2));
		}
	}
}
