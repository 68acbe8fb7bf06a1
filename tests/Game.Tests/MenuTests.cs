// The menu jobs (splash to analytics) through the start's scenes, then the rules they rest on.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using T = PlayerData.PLAYER_TYPE;

public class MenuTests : TestGame
{
    /// <summary>
    /// Reads the text of the UILabel on the object that Find returns for this name; the tests use
    /// it to check what a screen shows.
    /// </summary>
    static string Text(string name)
    {
        return Find(name).GetComponent<UILabel>().text;
    }

    /// <summary>
    /// Saves the knight's stamina with a save time that lies the given number of seconds in the
    /// past, written in PlayerData.formatString, so the next PlayerData built for the knight
    /// measures recovery from that gap.
    /// </summary>
    static void StaminaSaved(int stamina, int secondsAgo)
    {
        PlayerPrefs.SetInt("KNIGHTStamina", stamina);
        PlayerPrefs.SetString("KNIGHTTime", DateTime.Now.AddSeconds(-secondsAgo).ToString(PlayerData.formatString));
    }

    [Theory]
    [InlineData("vi_VN", "Vietnamese", 1, "Chạm để bắt đầu")]
    [InlineData("ja_JP.UTF-8", "Japanese", 0, "タップしてスタート")]
    [InlineData("en_US.UTF-8", "English", 0, "Tap to start")]
    public void SplashSetsLanguageAndStartsOnATapAfterThreeSeconds(string lang, string language, int font, string start)
    {
        // The test expects Setup.Begin to choose the language from LANG; the finally block puts
        // the old value back even if Begin throws, so later tests see the process's own setting.
        string old = Environment.GetEnvironmentVariable("LANG");
        Environment.SetEnvironmentVariable("LANG", lang);
        try
        {
            Setup.Begin();
        }
        finally
        {
            Environment.SetEnvironmentVariable("LANG", old);
        }
        Assert.Equal(language, CustomLocalization.language);
        // Vietnamese is expected to use the splash's second font and the other languages the
        // first.
        Assert.Same(Find("Splash").GetComponent<Splash>().fonts[font], Splash.font);
        // A tap before three seconds have passed leaves the splash in place; only after the 3.1 s
        // wait does the start text show, and only then does a tap load the menu.
        Assert.StartsWith("[Splash]", Type("click Splash LoadLevel"));
        Assert.Contains(start, Type("wait 3.1"));
        // The menu is shown after its first frame, which fills the stamina label.
        string menu = Type("click Splash LoadLevel");
        Assert.StartsWith("[Menu1]", menu);
        // With fresh prefs the knight's stamina is full, so the label reads STAMINA_MAX over
        // STAMINA_MAX.
        Assert.Contains(PlayerData.STAMINA_MAX + "/" + PlayerData.STAMINA_MAX, menu);
    }

    [Fact]
    public void PlayStartsTheChosenFloorForOneStamina()
    {
        PlayerPrefs.SetInt("Floor", 3);
        Load("Menu1");
        Type("click MenuController OnPlayConfirm");
        // Three Adds stop at 3, the saved Floor, so the picker cannot go past the highest floor
        // reached; one Minus then leaves floor 2, the floor the Play scene is later checked to
        // start.
        for (int i = 0; i < 3; i++)
            Type("click SelectFloor Add");
        Assert.Equal("3", Text("Floor"));
        Type("click SelectFloor Minus");
        Type("click MenuController OnStartBattle");
        Assert.Null(Find("SelectFloor"));
        Assert.Contains("1 stamina.\n", Text("ConfirmText"));
        Assert.StartsWith("[Loading]", Type("click MenuController OnPlayClick"));
        Assert.StartsWith("[Play]", Type("wait 0.1"));
        Assert.Equal(2, GameManager.floor);
        // Ten stamina at the start minus the one that the confirm text names leaves 9.
        Assert.Equal(9, PlayerPrefs.GetInt("KNIGHTStamina"));
    }

    [Fact]
    public void LoadingShowsAGuideAndCyclingDotsThenLoadsTheScene()
    {
        Load("Menu1");
        Type("click MenuController OnPlayClick");
        LoadingController l = Find("LoadingController").GetComponent<LoadingController>();
        // Each LoadingDisplay adds a dot to the text and wraps to none after three, so four calls
        // after the first read give the expected cycle.
        string dots = l.loadingText.text + "|";
        for (int i = 0; i < 4; i++)
        {
            Host.Send(l.gameObject, "LoadingDisplay");
            dots += l.loadingText.text + "|";
        }
        Assert.Equal("Loading|Loading.|Loading..|Loading...|Loading|", dots);
        Assert.StartsWith("[Play]", Type("wait 0.1"));
        // The guide shown while loading is one of the localized texts guide1 to guide4.
        Assert.Contains(l.introText.text, Enumerable.Range(1, 4).Select(n => CustomLocalization.Get("guide" + n)));
    }

    [Fact]
    public void StaminaComesBackAfterTwentyMinutesAndNoneStopsPlay()
    {
        // 1530 s is one whole 20-minute cooldown (1,200 s) plus 330 s, so one stamina is back and
        // 870 s (14:30) are left on the clock.
        StaminaSaved(0, 1530);
        Load("Menu1");
        Assert.Equal("1/10", Text("Stamina"));
        Assert.StartsWith("14:", Text("StaminaTime"));
        Type("click MenuController OnPlayClick");
        // Play spends that one stamina, so the reloaded menu shows 0/10, the confirm opens no
        // floor picker and a click on Play stays on Menu1.
        Type("wait 0.1");
        Load("Menu1");
        Assert.Equal("0/10", Text("Stamina"));
        Type("click MenuController OnPlayConfirm");
        Assert.Null(Find("SelectFloor"));
        Assert.StartsWith("[Menu1]", Type("click MenuController OnPlayClick"));
    }

    [Fact]
    public void HeroChoiceShowsLockedCardsAndSwitchesTheHero()
    {
        // The archer is unlocked first so that the selection can switch to it; the still locked
        // cards show the floors that unlock them (15 and 30) and the third card's icon is black.
        new PlayerData(T.ARCHER).Unlock();
        Load("Menu1");
        Type("click BoardController OnHeroClick");
        ButtonHero[] cards = Find("HeroView").GetComponent<SelectHeroManager>().heroes;
        Assert.Contains("15", cards[1].description.text);
        Assert.Contains("30", cards[2].description.text);
        Type("click btSelect OnSelect");
        Assert.Equal(T.ARCHER, PlayerData.GetSelectedType());
        // Of the four hero models on the menu, only the second one, the archer's, stays active
        // after the switch.
        Assert.Equal(new[] { false, true, false, false }, PlayerProperties.instance.heroes.Select(h => h.gameObject.activeSelf));
        Assert.Equal(T.KNIGHT, cards[0].type);
        Assert.Equal(Color.black, cards[2].icon.color);
    }

    [Fact]
    public void HeroUpgradeSpendsCoinsAndGrowsStatsOrGivesTheNotice()
    {
        // The first upgrade takes 100 of the 200 coins and raises health to 112. The next price,
        // 125, is more than the 100 coins left, so the second click shows the need_money notice
        // and KNIGHTRank stays at 1.
        PlayerPrefs.SetInt("Coin", 200);
        Load("Menu1");
        Type("click PlayerProperties OnUpgrade");
        PlayerData d = PlayerProperties.instance.GetPlayerData();
        Assert.Equal(new[] { 1, 100, 112 }, new[] { d.GetUpgradeTime(), d.GetCoin(), (int)d.GetHealth() });
        Assert.Equal(125.ToString("n0"), Text("UpgradePrice"));
        Assert.Contains(CustomLocalization.Get("need_money"), Type("click PlayerProperties OnUpgrade"));
        Assert.Equal(1, PlayerPrefs.GetInt("KNIGHTRank"));
    }

    [Fact]
    public void SkillUpgradesNeedTheRankAndCoinsAndPreviewOnTheHero()
    {
        // At rank 3 the second skill's upgrade button stays hidden. Two upgrades take 1,100 of the
        // 1,500 coins and leave KNIGHT_SKILL1 at 2, whose next cost, 720, is more than the 400
        // left, so the third click shows the notice.
        PlayerPrefs.SetInt("KNIGHTRank", 3);
        PlayerPrefs.SetInt("Coin", 1500);
        Load("Menu1");
        Type("click BoardController OnSkillClick");
        BtSkillMenu[] s = Find("SkillView").GetComponent<UiSkillManager>().skills;
        Assert.False(s[1].btUpgrade.activeSelf);
        Type("click btUpgrade OnUpgrade");
        Type("click btUpgrade OnUpgrade");
        Assert.Equal(new[] { 2, 400 }, new[] { PlayerPrefs.GetInt("KNIGHT_SKILL1"), PlayerPrefs.GetInt("Coin") });
        Assert.Equal(720.ToString("n0"), s[0].cost.text);
        Assert.Contains(CustomLocalization.Get("need_money"), Type("click btUpgrade OnUpgrade"));
        Type("click Skill2 OnSkillClick");
        // Clicking the second skill's entry sets the knight model's State parameter to
        // Character.State.SKILL1.
        Assert.Equal((int)Character.State.SKILL1, PlayerProperties.instance.heroes[0].anim.GetInteger("State"));
    }

    [Fact]
    public void PotionPriceRisesAndFiveAtMost()
    {
        // Six health clicks buy only five potions, the cap. Together with one mana potion they
        // take 3,200 of the 5,000 coins, and the price shown for the next health potion has risen
        // to 1,200.
        PlayerPrefs.SetInt("Coin", 5000);
        Load("Menu1");
        Type("click BoardController OnItemClick");
        for (int i = 0; i < 6; i++)
            Type("click btBuyHealth OnBuy");
        Type("click btBuyMana OnBuy");
        Assert.Equal(new[] { 5, 1, 1800 }, new[] { PlayerPrefs.GetInt("HEALTH"), PlayerPrefs.GetInt("MANA"), PlayerPrefs.GetInt("Coin") });
        BtItemMenu h = Find("btBuyHealth").GetComponent<BtItemMenu>();
        Assert.Equal(1200.ToString("n0"), h.price.text);
        Assert.EndsWith("5/5", h.currentCount.text);
    }

    [Fact]
    public void CoinShopShowsStorePricesAndSaysAnUnpaidPurchaseFailed()
    {
        Load("Menu1");
        // The shop shows the store's own price for Coin100, and a purchase that is not paid
        // reports the failure and adds no coins.
        Assert.Contains(IAPManager.instance.listItem["Coin100"], Type("click MenuController OnClickShop"));
        Assert.Contains("Purchase failed", Type("click Iron IronClick"));
        Assert.Equal(0, PlayerPrefs.GetInt("Coin"));
    }

    [Fact]
    public void RankingLogsInAndListsScoresBestFirstWithTheLocalBest()
    {
        // On each line of fb.txt the second field is the score and the third the name, as the
        // ranking rows show them.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "fb.txt"), "111 9 Ann\n222 3 Bob\n");
        Load("Menu1");
        Type("click btLogin LoginClick");
        Type("wait 0.2");
        FaceBookManager.PostScore("2");
        // The score posted is 2, but the local row is expected to show 5, the saved best Floor.
        PlayerPrefs.SetInt("Floor", 5);
        Load("Menu1");
        Type("wait 1.2");
        Assert.Equal("Player", Text("PlayerName"));
        Assert.NotNull(PlayerProperties.instance.avatar.mainTexture);
        UIRank[] rows = Host.All.Select(g => g.GetComponent<UIRank>()).Where(r => r != null).ToArray();
        // The rows are sorted with the best score first; only the last word of each row's score
        // text is compared.
        Assert.Equal("1. Ann 9|2. Player 5|3. Bob 3", string.Join("|", rows.Select(r => r.rank.text + " " + r.name.text + " " + r.score.text.Split(' ').Last())));
        Assert.All(rows, r => Assert.NotNull(r.avatar.mainTexture));
    }

    [Fact]
    public void TabsSwitchTheViewAndHighlightTheLabel()
    {
        // Opening the Item tab and then the Hero tab leaves only the third view active and only
        // the third label yellow, so the later tab replaces the earlier one.
        Load("Menu1");
        Type("click BoardController OnItemClick");
        Type("click BoardController OnHeroClick");
        BoardController b = Find("BoardController").GetComponent<BoardController>();
        Assert.Equal(new[] { false, false, true, false }, b.detailViews.Select(v => v.activeSelf));
        Assert.Equal(new[] { false, false, true, false }, b.boardOptions.Select(l => l.color.Equals(Color.yellow)));
    }

    [Fact]
    public void AboutAndShopOpenAndScreensAndEventsAreLogged()
    {
        // The log is cleared first. The expected list shows that About and opening the shop log
        // nothing, buying one mana logs a Button event with the item name, and Play logs the Start
        // battle screen.
        GoogleAnalyticsV3.Logged.Clear();
        PlayerPrefs.SetInt("Coin", 200);
        Load("Menu1");
        Assert.Contains("About", Type("click MenuController ShowAbout"));
        Type("click MenuController OnClickShop");
        Assert.NotNull(Find("UIInApp"));
        Type("click BoardController OnItemClick");
        Type("click btBuyMana OnBuy");
        Type("click MenuController OnPlayClick");
        Assert.Equal(new[] { "screen Splash", "screen Menu", "event Button/Buy MANA/1/0", "screen Start battle" }, GoogleAnalyticsV3.Logged);
    }

    // ---- the rules ----

    [Theory]
    [InlineData(5, 600, 5, 600)]
    [InlineData(5, 3000, 7, 600)]
    [InlineData(9, 3000, 10, 0)]
    public void StaminaRecoversWholeCooldownsAndKeepsThePartOne(int stamina, int secondsAgo, int now, int rest)
    {
        // GetRestTime counts the seconds already spent in the current 1,200 s cooldown. For
        // example, 3,000 s is two whole cooldowns plus 600 s, so 5 becomes 7 with 600 kept. At 9
        // the cap of 10 stops the gain and the count drops to 0. Building the data a second time
        // checks that the saved state keeps the same part; the range allows one second for the
        // clock to move on.
        StaminaSaved(stamina, secondsAgo);
        PlayerData d = new PlayerData(T.KNIGHT);
        Assert.InRange(d.GetRestTime(), rest, rest + 1);
        Assert.Equal(now, d.GetStamina());
        d = new PlayerData(T.KNIGHT);
        Assert.InRange(d.GetRestTime(), rest, rest + 1);
        Assert.Equal(now, d.GetStamina());
    }

    [Fact]
    public void StaminaClockStartsWhenLeavingFull()
    {
        // The stamina was saved full 5,000 s ago. Spending one starts the count from now, so none
        // of the time spent full is turned into stamina.
        StaminaSaved(10, 5000);
        PlayerData d = new PlayerData(T.KNIGHT);
        Assert.True(d.DecreaseStamina(1));
        Assert.InRange(d.GetRestTime(), 0, 1);
        Assert.Equal(9, d.GetStamina());
    }

    [Theory]
    [InlineData(SkillData.SKILL_TYPE.KNIGHT_SKILL1, 2, 720, 62)]
    [InlineData(SkillData.SKILL_TYPE.ARCHER_SKILL2, 30, 118688, 150)]
    public void SkillLevelSetsCostAndMana(SkillData.SKILL_TYPE type, int rate, int cost, int mana)
    {
        // The skill's level is read from the pref named after its type; level 2 and level 30 are
        // expected to give these costs and mana.
        PlayerPrefs.SetInt(type.ToString(), rate);
        SkillData s = new SkillData(type);
        Assert.Equal(new[] { cost, mana }, new[] { s.upgradeCost, s.manaCost });
    }

    [Fact]
    public void SkillUpgradeStopsAtThirtyAndTheAssassinsSkillsGrow()
    {
        PlayerPrefs.SetInt("ASSASSIN_SKILL2", 29);
        SkillData s = new SkillData(SkillData.SKILL_TYPE.ASSASSIN_SKILL2);
        // From 29, the second upgrade cannot go past 30, and the saved level agrees with the data.
        s.Upgrade();
        s.Upgrade();
        Assert.Equal(new[] { 30, 30 }, new[] { s.rate, PlayerPrefs.GetInt("ASSASSIN_SKILL2") });
        Assert.EndsWith(" 250%", s.description);
        PlayerPrefs.SetInt("ASSASSIN_SKILL1", 10);
        Assert.Equal(0.7f, SkillData.GetDamge(SkillData.SKILL_TYPE.ASSASSIN_SKILL1), 4);
    }

    [Fact]
    public void PotionCapCountsHeldOnesAndShortCoinsBuyNothing()
    {
        // The cap counts the potions already held, so at five the buy fails. Using one makes room,
        // and that buy takes 1,000 coins and leaves 500, too few for the next one; after the
        // second use four are held.
        PlayerPrefs.SetInt("MANA", 5);
        PlayerPrefs.SetInt("Coin", 1500);
        Load("Menu1");
        ItemData p = new ItemData(ItemData.ItemID.MANA);
        Assert.False(p.OnBuy());
        p.Use();
        Assert.True(p.OnBuy());
        p.Use();
        Assert.False(p.OnBuy());
        Assert.Equal(new[] { 4, 500 }, new[] { PlayerPrefs.GetInt("MANA"), PlayerPrefs.GetInt("Coin") });
    }

    [Fact]
    public void PaidPurchasesAddTheirCoins()
    {
        PlayerPrefs.SetInt("Coin", 7);
        Load("Menu1");
        Type("click MenuController OnClickShop");
        // The paid state is switched off in the finally block so that a failing click cannot leave
        // it on for later tests.
        IAPManager.SetPaidForTest(true);
        try
        {
            Type("click Golden GoldenClick");
            Type("click Wood WoodClick");
        }
        finally
        {
            IAPManager.SetPaidForTest(false);
        }
        // The two purchases add 105,000 coins to the 7 already held, and the saved prefs and the
        // player data agree on the total.
        Assert.Equal(new[] { 105007, 105007 }, new[] { PlayerPrefs.GetInt("Coin"), PlayerProperties.instance.GetPlayerData().GetCoin() });
    }
}
