using UnityEngine;
using PathologicalGames;

/// <summary>
/// The elf archer: arrows (base attack), a piercing arrow that pushes (skill 1) and a rain of arrows
/// around her (skill 2).
/// </summary>
public class ElfController : PLayerController
{
	public GameObject arrowRain;

	private GameObject rain;

	public override void Init ()
	{
		base.Init ();
		comboMax = 2;
		searchingRange = 10f;
		InitData(PlayerData.PLAYER_TYPE.ARCHER, SkillData.SKILL_TYPE.ARCHER_SKILL1, SkillData.SKILL_TYPE.ARCHER_SKILL2);
	}

	/// <summary>
	/// Spawns a pooled arrow flying where the model faces.
	/// </summary>
	void Shoot(string arrow, float damage, float speed)
	{
		Transform t = PoolManager.Pools["GamePool"].Spawn(arrow, thisTransform.position, modelTransform.rotation);
		t.GetComponent<Bullet>().Init(damage, damage, speed, thisTransform.position + modelTransform.forward * 10f);
	}

	public override void BaseAttackActive ()
	{
		int damage = data.GetDamage();
		Shoot("ArcherNormalArrow", IsCritical() ? damage * 2 : damage, 15f);
	}

	public override void Skill1Active ()
	{
		Shoot("AcherSKillArrow", data.GetDamage() * SkillData.GetDamge(SkillData.SKILL_TYPE.ARCHER_SKILL1), 20f);
	}

	/// <summary>
	/// The rain falls for 3 s, a volley every 0.5 s.
	/// </summary>
	public override void Skill2Active ()
	{
		float damage = data.GetDamage() * SkillData.GetDamge(SkillData.SKILL_TYPE.ARCHER_SKILL2);
		Cast(ref rain, arrowRain, thisTransform.position, Quaternion.identity, 3f).GetComponent<ArrowRain>().Init(damage, damage);
	}
}
