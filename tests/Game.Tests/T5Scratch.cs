using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class T5Scratch : TestGame
{
    ITestOutputHelper o;
    public T5Scratch(ITestOutputHelper o) { this.o = o; }
    void Watch(PLayerController hero, Enemy foe, Action a, float s)
    {
        a();
        for (float t = 0; t < s; t += 1/30f) { Host.Step(); o.WriteLine(Time.time + " " + foe.GetData().health + " " + foe.transform.position + " " + hero.transform.position + " st" + hero.anim.GetInteger("State") + " mp" + hero.GetPlayerData().GetMana()+" hp" + hero.GetPlayerData().GetHealth()); }
    }
    [Theory]
    [InlineData(0)][InlineData(1)][InlineData(2)][InlineData(3)]
    public void Dbg(int type)
    {
        PlayerPrefs.SetInt("ChosenType", type);
        PlayerPrefs.SetInt((PlayerData.PLAYER_TYPE)type + "Rank", 5);
        Load("Play");
        Host.Run(40);
        PLayerController hero = (PLayerController)GameManager.instance.player;
        Enemy foe = Room.CreateEnemy(Enemy.ENEMY_TYPE.WARRIOR02, hero.transform.position + Vector3.right * 1.5f);
        o.WriteLine("ATTACK");
        Watch(hero, foe, () => Type("click Player OnNormalAttackClick"), 0.7f);
        o.WriteLine("SKILL2");
        Watch(hero, foe, () => Find("BtSkill#2").GetComponent<BtSkill>().OnAttack(), 4.5f);
        hero.EffectItem(TresureController.TRESTURE_VALUE.MANA);
        o.WriteLine("SKILL1");
        Watch(hero, foe, () => Find("BtSkill#1").GetComponent<BtSkill>().OnAttack(), 1.5f);
        foreach (var l in Host.Log) o.WriteLine(l);
    }
}
