/*
 * Drives a skill button from the SkillData given to Init. Each frame Update fills the cooldown
 * overlay and shows the "_b" icon while the player's mana is below manaCost. OnAttack forwards a
 * cast to the player's controller only when cooldown and mana both allow it.
 */
using UnityEngine;

/// <summary>
/// In-battle skill button.
/// </summary>
public class BtSkill : MonoBehaviour {

	private SkillData data;

	public UISprite icon;
	public UISprite cooldownImg;
	private bool isDisable = false;
	private float lastCastTime = 0;

	public void Init(SkillData pData)
	{
		data = pData;
		icon.spriteName = data.icon;
		isDisable = false;
	}

	void Update()
	{
		// Seconds left: a cast at 100 with cooldown 10 gives 6 at time 104, a 0.6 fill. Because
		// lastCastTime starts at 0, the first cooldown runs from game start.
		float remaining = lastCastTime - Time.time + data.cooldownTime;
		if( remaining >= 0)
			cooldownImg.fillAmount = remaining / data.cooldownTime;
		else
			cooldownImg.fillAmount = 0;

		if(!isDisable && GameManager.instance.player.GetComponent<PLayerController>().GetPlayerData().GetMana() < data.manaCost)
		{
			isDisable = true;
			icon.spriteName = data.icon + "_b";
		}
		else if(isDisable && GameManager.instance.player.GetComponent<PLayerController>().GetPlayerData().GetMana() >= data.manaCost)
		{
			isDisable = false;
			icon.spriteName = data.icon;
		}
	}

	bool CanRunSkill()
	{
		return lastCastTime + data.cooldownTime <= Time.time && !isDisable;
	}

	public void OnAttack()
	{
		if(CanRunSkill())
		{
			switch(data.type)
			{
			case SkillData.SKILL_TYPE.KNIGHT_SKILL1:
			case SkillData.SKILL_TYPE.ARCHER_SKILL1:
			case SkillData.SKILL_TYPE.MAGICIAN_SKILL1:
			case SkillData.SKILL_TYPE.ASSASSIN_SKILL1:
				// The cooldown restarts only when the controller reports that the cast happened.
				if(GameManager.instance.player.GetComponent<PLayerController>().OnSkill1Click(data.manaCost))
					lastCastTime = Time.time;

				break;
			case SkillData.SKILL_TYPE.KNIGHT_SKILL2:
			case SkillData.SKILL_TYPE.ARCHER_SKILL2:
			case SkillData.SKILL_TYPE.MAGICIAN_SKILL2:
			case SkillData.SKILL_TYPE.ASSASSIN_SKILL2:
				if(GameManager.instance.player.GetComponent<PLayerController>().OnSkill2Click(data.manaCost))
					lastCastTime = Time.time;
                                        
				break;
			}
		}
	}
}
