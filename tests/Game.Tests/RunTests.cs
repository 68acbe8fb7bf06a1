// The run around a floor: boss room, next floor, pause and game over, unlocks, save and resume, the
// guide and the effect helpers, played through the start's scenes.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests : TestGame
{
    static GameManager Gm { get { return GameManager.instance; } }

    static PLayerController Hero { get { return (PLayerController)Gm.player; } }

    static GameObject Boss { get { return DungeonGenerator.instance.bossRoom; } }

    /// <summary>
    /// The tests read 110 degrees on the right door as open and 0 as shut.
    /// </summary>
    static float DoorAngle { get { return Boss.transform.Find("Gate/RightDoor").localEulerAngles.y; } }

    /// <summary>Walks the hero onto a spot (as the stick would) and lets one frame run.</summary>
    static void Walk(Vector3 pos)
    {
        // The hero is placed on the spot directly, and one frame lets the triggers and room checks
        // react.
        Hero.transform.position = pos;
        Host.Step();
    }

    /// <summary>Enters the boss room and skips the cutscene once the King stands; returns the King.</summary>
    static SkeKing MeetKing()
    {
        // Four seconds lets the boss room's cutscene run until the King stands; the skip then ends
        // the cutscene.
        Walk(Boss.transform.position + Boss.transform.forward * 1.5f);
        Host.Run(4);
        Type("click GameManager SkipCamera");
        return Object.FindObjectOfType<SkeKing>();
    }

    [Fact]
    public void BossRoom_CutsceneShutsDoor_SkipSummons_KingDropsChestAndOpensDoor()
    {
        Load("Play");
        // The boss gate starts open; entering the room runs the cutscene, which hides the game
        // view, shows the skip button and shuts the door, with the King as the only enemy so far.
        Assert.Equal(110, DoorAngle, 1);
        Walk(Boss.transform.position);
        Host.Run(4);
        Assert.False(Gm.gameView.activeSelf);
        Assert.True(Gm.btSkip.activeSelf);
        Assert.Equal(0, DoorAngle, 1);
        SkeKing king = Object.FindObjectOfType<SkeKing>();
        Assert.Single(Gm.enemiesList);
        Type("click GameManager SkipCamera");
        Assert.True(Gm.gameView.activeSelf);
        // Skipping summons 3 + floor more enemies besides the King, so floor 1 has five.
        Assert.Equal(1 + 3 + GameManager.floor, Gm.enemiesList.Count);
        king.GetHit(10000);
        // After the King dies, the chest appears within 1.5 s while the view is still hidden; the
        // door opens a second later, and the view returns 0.6 s after that.
        Host.Run(1.5f);
        Assert.NotNull(Object.FindObjectOfType<TresureController>());
        Assert.False(Gm.gameView.activeSelf);
        Host.Run(1);
        Assert.Equal(110, DoorAngle, 1);
        Host.Run(0.6f);
        Assert.True(Gm.gameView.activeSelf);
    }

    [Fact]
    public void King_HurtCleavesAndKnocksDown_SpecialRaisesArmsQuarterSecondApart()
    {
        Load("Play");
        SkeKing king = MeetKing();
        foreach (Enemy e in Gm.enemiesList.ToArray())
            if (e != king)
                e.GetHit(10000);
        // With the other enemies dead only the King can strike, and the 350 damage comes before
        // the cleave that the test waits for.
        king.GetHit(350);
        float health = 0;
        Vector3 at = Hero.transform.position;
        _CameraShake shake = Find("Main Camera").GetComponent<_CameraShake>();
        // Health is read before each step, so when the camera first shakes it holds the value just
        // before that hit; the 300-frame limit stops a test that never sees a shake.
        for (int i = 0; i < 300 && shake.shakeCount == 0; i++)
        {
            health = Hero.GetPlayerData().GetHealth();
            Host.Step();
        }
        Assert.NotNull(Find("Landing1"));
        Assert.Equal(health - 20, Hero.GetPlayerData().GetHealth());
        Host.Run(1);
        // The cleave also knocks the hero more than 2 units away; he is walked back before the
        // special attack.
        Assert.True(Vector3.Distance(at, Hero.transform.position) > 2);
        Walk(at);
        Host.Run(0.5f);
        king.SpecialAttack();
        Host.Run(1.4f);
        Assert.Single(Object.FindObjectsOfType<ZomebieArm>());
        Host.Run(1.2f);
        // One arm is up 1.4 s into the special attack, and five are up 1.2 s later.
        Assert.Equal(5, Object.FindObjectsOfType<ZomebieArm>().Length);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Gate_SavesCoinsAndPostsBestFloor_NextFloorKeepsHeroLevelAndHealth(bool skip)
    {
        Load("Menu1");
        // The login makes the gate's best-floor post land in fb.txt, which is checked at the end.
        Type("click btLogin LoginClick");
        Type("wait 1");
        Load("Play");
        PlayerData d = Hero.GetPlayerData();
        d.IncreaseExp(150);
        Hero.GetHit(30);
        d.AddCoin(7);
        int level = d.GetLevel();
        float health = d.GetHealth();
        Walk(DungeonGenerator.instance.gate.transform.Find("Gate").position);
        Host.Step();
        // Stepping on the gate at once saves the 7 coins as GameCoin and the best floor, 2, and
        // offers the skip; skipping and waiting 3 s are both expected to load the next floor with
        // the same level, health and coins.
        Assert.Equal(7, PlayerPrefs.GetInt("GameCoin"));
        Assert.Equal(2, GameManager.GetHighestFloor());
        Assert.True(Gm.btSkip.activeSelf);
        Type(skip ? "click GameManager SkipCamera" : "wait 3");
        Host.Step();
        Assert.Equal("Play", Application.loadedLevelName);
        Assert.Equal(2, GameManager.floor);
        Assert.Equal(7, Gm.coin);
        Assert.Equal(level, Hero.GetPlayerData().GetLevel());
        Assert.Equal(health, Hero.GetPlayerData().GetHealth());
        Assert.Contains(" 2 ", File.ReadAllText(Path.Combine(Application.persistentDataPath, "fb.txt")));
    }

    [Fact]
    public void Pause_Resume_GameOverShowsRun_RetryStartsFloorOneAfresh_QuitEndsContinue()
    {
        Load("Play");
        Type("key Escape");
        Assert.NotNull(Find("PauseView"));
        Assert.Equal(0, Time.timeScale);
        Type("click GameManager OnPauseClick");
        Assert.Null(Find("PauseView"));
        Assert.Equal(1, Time.timeScale);
        // The hero is walked into the first room so that killing its first enemy counts one kill
        // before he dies.
        Walk(Block.GetPosition(DungeonGenerator.instance.listRoom[0].left, DungeonGenerator.instance.listRoom[0].top));
        Gm.enemiesList[0].GetHit(10000);
        AdManager.Logged.Clear();
        Hero.GetHit(10000);
        string screen = Type("show");
        Assert.Contains("Game Over", screen);
        Assert.Equal("1", Find("KillCount").GetComponent<UILabel>().text);
        Assert.Equal("1", Find("GameStatistic").transform.Find("Floor").GetComponent<UILabel>().text);
        Assert.Equal(Gm.coin.ToString(), Find("GameStatistic").transform.Find("Coin").GetComponent<UILabel>().text);
        Assert.Contains("ShowAdvertising", AdManager.Logged);
        // The floor is set to 3 before Retry to show that Retry starts again from floor 1 and does
        // not keep the floor.
        GameManager.floor = 3;
        Type("click GameManager Retry");
        Host.Step();
        Assert.Equal(1, GameManager.floor);
        Assert.Equal(0, GameManager.killCount);
        Assert.Equal(100, Hero.GetPlayerData().GetHealth());
        Type("pause");
        // Going to the background marks a run that can be continued; quitting to the menu clears
        // the mark.
        Assert.Equal(1, PlayerPrefs.GetInt("continue"));
        Type("click GameManager OnQuitClick");
        Assert.Equal("Menu1", Application.loadedLevelName);
        Assert.Equal(0, PlayerPrefs.GetInt("continue"));
    }

    [Theory]
    [InlineData(5, PlayerData.PLAYER_TYPE.ARCHER)]
    [InlineData(15, PlayerData.PLAYER_TYPE.WIZARD)]
    [InlineData(30, PlayerData.PLAYER_TYPE.ASSASSIN)]
    public void ReachingFloor_UnlocksItsHeroWithRevealPanel(int floor, PlayerData.PLAYER_TYPE type)
    {
        // The heroes before the target in the enum are unlocked first, so only the target's unlock
        // is due on this floor.
        for (PlayerData.PLAYER_TYPE t = PlayerData.PLAYER_TYPE.ARCHER; t < type; t++)
            PlayerPrefs.SetInt(t + "Unlock", 1);
        GameManager.floor = floor;
        Load("Play");
        Assert.Equal(GameManager.GAME_STATE.UNLOCK, Gm.state);
        Assert.False(PlayerData.IsUnlock(type));
        // The hero is unlocked only 1.5 s after the load. OnBack has no effect until three more
        // seconds have passed; after that it closes the panel and the game goes on, and a reload
        // with the hero already unlocked starts straight in PLAY.
        Host.Run(1.5f);
        Assert.True(PlayerData.IsUnlock(type));
        Type("click UIUnlock OnBack");
        Assert.NotNull(Find("UIUnlock"));
        Host.Run(3);
        Type("click UIUnlock OnBack");
        Assert.Null(Find("UIUnlock"));
        Assert.Equal(GameManager.GAME_STATE.PLAY, Gm.state);
        Load("Play");
        Assert.Equal(GameManager.GAME_STATE.PLAY, Gm.state);
    }

    /// <summary>What a resume must bring back: hero, map, gate, boss room and enemies.</summary>
    static string Floor()
    {
        DungeonGenerator dg = DungeonGenerator.instance;
        PlayerData d = Hero.GetPlayerData();
        // Builds one string from the floor's state: the hero, the number of blocks and of open
        // blocks, the rooms, the gate and boss room positions, and the enemies in both lists. Two
        // floors with equal strings count as the same floor.
        return string.Join(" ", GameManager.floor, Hero.transform.position, d.GetLevel(), d.GetHealth(), Gm.coin,
            dg.matrixBlock.Sum(c => c.Count(b => b != null)), dg.matrixBlock.Sum(c => c.Count(b => b != null && b.isOpen)),
            dg.listRoom.Count, dg.gate.transform.position, Boss.transform.position, Gm.enemiesList.Count + Gm.dataList.Count);
    }

    static void Continue()
    {
        Load("Menu1");
        Assert.NotNull(Find("ContinueView"));
        Type("click MenuController OnContinue");
        // Two frames pass before the loaded scene is PlayResume.
        Host.Step();
        Host.Step();
        Assert.Equal("PlayResume", Application.loadedLevelName);
    }

    [Fact]
    public void Background_SavesFloor_ContinueRebuildsIt_ClosedRoomBarsDoors_CoinsKeptOnQuit()
    {
        Load("Play");
        Rectangle room = DungeonGenerator.instance.listRoom[0];
        Walk(Block.GetPosition(room.left, room.top));
        Gm.enemiesList[0].GetHit(10000);
        Type("pause");
        // The background save writes the map file that Continue reads back.
        Assert.True(File.Exists(MapSaver.GetFileDir()));
        string saved = Floor();
        Continue();
        Assert.Equal(saved, Floor());
        Rectangle closed = DungeonGenerator.instance.listRoom.First(r => r.isCloseRoom);
        Walk(Block.GetPosition(closed.left, closed.top));
        // Walking into a closed room puts one BlockGate on each of its doors.
        Assert.Equal(closed.listDoor.Count, Host.All.Count(g => g.name == "BlockGate"));
        Host.Run(0.5f);
        Gm.enemiesList.Last().GetHit(10000);
        int coin = Hero.GetPlayerData().GetCoin();
        Type("click GameManager OnQuitClick");
        // The coins from the kills are more than zero, and quitting saves them to the Coin pref.
        Assert.True(coin > 0);
        Assert.Equal(coin, PlayerPrefs.GetInt("Coin"));
    }

    /// <summary>
    /// The start ends the game as Unity does, destroying the floor, so the hero saves the
    /// coins he picked up (given here as the last line is typed).
    /// </summary>
    [Fact]
    public void CoinsPickedUpBeforeABackgroundSave_AreKeptWhenTheProgramEnds()
    {
        System.Console.SetOut(TextWriter.Null);
        // Console input is replaced with these lines, so Program.Main plays the start from the
        // splash to a background save; the 7 coins are added just before "pause" is read.
        System.Console.SetIn(new Typing(() => Hero.GetPlayerData().AddCoin(7), "wait 3.5", "click Splash LoadLevel",
            "click MenuController OnPlayConfirm", "click MenuController OnStartBattle", "click MenuController OnPlayClick", "wait 1", "pause"));
        Program.Main();
        // What Continue in the next run reads.
        Assert.Equal(7, PlayerPrefs.GetInt("Coin"));
    }

    /// <summary>Typed lines for the start; the action runs before the last one is read.</summary>
    sealed class Typing : TextReader
    {
        readonly System.Action last;
        readonly Queue<string> lines;

        public Typing(System.Action last, params string[] lines)
        {
            this.last = last;
            this.lines = new Queue<string>(lines);
        }

        public override string ReadLine()
        {
            // The action runs once, when only the last line is left and before it is returned;
            // after that, null ends the input.
            if (lines.Count == 1)
                last();
            return lines.Count > 0 ? lines.Dequeue() : null;
        }
    }

    [Fact]
    public void Continue_InTheBossFight_BringsBackHurtKingBehindShutDoor()
    {
        Load("Play");
        // The King is hurt by 100 during the fight before the save.
        MeetKing().GetHit(100);
        Host.Run(1);
        Type("pause");
        Continue();
        Assert.Equal(110, DoorAngle, 1);
        Host.Run(1);
        SkeKing king = Object.FindObjectOfType<SkeKing>();
        // After the continue the door first reads open. A second later it is shut, the King is
        // back with 400 health and the game view is shown, with no cutscene camera left 4 s later.
        Assert.Equal(400, king.GetData().health);
        Assert.Equal(0, DoorAngle, 1);
        Assert.True(Gm.gameView.activeSelf);
        Host.Run(4);
        Assert.Null(Find("Camera"));
    }

    [Fact]
    public void Guide_OfferedOnFirstFloorOnly_OkShowsTheGuides()
    {
        Load("Play");
        // The guide offer appears within two seconds on this floor, and its OK shows the move text
        // and the dash and map guides.
        Type("wait 2");
        Assert.NotNull(Find("GuideConfirm"));
        Type("click GameManager GuideOK");
        Assert.Null(Find("GuideConfirm"));
        Assert.Contains("Move", Type("show"));
        Assert.NotNull(Find("DashGuide"));
        Assert.NotNull(Find("MapGuide"));
        Load("Play");
        Type("wait 3");
        // A second load of Play does not offer the guide again within three seconds.
        Assert.Null(Find("GuideConfirm"));
    }

    [Fact]
    public void EffectHelpers_TurnSplashCamera_AndRunBossSummoningEffect()
    {
        Transform cam = Find("SplashCamera").transform;
        Vector3 from = cam.position;
        Host.Run(1);
        Assert.NotEqual(from, cam.position);
        // The splash camera moves but stays at the same distance from the origin, to three
        // decimals, so it turns around the origin.
        Assert.Equal(from.magnitude, cam.position.magnitude, 3);
        Load("Play");
        Walk(Boss.transform.position);
        Host.Run(2.5f);
        // Entering the boss room turns its effect and plays the Landing1 effect, whose dust is
        // drawn on sorting layer 1.
        Assert.True(Boss.transform.Find("Effect").localEulerAngles.y > 10);
        GameObject land = Find("Landing1");
        Vector3 at = land.transform.position;
        Assert.True(land.particleSystem.isPlaying);
        Assert.Equal(1, land.transform.Find("Dust").particleSystem.renderer.sortingLayerID);
        Host.Run(0.5f);
        // Landing1 moves while it plays. About 1.1 s in, the particles have stopped and its
        // translate component is off; it is hidden a second later and destroyed within three more
        // seconds.
        Assert.NotEqual(at, land.transform.position);
        Host.Run(0.6f);
        Assert.True(land.particleSystem.isStopped);
        Assert.False(land.GetComponent<CFX3_Demo_Translate>().enabled);
        Host.Run(1);
        Assert.False(land.activeSelf);
        Host.Run(3);
        Assert.Null(Find("Landing1"));
    }
}
