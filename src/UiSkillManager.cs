/*
 * Each time the panel is enabled, it sets up the two skill buttons for the selected player type.
 * Each button gets a skill and the matching entry of PlayerProperties.instance.heroes.
 */
using UnityEngine;

public class UiSkillManager : MonoBehaviour
{
    public BtSkillMenu[] skills;

	// Use this for initialization
	void OnEnable ()
    {
        InitSkill();	
	}

    public void InitSkill()
    {
        // The skills array must hold at least two buttons. Each type uses slots 0 and 1.
        PlayerData.PLAYER_TYPE type = PlayerData.GetSelectedType();

        // The type picks the hero index: KNIGHT 0, ARCHER 1, WIZARD 2, ASSASSIN 3. A type not
        // listed leaves both buttons as they were.
        switch(type)
        {
            case PlayerData.PLAYER_TYPE.KNIGHT:
                skills[0].Init(new SkillData(SkillData.SKILL_TYPE.KNIGHT_SKILL1), PlayerProperties.instance.heroes[0]);
                skills[1].Init(new SkillData(SkillData.SKILL_TYPE.KNIGHT_SKILL2), PlayerProperties.instance.heroes[0]);
                break;
            case PlayerData.PLAYER_TYPE.ARCHER:
                skills[0].Init(new SkillData(SkillData.SKILL_TYPE.ARCHER_SKILL1), PlayerProperties.instance.heroes[1]);
                skills[1].Init(new SkillData(SkillData.SKILL_TYPE.ARCHER_SKILL2), PlayerProperties.instance.heroes[1]);
                break;
            case PlayerData.PLAYER_TYPE.WIZARD:
                skills[0].Init(new SkillData(SkillData.SKILL_TYPE.MAGICIAN_SKILL1), PlayerProperties.instance.heroes[2]);
                skills[1].Init(new SkillData(SkillData.SKILL_TYPE.MAGICIAN_SKILL2), PlayerProperties.instance.heroes[2]);
                break;
            case PlayerData.PLAYER_TYPE.ASSASSIN:
                skills[0].Init(new SkillData(SkillData.SKILL_TYPE.ASSASSIN_SKILL1), PlayerProperties.instance.heroes[3]);
                skills[1].Init(new SkillData(SkillData.SKILL_TYPE.ASSASSIN_SKILL2), PlayerProperties.instance.heroes[3]);
                break;
        }
    }
}
