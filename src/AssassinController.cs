using UnityEngine;
using PathologicalGames;

/// <summary>
/// The assassin: dagger blows on the enemies in front, shadow clones that hunt nearby enemies
/// (skill 1) and an ice area striking twice around her (skill 2). Her skills start at once from
/// the skill buttons (PLayerController skips the skill state for her); the SKILL and SKILL1 clips
/// only serve the menu preview.
/// </summary>
public class AssassinController : PLayerController
{
	public GameObject iceSkill;

	private GameObject ice;

	public override void Init ()
	{
		base.Init ();
		comboMax = 4;
		attackForce = 100;
		attackRange = 1.8f;
		searchingRange = 6f;
		InitData(PlayerData.PLAYER_TYPE.ASSASSIN, SkillData.SKILL_TYPE.ASSASSIN_SKILL1, SkillData.SKILL_TYPE.ASSASSIN_SKILL2);
	}

	public override void BaseAttackActive ()
	{
		HitInFront();
	}

	/// <summary>
	/// 1 shadow, one more every 6 levels up to 5, placed around her; each lives 10 s.
	/// </summary>
	public override void Skill1Active ()
	{
		int count = Mathf.Min(PlayerPrefs.GetInt(SkillData.SKILL_TYPE.ASSASSIN_SKILL1.ToString(), 0) / 6 + 1, 5);
		float damage = data.GetDamage() * SkillData.GetDamge(SkillData.SKILL_TYPE.ASSASSIN_SKILL1);
		for(int i = 0; i < count; i++)
		{
			Vector3 pos = thisTransform.position + Quaternion.Euler(0, i * 360f / count, 0) * modelTransform.forward;
			Transform clone = PoolManager.Pools["GamePool"].Spawn("ShadowClone", pos, modelTransform.rotation);
			clone.GetComponent<ShadowClone>().Init(damage, data.GetSpeed(), 1f, searchingRange, 10f, thisTransform);
		}
	}

	/// <summary>
	/// The ice strikes at 1 s and 3.5 s, then is removed.
	/// </summary>
	public override void Skill2Active ()
	{
		Cast(ref ice, iceSkill, thisTransform.position, Quaternion.identity, 4f).GetComponent<IceSkill2Controller>().Init(data.GetDamage() * SkillData.GetDamge(SkillData.SKILL_TYPE.ASSASSIN_SKILL2));
	}
}
