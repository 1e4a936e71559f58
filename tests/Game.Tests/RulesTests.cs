// The rules the game rests on: Player's gold and gifts, weapon slots, SelectMap's costs, and that
// Trajectory's points are where a launched body really flies.
using UnityEngine;
using Xunit;

public class RulesTests
{
    /// <summary>
    /// Each test starts from Play.Fresh(null): every static field goes back to its first-loaded
    /// value, the prefs file is deleted and reloaded, and scenes are registered without loading
    /// one, so gold, slots and selections do not carry over between tests.
    /// </summary>
    public RulesTests() => Play.Fresh(null);

    [Fact]
    public void GoldIsNeverReadBelowZero()
    {
        // A negative amount must read back as 0, both from the property and from the saved "gold"
        // pref.
        Player.gold = -30;
        Assert.Equal(0, Player.gold);
        Assert.Equal(0, PlayerPrefs.GetInt("gold"));
    }

    [Fact]
    public void FirstStartGivesTheFirstTankAndGoldOnce()
    {
        // On empty prefs the first call owns tank 0 and gives 200 gold; the second call, made
        // after gold was set to 40, must leave the 40, so the grant happens once.
        Player.StartGame();
        Assert.True(Player.IsTankOwned(0));
        Assert.False(Player.IsTankOwned(1));
        Assert.Equal(200, Player.gold);
        Player.gold = 40;
        Player.StartGame();
        Assert.Equal(40, Player.gold);
    }

    [Fact]
    public void WeaponSlotsAddAndUseUp()
    {
        // Slot 4 gets 3, then loses 1, leaving 2, and the other four of the five slots stay 0.
        Player.SetWeapon(4, 3);
        Player.SetWeapon(4, -1);
        Assert.Equal(new[] { 0, 0, 0, 0, 2 }, Player.weaponsOwned);
    }

    [Theory]
    [InlineData(0, 25)]
    [InlineData(3, 1000)]
    [InlineData(5, 10000)]
    [InlineData(6, 777)]
    [InlineData(7, 0)]
    public void MapCostFollowsTheSelectedStake(int index, int cost)
    {
        // With 777 gold, index 6 is expected to cost exactly the gold held and index 7 nothing,
        // while indices 0, 3 and 5 have fixed costs.
        Player.gold = 777;
        SelectMap.selectedIndex = index;
        Assert.Equal(cost, SelectMap.Cost());
    }

    [Theory]
    [InlineData(99, 0)]
    [InlineData(500, 2)]
    [InlineData(9999, 4)]
    [InlineData(20000, 5)]
    public void CostIndexPicksTheHighestStakeTheGoldAllows(int gold, int index)
    {
        Player.gold = gold;
        SelectMap map = null;
        // The Select gets an empty stats array and a child Scroll object. About 12 frames (0.2 s
        // at 60) let SelectMap choose: 500 gold is expected to give index 2 and 99 gold index 0,
        // on both the component and the static field.
        Engine.Build(() =>
        {
            var g = new GameObject("Stake");
            var select = g.AddComponent<Select>();
            select.scroll = new GameObject("Scroll");
            select.scroll.transform.parent = g.transform;
            select.stats = new UnityEngine.UI.Image[0];
            map = g.AddComponent<SelectMap>();
        });
        Play.Wait(0.2f);
        Assert.Equal(index, map.GetComponent<Select>().selectedIndex);
        Assert.Equal(index, SelectMap.selectedIndex);
    }

    [Theory]
    [InlineData(ForceMode2D.Force, 1f, 1f)]
    [InlineData(ForceMode2D.Impulse, 2.5f, 0.6f)]
    public void TrajectoryPointsAreWhereTheBodyFlies(ForceMode2D mode, float mass, float gravityScale)
    {
        Rigidbody2D body = null;
        Engine.Build(() =>
        {
            body = new GameObject("Body").AddComponent<Rigidbody2D>();
            body.mass = mass;
            body.gravityScale = gravityScale;
        });
        var force = new Vector2(300, 500);
        // Exactly 100 points are expected. Each point must equal the body's position after one
        // more fixed step under the same force, compared exactly, so the prediction has to match
        // the physics step for step.
        Vector2[] points = Trajectory.GetTrajectory(body, force, mode, 1, 2, false);
        Assert.Equal(100, points.Length);
        body.AddForce(force, mode);
        for (int i = 0; i < points.Length; i++)
        {
            Engine.Frame(Time.fixedDeltaTime);
            Assert.Equal(points[i], (Vector2)body.transform.position);
        }
    }
}
