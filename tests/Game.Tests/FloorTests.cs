// Jobs 13-17, 19, 20, 26 and 28 (issue 8) on floor 1 of the start's Play scene, the map and combat
// rules they rest on, and issue 6 mends 4, 5 and 8.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class FloorTests : TestGame
{
    /// <summary>Floor 1 generated from the seed, with the hero placed and started.</summary>
    static PLayerController Play(int seed = 5)
    {
        UnityEngine.Random.seed = seed;
        Load("Play");
        Host.Step();
        return (PLayerController)GameManager.instance.player;
    }

    static DungeonGenerator Map
    {
        get { return DungeonGenerator.instance; }
    }

    [Fact]
    public void A_floor_has_its_gate_and_boss_rooms_outside_doors_and_the_hero_on_a_far_road()
    {
        PLayerController hero = Play();
        Vector3 p = hero.transform.position;
        Assert.Equal("road", Map.matrixBlock[(int)(p.x / 5)][(int)(-p.z / 5)].tag);
        Assert.True(Vector3.Distance(GameObject.FindGameObjectWithTag("Gate").transform.position, p) >= 50);
        foreach (GameObject room in new[] { Map.gate, Map.bossRoom })
        {
            Vector3 door = room.transform.position - room.transform.forward * 10;
            Block b = Map.matrixBlock.SelectMany(r => r).Where(k => k != null && k.tag == "door")
                .OrderBy(k => Vector3.Distance(k.GetPosition(), door)).First();
            Assert.True(Vector3.Distance(b.GetPosition(), door) <= 5.01f);
        }
    }

    /// <summary>Seeds whose floors split in two before the fallback hall was mended (issue 6: 4, 5).</summary>
    [Theory]
    [InlineData(812)]
    [InlineData(895)]
    [InlineData(424)]
    [InlineData(513)]
    public void Every_road_and_room_cell_of_a_floor_is_connected(int seed)
    {
        Play(seed);
        int[][] m = Map.matrix;
        List<int> all = Enumerable.Range(0, 625).Where(i => m[i / 25][i % 25] > 0).ToList();
        HashSet<int> seen = new HashSet<int> { all[0] };
        Queue<int> q = new Queue<int>(seen);
        while (q.Count > 0)
        {
            int c = q.Dequeue();
            foreach (int n in new[] { c - 25, c + 25, c % 25 > 0 ? c - 1 : -1, c % 25 < 24 ? c + 1 : -1 })
                if (n >= 0 && n < 625 && m[n / 25][n % 25] > 0 && seen.Add(n))
                    q.Enqueue(n);
        }
        Assert.Equal(all.Count, seen.Count);
    }
}
