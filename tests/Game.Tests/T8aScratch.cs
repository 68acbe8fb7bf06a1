using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class T8aScratch : TestGame
{
    ITestOutputHelper o;
    public T8aScratch(ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void Dbg()
    {
        UnityEngine.Random.seed = 5;
        Load("Play");
        Host.Step();
        var p = GameManager.instance.player;
        Type("stick 0 1"); Host.Run(1.2f); Type("stick up");
        Type("stick 0 -1"); Host.Run(1.2f); Type("stick up");
        Enemy foe = Room.CreateEnemy(Enemy.ENEMY_TYPE.MAGE, p.transform.position + Vector3.forward * 5);
        for (int i = 0; i < 50; i++) { Host.Step(); o.WriteLine(Time.time + " foe " + foe.transform.position + " st " + foe.anim.GetInteger("State") + " hero " + p.transform.position + " hp " + ((PLayerController)p).GetPlayerData().GetHealth() + " bullets " + string.Join(",", Object.FindObjectsOfType<EnemyArrow>().Select(b => b.name + b.transform.position))); }
        foreach (var l in Host.Log) o.WriteLine(l);
    }
}
