using UnityEngine;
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
		InitData(PlayerData.PLAYER_TYPE.KNIGHT, SkillData.SKILL_TYPE.KNIGHT_SKILL1, SkillData.SKILL_TYPE.KNIGHT_SKILL2);
	}

	public override void BaseAttackActive ()
	{
		HitInFront();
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
