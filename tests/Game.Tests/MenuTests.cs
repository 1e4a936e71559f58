// The Menu (Splash to Menu, tank and stake, shop, timed gold, sound, texts, navigation, gold
// counter, animations), each through the host's Menu builder; then the rules they rest on:
// DailyBonus's days, AddGoldPreHour's countdown, Select's ends, MultiplayerStartChecker's rule,
// BackButton's shop rule, SwitchScene's return.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test sets up its state through prefs lines given to Menu or Play.Fresh, drives the scene
/// with taps, key presses and waits, then reads Play.Screen, Play.Find and static fields such as
/// Player.gold.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// A prefs line, name then type then value; with it the Splash goes on to the Menu rather than
    /// the Tutorial.
    /// </summary>
    internal const string Done = "tutorial int 1";

    /// <summary>A fresh start in the Menu with these prefs lines, a few frames in.</summary>
    internal static void Menu(params string[] prefs)
    {
        // The lambda gets the prefs file and writes one line per entry; with no lines the file is
        // written empty.
        Play.Fresh("Menu", f => File.WriteAllLines(f, prefs));
        // 0.1 s of play lets the Menu run its first frames before a test reads it.
        Play.Wait(0.1f);
    }
    /// <summary>The program again, on the prefs saved so far.</summary>
    internal static void Restart()
    {
        // PLAYERPREFS names the prefs file; its lines become the new start's prefs, so only what
        // was saved carries over.
        var saved = File.ReadAllLines(Environment.GetEnvironmentVariable("PLAYERPREFS"));
        Menu(saved);
    }
    /// <summary>
    /// On turns a null from Play.Find, as for a hidden object, into false; Text on such a name
    /// throws.
    /// </summary>
    internal static bool On(string name) => Play.Find(name) != null;
    internal static string Text(string name) => Play.Find(name).GetComponent<Text>().text;
    /// <summary>What the screen shows for the object: its line of `show` after the position.</summary>
    internal static string Shows(string name) =>
        Play.Screen.Split('\n').First(l => l.StartsWith(name + " (") || l.Contains("/" + name + " (")).Split(") ", 2)[1];
    /// <summary>
    /// The default 0.1 s suits plain buttons; sliding panels and scrolls are tapped with 0.3 or 0.6
    /// s.
    /// </summary>
    internal static void Tap(string name, float wait = 0.1f) { Play.Do("click " + name); Play.Wait(wait); }
    /// <summary>
    /// One 1/60 s step gives the escape key a frame to act on.
    /// </summary>
    static void Escape() { Play.Do("key escape"); Play.Wait(1 / 60f); }
    /// <summary>Runs act with the system's culture set to this one.</summary>
    static void InCulture(string culture, Action act)
    {
        // The culture is put back in finally, so a failing assertion inside act leaves later tests
        // in the culture they began in.
        var was = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        try { act(); }
        finally { CultureInfo.CurrentCulture = was; }
    }

    /// <summary>
    /// The SoundManager made in the Splash's first frame survives the load of the Menu, and the
    /// Menu adds no second one.
    /// </summary>
    [Fact]
    public void SplashOpensTheMenuOnceTheTutorialIsDone()
    {
        Play.Fresh("Splash", f => File.WriteAllText(f, Done));
        Play.Wait(1 / 60f);
        var sound = SoundManager.instance;
        Play.Wait(0.1f);
        Assert.Equal("Menu", Engine.sceneName);
        Assert.Same(sound, Assert.Single(UnityEngine.Object.FindObjectsOfType<SoundManager>()));
    }

    [Fact]
    public void TankAndStakeChoiceMoveAndGateThePlayButton()
    {
        // With 200 gold and only tank 0 owned, stake index 1 is affordable, index 2 is not, and
        // tank 1 is not owned.
        Menu(Done, "started int 1", "gold int 200", "ownedt0 int 1");
        Tap("MultiplayerBtn", 0.6f);
        Assert.Equal(1, SelectMap.selectedIndex); // the highest stake 200 allows
        Assert.True(On("Play"));
        // Moving to the unowned tank 1 swaps Play for StakeShopBtn, and the scroll slides to x -75
        // for index 1.
        Tap("TankChoiceNext", 0.6f);
        Assert.Equal(1, Tank.selected1);
        Assert.Equal(-75, Play.Find("TankChoiceScroll").transform.localPosition.x, 1);
        Assert.False(On("Play"));
        Assert.True(On("StakeShopBtn"));
        // A 300-pixel drag to the right steps back to tank 0, which is saved as the tank1 pref and
        // brings Play back.
        Play.Do("mouse 500 300", "down TankChoiceDrag", "mouse 800 300");
        Play.Wait(0.1f);
        Play.Do("up TankChoiceDrag");
        Play.Wait(0.6f);
        Assert.Equal(0, Tank.selected1);
        Assert.Equal(0, PlayerPrefs.GetInt("tank1"));
        Assert.True(On("Play"));
        // Index 2 costs more than 200 gold allows, so Play hides; stepping back to 1 shows it
        // again.
        Tap("StakeChoiceNext");
        Assert.Equal(2, SelectMap.selectedIndex);
        Assert.False(On("Play"));
        Tap("StakeChoicePrev");
        Assert.True(On("Play"));
        Tap("Play"); // the search screen shows the stake chosen
        Assert.Equal("¢100", Text("Stake"));
    }

    [Fact]
    public void ShopSellsWeaponsAndTanksForGold()
    {
        // From 4050 gold, a weapon costs 50, leaving 4000. Tank 2's price of 6000 is refused with
        // the gold unchanged, and tank 1 then takes all 4000.
        Menu(Done, "started int 1", "gold int 4050", "ownedt0 int 1");
        Tap("ShopBtn");
        Tap("BuyWeapon");
        Assert.Equal(4000, Player.gold);
        Assert.Equal("1", Text("WeaponOwned"));
        Play.Do("click TankShopNext", "click TankShopNext");
        Tap("BuyTank");
        Assert.Equal("6000", Text("TankPrice"));
        Assert.Equal(4000, Player.gold);
        Assert.False(Player.IsTankOwned(2));
        Tap("TankShopPrev");
        Tap("BuyTank");
        Assert.Equal(0, Player.gold);
        Assert.True(Player.IsTankOwned(1));
        Assert.True(On("TankOwned"));
        // Reopening the shop redraws the row: tank 1, now owned, shows in colour, and unowned tank
        // 2 is greyed.
        Tap("ShopBack");
        Tap("ShopBtn");
        Assert.Equal("image tank1", Shows("TankShop1"));
        Assert.Equal("image tank2 grey", Shows("TankShop2"));
    }

    [Fact]
    public void DailyBonusHalfHourlyGoldAndTheStarterKitOffer()
    {
        // With no dailytime pref this is a first day, so the panel shows Day1 and gives weapons 2
        // and 3; the timer starts one second short of 10800.
        Menu(Done, "timer float 10799");
        Assert.True(On("DailyBonusPanel"));
        Assert.Equal("image Day1", Shows("Day1"));
        Assert.Equal(new[] { 0, 0, 1, 1, 0 }, Player.weaponsOwned);
        Assert.Equal("Collect ¢25", Text("GoldPerHourText"));
        // A fresh start holds 200 gold. The first tap adds 25 and starts the countdown, so the
        // second adds nothing: 200 + 25 = 225.
        Tap("GoldPerHour");
        Tap("GoldPerHour");
        Assert.Equal(225, Player.gold);
        Assert.EndsWith("next in 29m", Text("GoldPerHourText"));
        // One more second brings the timer to 10800, and the shop then leaves out StarterKit.
        Play.Wait(1);
        Tap("ShopBtn");
        Assert.False(On("StarterKit"));
        Assert.True(PlayerPrefs.GetFloat("timer") >= 10800);

        Menu(Done, "started int 1", "timer float 3000"); // the offer's time is kept over a quit
        // Two seconds in the Menu, then the quit, save the timer as 3000 + 2 = 3002, compared in
        // whole units.
        Play.Wait(2);
        Escape();
        Assert.True(Engine.quit);
        Assert.Equal(3002, PlayerPrefs.GetFloat("timer"), 0);
    }

    [Fact]
    public void SoundSwitchesKeepTheirStateAndTheMenuPlaysItsMusic()
    {
        Menu(Done);
        Play.Wait(0.2f);
        var sound = SoundManager.instance;
        // musics[0] plays in the Menu; the Game scene switches to musics[1].
        Assert.Same(sound.musics[0], sound.music.clip);
        Assert.True(sound.music.isPlaying);
        // SoundToggle unfolds SoundButtons to full height within 0.3 s; the two switches then
        // silence both the music and the effects.
        Tap("SoundToggle", 0.3f);
        Assert.Equal(1, Play.Find("SoundButtons").transform.localScale.y);
        Play.Do("click MusicSwitch", "click SoundSwitch");
        Assert.Equal(0, sound.music.volume);
        Assert.Equal(0, sound.source.volume);
        // After Restart both switches still show off and the music stays at 0, so their state
        // comes from the saved prefs; music switched on again plays at 0.5.
        Restart();
        Tap("SoundToggle", 0.3f);
        Assert.Equal("image musicOff", Shows("MusicSwitch"));
        Assert.Equal("image soundOff", Shows("SoundSwitch"));
        Assert.Equal(0, SoundManager.instance.music.volume);
        Tap("MusicSwitch");
        Assert.Equal(0.5f, SoundManager.instance.music.volume);
    }

    /// <summary>
    /// The first two rows rest on the system culture alone. The third starts in English, picks
    /// Serbian by a click and restarts, so the choice outlasts a restart.
    /// </summary>
    [Theory]
    [InlineData("en-GB", false, "Play", "Collect ¢25")]
    [InlineData("sr-Cyrl-RS", false, "Играј", "Покупи ¢25")]
    [InlineData("en-GB", true, "Играј", "Покупи ¢25")] // Serbian chosen, then a restart
    public void MenuTextsComeFromTheLanguageFile(string culture, bool chooseSerbian, string play, string collect)
    {
        InCulture(culture, () =>
        {
            Menu(Done);
            if (chooseSerbian)
            {
                // A click on the label's Localization switches the language at once, before any
                // restart.
                Play.Find("PlayBtn/Label").GetComponent<Localization>().Click();
                Play.Wait(0.1f);
                Assert.Equal(play, Text("PlayBtn/Label"));
                Restart();
            }
            Assert.Equal(play, Text("PlayBtn/Label"));
            Assert.Equal(collect, Text("GoldPerHourText"));
        });
    }

    [Fact]
    public void PanelsGoBackOnEscapeAndTheMainMenuQuits()
    {
        Menu(Done);
        // A fresh start opens the daily bonus panel, which is closed before the main buttons are
        // tapped.
        Tap("DailyBonusClose");
        Tap("PlayBtn");
        Tap("TwoPlayersBtn");
        Assert.True(On("TwoPlayerPanel"));
        Escape();
        Assert.True(On("ModePanel"));
        Escape();
        Assert.True(On("MainMenu"));
        Assert.False(On("ModePanel"));
        // Console output goes to a StringWriter and is put back in finally; RateBtn prints the
        // link it opens and does not quit.
        var output = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try { Tap("RateBtn"); }
        finally { Console.SetOut(output); }
        Assert.Contains("Open URL: " + Scenes.RateLink, printed.ToString());
        Assert.False(Engine.quit);
        Escape();
        Assert.True(Engine.quit);
    }

    [Fact]
    public void GoldCounterCountsUpToTheGold()
    {
        Menu(Done);
        Play.Wait(0.4f);
        // Shows gives text "¢n"; splitting at ¢ and trimming the closing quote leaves n, so "¢137"
        // gives 137.
        int shown = int.Parse(Shows("Gold").Split('¢')[1].TrimEnd('"'));
        // At 0.4 s the counter is partway to the 200 gold; a second later it has reached it.
        Assert.InRange(shown, 1, 199);
        Play.Wait(1);
        Assert.Equal("text \"¢200\"", Shows("Gold"));
    }

    [Fact]
    public void MenuAnimationsRun()
    {
        Menu(Done);
        Transform sun = Play.Find("Sun").transform, cloud = Play.Find("Cloud").transform;
        Transform moon = Play.Find("Moon").transform, sphere = Play.Find("Sphere1").transform;
        Vector3 moonAt = moon.position;
        Play.Wait(0.5f);
        // By half a second the sun has grown, turned past 20 degrees and begun to fade, and the
        // cloud has moved right of 160.
        Assert.True(sun.localScale.x > 1.02f && sun.eulerAngles.z > 20);
        Assert.True(Play.Find("Sun").GetComponent<Image>().color.a < 1);
        Assert.True(cloud.position.x > 160);
        Assert.NotEqual(moonAt, moon.position);
        Assert.StartsWith("image background", Shows("Background"));
        Assert.StartsWith("image hero", Shows("Hero"));
        Assert.Equal("image Footer", Shows("Footer"));
        Play.Wait(1.5f);
        // By two seconds the moon sits 100 units from MoonPivot, to two decimals.
        Assert.Equal(100, Vector3.Distance(moon.position, Play.Find("MoonPivot").transform.position), 2);
        Assert.Equal(-1, sphere.right.y, 2); // turned a quarter clockwise
        Assert.NotEqual(new Vector3(-3, 3, 0), sphere.position);
        Tap("ShopBtn");
        // A fresh start owns tank 0, which shows in colour, while tank 3 is grey.
        Assert.Equal("image tank0", Shows("TankShop0"));
        Assert.Equal("image tank3 grey", Shows("TankShop3"));
    }

    // Rules.

    [Theory]
    [InlineData(-1, 0, 0, 0, 1)] // first day: two weapons
    [InlineData(25, 1, 1, 50, 2)]
    [InlineData(25, 2, 2, 50, 1)] // the third day starts the cycle again
    [InlineData(25, 7, 1, 50, 2)]
    [InlineData(23, 1, -1, 0, 1)] // not a day yet: nothing
    public void DailyBonusGivesTheDaysPrize(int hoursAgo, int days, int slot, int gold, int nextDays)
    {
        // A negative hoursAgo writes no dailytime pref, as on a first day; other values write the
        // time in the current culture's format.
        string last = hoursAgo < 0 ? "" : "dailytime string " + DateTime.Now.AddHours(-hoursAgo);
        Menu(Done, "started int 1", "gold int 100", "dailydays int " + days, last);
        // Days 1 or 7 with 25 hours gone give slot 1 and dailydays 2. Days 2 gives slot 2 and goes
        // back to 1. 23 hours show no panel and leave dailydays at 1.
        Assert.Equal(slot >= 0, On("DailyBonusPanel"));
        Assert.Equal(100 + gold, Player.gold);
        Assert.Equal(nextDays, PlayerPrefs.GetInt("dailydays"));
        // Slot 0 owns weapons 2 and 3, slot 1 only weapon 2, slot 2 only weapon 3, and no slot
        // neither.
        int[] weapons = { 0, 0, slot == 0 || slot == 1 ? 1 : 0, slot == 0 || slot == 2 ? 1 : 0, 0 };
        Assert.Equal(weapons, Player.weaponsOwned);
        if (slot >= 0) Assert.Equal("image Day" + (slot + 1), Shows("Day" + (slot + 1)));
    }

    /// <summary>
    /// 31 minutes ago the gold can be collected. 10.5 minutes ago leaves 30 - 10.5 = 19.5 minutes,
    /// shown as 19m. 29.25 minutes ago leaves 45 s, shown as 40 to 44 s once the start-up time has
    /// passed.
    /// </summary>
    [Theory]
    [InlineData(31, "^Collect ¢25$", "")]
    [InlineData(10.5, @"^\+ ¢25 every 30 min, next in 19m$", "")]
    [InlineData(29.25, "next in 4[0-4]s$", "")]
    [InlineData(-150, "next in 2h$", "")]
    [InlineData(10.5, "next in 19m$", "de-DE")] // the saved time read in another culture
    public void HalfHourlyGoldCountsDownInItsLargestUnit(double minutesAgo, string text, string culture)
    {
        InCulture(culture, () =>
        {
            // The time is written in the invariant culture, so the de-DE row checks that it is
            // read back right under another system culture.
            Menu(Done, "goldTime string " + DateTime.Now.AddMinutes(-minutesAgo).ToString(CultureInfo.InvariantCulture));
            Assert.Matches(text, Text("GoldPerHourText"));
        });
    }

    [Theory]
    [InlineData(0, "TankChoicePrev", 0)]
    [InlineData(0, "TankChoiceNext", 1)]
    [InlineData(4, "TankChoiceNext", 4)]
    [InlineData(4, "TankChoicePrev", 3)]
    public void SelectStopsAtItsEnds(int tank, string arrow, int chosen)
    {
        Menu(Done, "tank1 int " + tank);
        Tap("MultiplayerBtn");
        // At the end it starts on, the arrow leading further out is dimmed: Prev at 0, Next at 4.
        Assert.EndsWith("alpha 0.50", Shows(tank == 0 ? "TankChoicePrev" : "TankChoiceNext"));
        Tap(arrow);
        // A tap past an end keeps the index: Prev at 0 stays 0, and Next at 4 stays 4.
        Assert.Equal(chosen, Play.Find("TankChoice").GetComponent<Select>().selectedIndex);
    }

    [Theory]
    [InlineData(0, 200, true, false)]
    [InlineData(1, 200, false, true)] // the tank is not owned: the shop instead
    [InlineData(2, 200, true, false)]
    [InlineData(0, 24, false, false)] // less than the lowest stake
    [InlineData(0, 0, false, false)]
    public void PlayNeedsTheTankOwnedAndGoldForTheStake(int tank, int gold, bool play, bool shop)
    {
        // Tanks 0 and 2 are owned. With 200 gold they show Play, tank 1 shows StakeShopBtn
        // instead, and 24 or 0 gold show neither.
        Menu(Done, "started int 1", "ownedt0 int 1", "ownedt2 int 1", "gold int " + gold, "tank1 int " + tank);
        Tap("MultiplayerBtn", 0.3f);
        Assert.Equal(play, On("Play"));
        Assert.Equal(shop, On("StakeShopBtn"));
    }

    [Theory]
    [InlineData("MainMenu", "ShopBtn", 0)]
    [InlineData("OnlinePanel", "StakeShopBtn", 3)] // the shop opens at the chosen tank
    public void EscapeInTheShopOnlyClosesTheShop(string under, string button, int tank)
    {
        Menu(Done, "tank1 int 3");
        if (under == "OnlinePanel") Tap("MultiplayerBtn", 0.3f);
        // From the main menu the shop opens at tank 0; from the online panel it opens at the tank1
        // pref, 3.
        Tap(button);
        Assert.True(BackButton.shop);
        Assert.Equal(tank, Play.Find("TankShop").GetComponent<Select>().selectedIndex);
        // The first Escape closes only the shop. The second quits from the main menu but not from
        // the online panel.
        Escape();
        Assert.False(On("ShopPanel"));
        Assert.True(On(under));
        Assert.False(Engine.quit);
        Escape();
        Assert.Equal(under == "MainMenu", Engine.quit);
    }

    [Theory]
    [InlineData(0, false, "MainMenu")]
    [InlineData(0, true, "OnlinePanel")] // LoginMaster's jump
    [InlineData(1, true, "TwoPlayerPanel")] // after a two-player match
    [InlineData(2, true, "OnlinePanel")] // after a match against the bot or online
    public void BackFromAMatchTheMenuOpensItsPanel(int scene, bool jump, string panel)
    {
        Menu(Done, "tank1 int 2");
        // The two statics are set as a finished match leaves them, then the Menu is loaded
        // directly.
        SwitchScene.scene = scene;
        LoginMaster.jumpToMP = jump; // as OpenSceneButton("Menu") sets it
        Application.LoadLevel("Menu");
        Play.Wait(0.2f);
        Assert.True(On(panel));
        Assert.Equal(panel == "MainMenu", On("MainMenu"));
        Assert.True(On("Gold"));
        if (scene == 1) Assert.Equal(3, Play.Find("Tank1Choice").GetComponent<Select>().selectedIndex);
        // TankChoice reopens on the tank1 pref, 2 here.
        if (scene == 2) Assert.Equal(2, Play.Find("TankChoice").GetComponent<Select>().selectedIndex);
    }
}
