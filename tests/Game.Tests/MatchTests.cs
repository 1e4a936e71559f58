// The matches (first start, Tutorial, two players, against the computer, weapons),
// then the match rules: turns and fuel, timers, damage and splash, rocks, ground and bounds, the
// bot's aim, ammo. The first turn, the terrain and the bot's moves are random: tests act on
// whichever state arose.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests
{
    static Tank P1 => Tank.tanks[0];
    static Tank P2 => Tank.tanks[1];
    static Rocket Flying => UnityEngine.Object.FindObjectOfType<Rocket>();

    /// <summary>Loads the scene with these prefs lines and lets the tanks land.</summary>
    static void Start(string scene, string prefs = "")
    {
        Play.Fresh(scene, f => File.WriteAllText(f, prefs));
        Play.Wait(1);
    }

    /// <summary>A game against the computer where the player has the first turn (the bot has
    /// not started to play).</summary>
    static void StartBotGame(string prefs = "gold int 100\n")
    {
        do Start("PlayWithBot", prefs); while (Tank.tankOnTurn != P1);
    }

    static void Until(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++) Play.Wait(1 / 60f);
        Assert.True(done(), "timed out");
    }

    /// <summary>A drag on the control area away from the other tank: the slingshot shoots at it.</summary>
    static void Drag(float dx, float dy)
    {
        float way = Tank.tankOnTurn == P1 ? -1 : 1;
        Play.Do("mouse 640 360", "down ControlArea", FormattableString.Invariant($"mouse {640 + way * dx} {360 + dy}"));
        Play.Wait(0.2f);
    }

    static float X(string name) => Play.Find(name).transform.localPosition.x;

    /// <summary>A rocket of that weapon bursting at a point (it touches what is there), brought
    /// there once it is offline, as FireUpRocket's rockets are.</summary>
    static void Burst(int weapon, Vector3 at)
    {
        var go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Rocket" + weapon), at + Vector3.up * 30, Quaternion.identity);
        go.GetComponent<Rigidbody2D>().gravityScale = 0;
        UnityEngine.Object.Destroy(go.GetComponent<PhotonView>());
        Play.Wait(1 / 60f);
        go.transform.position = at;
        Play.Wait(0.05f);
    }

    /// <summary>What 30 taps of a win screen's Menu button log: each shows a loaded interstitial
    /// about 3 times in 10.</summary>
    public static string MenuTaps(string canvas) => ServiceTests.Logged(() =>
    {
        var menu = Play.Find(canvas + "/Menu").GetComponent<UnityEngine.UI.Button>();
        for (int i = 0; i < 30; i++) menu.onClick();
    });

    static float GroundBelow(float x) =>
        Physics2D.RaycastAll(new Vector2(x, 7), Vector2.down, 20).First(h => h.transform.tag == "Ground").point.y;

    [Fact]
    public void FirstStartOpensTheTutorialThenTheMenu()
    {
        Start("Splash");
        Assert.Equal("Tutorial", Engine.sceneName);
        Start("Splash", "tutorial int 1\n");
        Assert.Equal("Menu", Engine.sceneName);
    }

    [Fact]
    public void TutorialStepsCloseAsYouMoveAimAndFireThenPay()
    {
        Start("Tutorial");
        Assert.Contains("TutorialStep0", Play.Screen);
        Play.Do("down MoveRight");
        Play.Wait(0.5f);
        Play.Do("up MoveRight");
        Assert.Contains("TutorialStep1", Play.Screen);
        Drag(100, -100);
        Assert.Contains("TutorialStep2", Play.Screen);
        Play.Do("up ControlArea");
        Assert.DoesNotContain("TutorialStep", Play.Screen);
        Until(() => Player.gold > 0, 5);
        Assert.Equal(200, Player.gold);
        Assert.Equal(1, PlayerPrefs.GetInt("tutorial"));
        Play.Wait(0.5f);
        Assert.Contains("Player1Wins/Title (0,60) text \"You win!\"", Play.Screen);
    }

    [Fact]
    public void TwoPlayersDriveAimAlongTheDotsFireAndPassTheTurn()
    {
        Start("Game");
        Assert.Same(SoundManager.instance.musics[1], SoundManager.instance.music.clip);
        var me = Tank.tankOnTurn;
        float x = me.transform.position.x, fuel = me.fuel;
        Play.Do(me == P1 ? "down MoveRight" : "down MoveLeft");
        Play.Wait(1);
        Play.Do("up MoveRight", "up MoveLeft");
        Assert.True(Math.Abs(me.transform.position.x - x) > 1);
        Assert.True(me.fuel < fuel);

        Drag(100, -100);
        var dots = me.GetComponentsInChildren<SpriteRenderer>().Where(s => s.name.StartsWith("Dot")).Select(s => (Vector2)s.transform.position).ToList();
        Assert.Equal(me.precision, dots.Count);
        Assert.True((dots[0] - dots[5]).magnitude > 1);
        Vector2 muzzle = me.GetComponentInChildren<FireUpRocket>().transform.position;
        Play.Do("up ControlArea");
        var rocket = Flying;
        Vector2 offset = (Vector2)rocket.transform.position - muzzle;
        var flown = new System.Collections.Generic.List<Vector2>();
        while (rocket) { flown.Add(rocket.transform.position); Play.Wait(1 / 60f); }
        // The rocket flies the dotted path (which starts at the muzzle, the rocket half a unit on).
        foreach (var dot in dots.Take(4))
            Assert.True(flown.Min(p => (p - dot - offset).magnitude) < 0.2f);
        Play.Wait(0.1f);
        Assert.NotEqual(me, Tank.tankOnTurn);
    }

    [Fact]
    public void AgainstTheComputerTheStakeIsPaidTheBotPlaysAndAWinPaysTwice()
    {
        StartBotGame();
        Assert.Equal(75, Player.gold);
        GameManager.ChangeTurn();
        Until(() => Flying, 20);
        Until(() => Tank.tankOnTurn == P1, 10);
        P2.Hit(P2.hp);
        Assert.Equal(125, Player.gold);
        Play.Wait(1.1f);
        Assert.Contains("Player1Wins/Title (0,60) text \"You win!\"", Play.Screen);
        Assert.Contains("Interstitial ad shown", MenuTaps("Player1Wins"));
    }

    [Fact]
    public void WeaponsPanelChoosesAnOwnedWeaponAndUsesItsAmmo()
    {
        StartBotGame("gold int 100\nownedw2 int 1\n");
        Assert.Null(Play.Find("Weapon2")); // hidden, the list can't be tapped
        Play.Do("click WeaponsButton");
        Play.Wait(0.6f);
        Assert.Contains("WeaponMask", Play.Screen);
        Assert.Equal(-10, X("Weapon2"), 2);
        Play.Do("click Weapon2");
        Play.Wait(0.6f);
        Assert.Equal(2, P1.weaponindex);
        Assert.Null(Play.Find("Weapon2"));
        Assert.Contains("SelectedWeapon (380,-300) image weapon2", Play.Screen);
        Assert.Contains("WeaponCount (410,-330) text \"1\"", Play.Screen);
        Drag(100, -100);
        Play.Do("up ControlArea");
        Assert.Equal("Rocket2(Clone)", Flying.name);
        Play.Wait(0.1f);
        Assert.Equal(0, PlayerPrefs.GetInt("ownedw2"));
        Assert.Equal(0, P1.weaponindex);

        // The Tutorial is a match against the bot too: only owned weapons can be chosen.
        Start("Tutorial");
        Play.Do("down MoveRight", "up MoveRight", "click WeaponsButton");
        Play.Wait(0.6f);
        Play.Do("click Weapon4");
        Assert.NotNull(Play.Find("Weapon4"));
        Assert.Equal(0, P1.weaponindex);
    }

    [Fact]
    public void TurnsPassWhenTheTurnTimeRunsOutAndTopUpFuel()
    {
        Start("Game");
        var me = Tank.tankOnTurn;
        var other = me == P1 ? P2 : P1;
        other.fuel = 50;
        Play.Wait(60);
        Assert.Equal(other, Tank.tankOnTurn);
        Assert.Equal(50 + other.maxfuel / 10, other.fuel, 3);
        me.fuel = me.maxfuel - 1;
        GameManager.ChangeTurn();
        Assert.Equal(me.maxfuel, me.fuel);

        // Out of fuel, holding a direction doesn't speed the tank up, left as well as right.
        if (Tank.tankOnTurn != P2) GameManager.ChangeTurn();
        P2.fuel = 0;
        P2.horizontal = -0.5f;
        Play.Do("down MoveLeft");
        Assert.True(P2.horizontal > -0.5f);
    }

    [Fact]
    public void TotalTimeRunningOutLosesTheMatch()
    {
        Start("Game");
        var me = Tank.tankOnTurn;
        me.totalTime = 0.5f;
        Play.Wait(2);
        Assert.Equal(0, me.hp);
        Assert.Contains(me == P1 ? "Player2Wins/Title" : "Player1Wins/Title", Play.Screen);

        StartBotGame();
        P1.totalTime = 0.1f;
        Play.Wait(1.2f);
        Assert.Contains("TimeIsUp", Play.Screen);
        Assert.Contains("Player2Wins/Title (0,60) text \"You lose\"", Play.Screen);
        Assert.Equal(75, Player.gold);
    }

    [Fact]
    public void HitsDamageFullyAndSplashFallsOffWithDistance()
    {
        Start("Game");
        float hp1 = P1.hp, hp2 = P2.hp, bar = X("Player1/HpBar");
        Burst(0, P1.transform.position);
        Assert.Equal(hp1 - 20, P1.hp, 3);
        Assert.Equal(hp2, P2.hp);
        Play.Wait(0.5f);
        Assert.True(X("Player1/HpBar") > bar);

        // Rocket2: damage 25, range 4, bursting on the ground 1, 3 and 5 (out of range) units away.
        foreach (float d in new[] { 1f, 3f, 5f })
        {
            hp2 = P2.hp;
            var at = new Vector3(P2.transform.position.x - d, GroundBelow(P2.transform.position.x - d), 0);
            Burst(2, at);
            Assert.Equal(hp2 - Math.Max(0, 25 * (1 - Vector3.Distance(P2.transform.position, at) / 4)), P2.hp, 3);
        }

        P1.hp = 5;
        Burst(0, P1.transform.position);
        Assert.Equal(0, P1.hp);
        Play.Wait(1.1f);
        Assert.Contains("Player2Wins/Title (0,60) text \"Player 2 wins!\"", Play.Screen);
    }

    [Fact]
    public void ARocketThatHitsARockDestroysIt()
    {
        Start("Game");
        var rock = UnityEngine.Object.FindObjectOfType<Rock>();
        float hp1 = P1.hp, hp2 = P2.hp;
        Burst(0, rock.transform.position);
        Assert.False(rock);
        Assert.Equal(hp1, P1.hp);
        Assert.Equal(hp2, P2.hp);

        // On the seam of two ground columns it touches both in one step, and passes the turn once.
        var turn = Tank.tankOnTurn;
        float seam = -13.3f + 26.6f / 13 * 3;
        Burst(0, new Vector3(seam, Math.Min(GroundBelow(seam - 0.1f), GroundBelow(seam + 0.1f)) - 0.1f, 0));
        Assert.NotEqual(turn, Tank.tankOnTurn);
    }

    [Fact]
    public void TanksSnapOntoTheGroundAndStayWithinTheBounds()
    {
        Start("Game");
        P1.transform.position = new Vector3(-5, 3, 0);
        Play.Wait(1.5f);
        Assert.Equal(GroundBelow(-5) + 0.5f, P1.transform.position.y, 3);

        P1.transform.position = new Vector3(12.5f, GroundBelow(12.5f) + 0.5f, 0);
        for (int i = 0; i < 60; i++) { P1.horizontal = 1; Play.Wait(1 / 60f); }
        Assert.InRange(P1.transform.position.x, 13, 13.1f);
        for (int i = 0; i < 30; i++) { P1.horizontal = -1; Play.Wait(1 / 60f); }
        Assert.True(P1.transform.position.x < 12.5f);
    }

    [Fact]
    public void TheBotAimsItsShotAtThePlayer()
    {
        // Without fuel the bot shoots from where it stands, sweeping its barrel until the path
        // it predicts ends within 2 units of the player.
        StartBotGame();
        GameManager.ChangeTurn();
        P2.fuel = 0;
        Until(() => Flying, 10);
        var rocket = Flying;
        Vector3 last = rocket.transform.position;
        while (rocket) { last = rocket.transform.position; Play.Wait(1 / 60f); }
        Assert.True(((Vector2)(last - P1.transform.position)).magnitude < 2, $"landed at {last}, the player is at {P1.transform.position}");
        Assert.True(P1.hp < P1.maxhp);

        // Left of the player and walled off from it, it sweeps the other way, then fires at random;
        // its next turn sweeps anew instead of firing at once.
        StartBotGame();
        (P1.transform.position, P2.transform.position) = (P2.transform.position, P1.transform.position);
        var wall = new GameObject("Wall");
        wall.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 40);
        wall.transform.position = new Vector3((P1.transform.position.x + P2.transform.position.x) / 2, 0, 0);
        GameManager.ChangeTurn();
        P2.fuel = 0;
        Until(() => Flying, 20);
        Until(() => Tank.tankOnTurn == P1, 10);
        Play.Wait(0.1f);
        GameManager.ChangeTurn();
        Play.Wait(4);
        Assert.Null(Flying);
        Until(() => Flying, 15);
    }

    [Fact]
    public void WeaponsCostAmmoOnlyInBotGames()
    {
        Start("Game", "ownedw3 int 0\n");
        Tank.tankOnTurn.weaponindex = 0;
        Play.Do("click WeaponsButton");
        Play.Wait(0.6f);
        Play.Do("click Weapon3");
        Assert.Equal(3, Tank.tankOnTurn.weaponindex);
        Drag(100, -100);
        Play.Do("up ControlArea");
        Assert.Equal("Rocket3(Clone)", Flying.name);
        Assert.Equal(0, PlayerPrefs.GetInt("ownedw3"));

        StartBotGame("gold int 100\nownedw3 int 2\n");
        Play.Do("click WeaponsButton");
        Play.Wait(0.6f);
        Play.Do("click Weapon4");
        Assert.Equal(0, P1.weaponindex);
        Play.Do("click Weapon3");
        Drag(100, -100);
        Play.Do("up ControlArea");
        Play.Wait(0.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("ownedw3"));
        Assert.Contains("WeaponCount (410,-330) text \"1\"", Play.Screen);
    }
}
