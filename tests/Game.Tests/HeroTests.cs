// Each hero's attack and skills on a floor, the hero carried to the next floor, and the shadow clone.
using System;
using UnityEngine;
using Xunit;

public class HeroTests : TestGame
{
    /// <summary>
    /// A floor with the chosen hero (rank 5: mana for every skill) past the skill buttons' first
    /// cooldown (counted from time 0), and a 300-health enemy at the given offset from it.
    /// </summary>
    static PLayerController Floor(PlayerData.PLAYER_TYPE type, Vector3 at, out Enemy foe)
    {
        PlayerPrefs.SetInt("ChosenType", (int)type);
        PlayerPrefs.SetInt(type + "Rank", 5);
        Load("Play");
        Host.Run(40);
        PLayerController hero = (PLayerController)GameManager.instance.player;
        foe = Room.CreateEnemy(Enemy.ENEMY_TYPE.WARRIOR02, hero.transform.position + at);
        return hero;
    }

    static Action Skill(int i)
    {
        return () => Find("BtSkill#" + i).GetComponent<BtSkill>().OnAttack();
    }

    /// <summary>Health the foe lost while the action and what it started ran for the given time.</summary>
    static float Lost(Enemy foe, Action act, float seconds)
    {
        float before = foe.GetData().health;
        act();
        Host.Run(seconds);
        return before - foe.GetData().health;
    }

    [Theory]
    [InlineData(PlayerData.PLAYER_TYPE.KNIGHT, 2.5f)]
    [InlineData(PlayerData.PLAYER_TYPE.ARCHER, 3.5f)]
    [InlineData(PlayerData.PLAYER_TYPE.WIZARD, 3.5f)]
    [InlineData(PlayerData.PLAYER_TYPE.ASSASSIN, 4.5f)]
    public void Attack_and_both_skills_hurt_an_enemy(PlayerData.PLAYER_TYPE type, float skill2Time)
    {
        Enemy foe;
        PLayerController hero = Floor(type, Vector3.forward * 1.5f, out foe);
        Assert.True(Lost(foe, () => Type("click Player OnNormalAttackClick"), 0.7f) > 0);
        // Skill 2 first: its area is gone before skill 1 (the clones live 10 s) is measured.
        Assert.True(Lost(foe, Skill(2), skill2Time) > 0);
        hero.EffectItem(TresureController.TRESTURE_VALUE.MANA);
        Host.Step();
        Assert.True(Lost(foe, Skill(1), 1.5f) > 0);
        Assert.False(foe.IsDead());
    }

    [Fact]
    public void A_skill_without_enough_mana_or_in_its_cooldown_does_nothing()
    {
        Enemy foe;
        PLayerController hero = Floor(PlayerData.PLAYER_TYPE.KNIGHT, Vector3.forward * 1.5f, out foe);
        PlayerData d = hero.GetPlayerData();
        Assert.True(Lost(foe, Skill(1), 1.5f) > 0);
        float mana = d.GetMana();
        Assert.True(mana < new SkillData(SkillData.SKILL_TYPE.KNIGHT_SKILL2).manaCost);
        Assert.Equal(0, Lost(foe, Skill(2), 1.5f));
        Assert.True(d.GetMana() > mana);
        hero.EffectItem(TresureController.TRESTURE_VALUE.MANA);
        Host.Step();
        Assert.Equal(0, Lost(foe, Skill(1), 1.5f));
        Assert.Equal(d.GetManaMax(), d.GetMana());
    }

    /// <summary>
    /// The critical is carried too. Floor 5 also unlocks the archer, whose copy on the reveal panel
    /// must not take the hero's place.
    /// </summary>
    [Fact]
    public void The_next_floor_makes_the_player_with_the_carried_level_and_critical()
    {
        PlayerPrefs.SetInt("KNIGHTRank", 5);
        GameManager.floor = 4;
        Load("Play");
        Host.Step();
        PLayerController hero = (PLayerController)GameManager.instance.player;
        hero.GetPlayerData().IncreaseExp(100);
        hero.transform.position = GameObject.FindGameObjectWithTag("Gate").transform.position;
        Host.Run(4);
        PLayerController next = (PLayerController)GameManager.instance.player;
        Assert.Equal(5, GameManager.floor);
        Assert.NotNull(Find("UIUnlock"));
        Assert.IsType<KnightController>(next);
        Assert.NotSame(hero, next);
        Assert.Equal(2, next.GetPlayerData().GetLevel());
        Assert.Equal(2f, next.GetPlayerData().GetCritical(), 3);
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<BtSkill>().Length);
    }

    [Fact]
    public void A_shadow_clone_walks_to_an_enemy_lets_it_go_and_despawns()
    {
        Enemy foe;
        PLayerController hero = Floor(PlayerData.PLAYER_TYPE.ASSASSIN, Vector3.right * 4, out foe);
        Assert.True(Lost(foe, Skill(1), 3f) > 0);
        Transform clone = Find("ShadowClone").transform;
        // The anchor (the hero) comes beside the clone and the enemy goes beyond its reach.
        hero.transform.position = clone.position + Vector3.back;
        foe.transform.position = clone.position + Vector3.left * 10;
        Host.Run(7.5f);
        Assert.False(clone.gameObject.activeSelf);
    }

    /// <summary>A turned box meets what lies in its real turn.</summary>
    [Fact]
    public void A_slanted_lightning_hurts_the_enemy_in_front_and_not_one_beside_the_strip()
    {
        Quaternion turn = Quaternion.Euler(0, 120, 0);
        Enemy front;
        PLayerController hero = Floor(PlayerData.PLAYER_TYPE.WIZARD, turn * Vector3.forward * 0.9f, out front);
        hero.transform.Find("Model").rotation = turn;
        Enemy beside = Room.CreateEnemy(Enemy.ENEMY_TYPE.WARRIOR02, hero.transform.position + turn * new Vector3(1.6f, 0, 3));
        float health = beside.GetData().health;
        Assert.True(Lost(front, Skill(1), 0.6f) > 0);
        Assert.Equal(health, beside.GetData().health);
    }
}
