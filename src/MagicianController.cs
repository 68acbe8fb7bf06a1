using UnityEngine;
using PathologicalGames;

/// <summary>
/// The magician: magic balls (base attack), a lightning strip in front that reads its damage from
/// this controller (skill 1) and a storm around him that pushes enemies away (skill 2).
/// </summary>
public class MagicianController : PLayerController
{
	public GameObject lighting;
	public GameObject storm;

	private GameObject lightingObj;
	private GameObject stormObj;

	public override void Init ()
	{
		base.Init ();
		comboMax = 2;
		searchingRange = 10f;
		InitData(PlayerData.PLAYER_TYPE.WIZARD, SkillData.SKILL_TYPE.MAGICIAN_SKILL1, SkillData.SKILL_TYPE.MAGICIAN_SKILL2);
	}

	public override void BaseAttackActive ()
	{
		int damage = data.GetDamage();
		if(IsCritical())
			damage *= 2;
		Transform ball = PoolManager.Pools["GamePool"].Spawn("MagicBaseBullet", thisTransform.position, modelTransform.rotation);
		ball.GetComponent<MagicBaseBullet>().Init(damage, damage, 10f, thisTransform.position + modelTransform.forward * 10f);
	}

	/// <summary>
	/// The lightning lasts 2 s, 3 units ahead.
	/// </summary>
	public override void Skill1Active ()
	{
		Cast(ref lightingObj, lighting, thisTransform.position + modelTransform.forward * 3f, modelTransform.rotation, 2f).GetComponent<MagicLighting>().controller = this;
	}

	/// <summary>
	/// The storm lasts 3 s where the magician stands; it hits with GameManager.player's damage.
	/// </summary>
	public override void Skill2Active ()
	{
		Cast(ref stormObj, storm, thisTransform.position, Quaternion.identity, 3f);
	}
}
