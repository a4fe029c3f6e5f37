/*
 * Plays offline local matches in the Level scene and checks ring movement, shots, coins and
 * levels, bursts, hits and respawns, effect pooling and the doors. Every test calls StartMatch
 * first. StartMatch sets up GameplayController, loads the scene, turns off the enemy spawner and
 * caches both fighters in p1 and p2. The tests then advance game time with Game's Do commands and
 * inspect Engine.Objects, fighter fields and printed lines. Theories take their fighter from
 * Fighters, so each runs once for every one of the five.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Issue 4: the local versus fight through the host's Level scene, for each of the five fighters.
public class LevelTests : Game
{
    /// <summary>
    /// Each row holds one PlayerSelect value as the single argument for MemberData.
    /// </summary>
    public static IEnumerable<object[]> Fighters()
    {
        yield return new object[] { PlayerSelect.Kseth };
        yield return new object[] { PlayerSelect.Ndoul };
        yield return new object[] { PlayerSelect.Chain };
        yield return new object[] { PlayerSelect.Mech };
        yield return new object[] { PlayerSelect.Croc };
    }

    /// <summary>
    /// Maps each fighter to its shot's clone name as it appears in Engine.Objects; a fighter
    /// missing here makes ShotsFollowTheLevel throw KeyNotFoundException.
    /// </summary>
    static readonly Dictionary<PlayerSelect, string> shotName = new Dictionary<PlayerSelect, string>
    {
        { PlayerSelect.Kseth, "KSethProj(Clone)" },
        { PlayerSelect.Ndoul, "NDoulProj(Clone)" },
        { PlayerSelect.Chain, "UnchainedProj(Clone)" },
        { PlayerSelect.Mech, "XernokProj(Clone)" },
        { PlayerSelect.Croc, "ZolwaniProj(Clone)" },
    };

    /// <summary>
    /// Set by StartMatch and null before it runs.
    /// </summary>
    _Player p1;
    _Player p2;

    // A local match, P1 on that fighter (P2 on N'Doul, or K'Seth against N'Doul), with the
    // spawner stopped so no enemy gets in the way of the fighters' own rules.
    List<string> StartMatch(PlayerSelect fighter)
    {
        GameplayController.instance.SetNetworkMode(Network.Offline);
        GameplayController.instance.SetP1Type(fighter);
        // P2 is N'Doul unless P1 is N'Doul, in which case P2 is K'Seth, so the two fighters always
        // differ.
        GameplayController.instance.SetP2Type(fighter == PlayerSelect.Ndoul ? PlayerSelect.Kseth : PlayerSelect.Ndoul);
        GameplayController.instance.SetMap(MapSelect.Cave);
        Start("Level");
        List<string> lines = Do("wait 0.1");
        // The 0.1 s wait lets the scene create the spawner clone; without it Find may return null
        // and SetActive would throw.
        GameObject.Find("EnemySpawner(Clone)").SetActive(false);
        lines.AddRange(Do("wait 0.2"));
        // Read only after the waits, once the scene has run its first frames.
        p1 = GameplayController.instance.GetP1();
        p2 = GameplayController.instance.GetP2();
        return lines;
    }

    int Active(string name)
    {
        // Counts exact name matches that are active in the hierarchy, so a shot that has ended and
        // gone inactive drops out of the count.
        return Engine.Objects.Count(o => o.name == name && o.activeInHierarchy);
    }

    void NoErrors()
    {
        // Scans every line printed since the test began, not just those from the last Do.
        Assert.DoesNotContain(Lines, l => l.StartsWith("[error]"));
    }

    [Theory]
    [MemberData(nameof(Fighters))]
    public void MatchStartsOnTheRing(PlayerSelect fighter)
    {
        StartMatch(fighter);
        Assert.True(Has(Lines, "[sound] level_cave"));
        Assert.True(Has(Lines, "[sound] door_open"));
        Assert.Contains("Cave", Shown());
        Assert.Equal(ColorID.RED, p1.type);
        Assert.Equal(ColorID.BLUE, p2.type);
        Assert.Equal(8, p1.gameObject.layer);
        Assert.Equal(9, p2.gameObject.layer);
        Assert.Equal(5f, p1.transform.position.y, 3);
        Assert.Equal(5f, p2.transform.position.y, 3);
        // Distance from the vertical axis in the x/z plane, meaning the fighter starts on a ring
        // of radius 20.
        Assert.Equal(20f, new Vector2(p1.transform.position.x, p1.transform.position.z).magnitude, 2);

        float a1 = p1.angle, a2 = p2.angle;
        // D steers P1 and RightArrow steers P2; both should raise the angle.
        Do("hold 0.2 D", "hold 0.2 RightArrow");
        Assert.True(p1.angle > a1);
        Assert.True(p2.angle > a2);
        NoErrors();
    }

    [Fact]
    public void MovingKeepsToTheRing()
    {
        StartMatch(PlayerSelect.Ndoul);
        float a = p1.angle;
        Do("hold 0.5 D");
        // The expected gain is hSpeed times 0.5 s, within 0.5. An hSpeed of 40 gives 20, accepted
        // from 19.5 to 20.5.
        Assert.InRange(p1.angle, a + p1.hSpeed * 0.5f - 0.5f, a + p1.hSpeed * 0.5f + 0.5f);
        Do("hold 2 W");
        // Long holds end at exact heights, 10 going up and 1 going down, so these checks test the
        // height limits.
        Assert.Equal(10f, p1.transform.position.y, 3);
        Do("hold 3 S");
        Assert.Equal(1f, p1.transform.position.y, 3);
        Do("hold 4 A");
        // After 4 s of A, P1 should have turned so the gap between the players falls in (75, 80].
        Assert.True(GameplayController.instance.GetPlayerAngleDifference() <= 80f);
        Assert.True(GameplayController.instance.GetPlayerAngleDifference() > 75f);
        NoErrors();
    }

    [Theory]
    [MemberData(nameof(Fighters))]
    public void ShotsFollowTheLevel(PlayerSelect fighter)
    {
        StartMatch(fighter);
        List<string> lines = Do("hold 0.3 V");
        Assert.True(Has(lines, "[clip] body: Atk"));
        // The shot spawns with P1's colour on layer 10 and is gone 2 s later.
        Assert.True(Active(shotName[fighter]) > 0);
        Projectile shot = Engine.Objects.First(o => o.name == shotName[fighter] && o.activeInHierarchy).GetComponent<Projectile>();
        Assert.Equal(ColorID.RED, shot.type);
        Assert.Equal(10, shot.gameObject.layer);

        Do("wait 2");
        Assert.Equal(0, Active(shotName[fighter]));

        // personalProj is a delegate; comparing its method name shows that reaching level 1
        // switches P1 to another shot method.
        string before = p1.personalProj.Method.Name;
        p1.AddExp(8);
        p1.AdjustLevel();
        Assert.Equal(1, p1.level);
        Assert.NotEqual(before, p1.personalProj.Method.Name);
        NoErrors();
    }

    [Theory]
    [MemberData(nameof(Fighters))]
    public void CoinsGiveExpAndLevels(PlayerSelect fighter)
    {
        StartMatch(fighter);
        // The coin spawns at P1's own height and angle so it is collected within 0.2 s, giving 2
        // exp.
        CoinFactory.instance.SpawnCoin(ColorID.BLUE, p1.transform.position.y, p1.angle, 0, 0, true, false, true);
        List<string> lines = Do("wait 0.2");
        Assert.True(Has(lines, "[sound] coinCollect"));
        Assert.Equal(2, p1.exp);

        // Starting from 8 exp, collecting this coin raises P1 to level 1 and plays lvlUp.
        p1.exp = 8;
        CoinFactory.instance.SpawnCoin(ColorID.BLUE, p1.transform.position.y, p1.angle, 0, 0, true, false, true);
        lines = Do("wait 0.2");
        Assert.Equal(1, p1.level);
        Assert.True(Has(lines, "[sound] lvlUp"));

        // A coin's spawn drift slows by 0.5 a second.
        CoinFactory.instance.SpawnCoin(ColorID.BLUE, 5, 180, 5, 0, true, false, true);
        Transform coin = Engine.Objects.Last(o => o.name == "coin(Clone)" && o.activeInHierarchy).transform;
        Do("wait 0.4");
        // Atan2 returns degrees in (-180, 180], so an angle just past 180 comes back negative;
        // 181.95 is checked as -178.05.
        Assert.InRange(Mathf.Atan2(coin.position.z, coin.position.x) * Mathf.Rad2Deg, 181.95f - 360, 181.97f - 360);
        NoErrors();
    }

    [Theory]
    [MemberData(nameof(Fighters))]
    public void BurstCostsALevel(PlayerSelect fighter)
    {
        StartMatch(fighter);
        // At level 0, B does not start the Burst clip.
        List<string> lines = Do("B", "wait 0.1");
        Assert.False(Has(lines, "[clip] body: Burst"));

        p1.AddExp(8);
        p1.AdjustLevel();
        // A burst spends the level gained by AddExp(8), taking P1 back to 0.
        lines = Do("B", "wait 0.1");
        Assert.Equal(0, p1.level);
        Assert.True(Has(lines, "[clip] body: Burst"));
        Assert.True(Has(lines, "[text] redLevel: Lv 0"));
        // K'Seth's two burst objects and N'Doul's one are checked at once; the other three
        // fighters are checked after 1 s.
        switch (fighter)
        {
            case PlayerSelect.Kseth:
                Assert.Equal(2, Active("KSethBurst(Clone)"));
                break;
            case PlayerSelect.Ndoul:
                Assert.Equal(1, Active("NDoulBurst(Clone)"));
                break;
        }
        lines.AddRange(Do("wait 1"));
        switch (fighter)
        {
            case PlayerSelect.Chain:
                Assert.Equal(1, Active("UnchainedBurst(Clone)"));
                break;
            case PlayerSelect.Mech:
                Assert.True(Has(lines, "[sound] xernokBomb"));
                break;
            case PlayerSelect.Croc:
                // Croc's burst multiplies its speed: 49.5 × 1.25 = 61.875.
                Assert.Equal(49.5f * 1.25f, p1.hSpeed, 2);
                Assert.Equal(22, p1.gameObject.layer);
                break;
        }
        NoErrors();
    }

    // An effect lives its lifetime, then goes back to its own fighter's pool; a popped node leaves
    // its list behind.
    [Fact]
    public void EffectsReturnToTheirOwnPool()
    {
        StartMatch(PlayerSelect.Kseth);
        ParticleFactory.instance.SpawnBurstParticleEffect(PlayerID.KSETH, true, 5, 90, ColorID.RED, 1f);
        Do("wait 0.5");
        Assert.Equal(1, Active("KSethBurstEffect(Clone)"));
        Do("wait 0.6");
        Assert.Equal(0, Active("KSethBurstEffect(Clone)"));
        ParticleFactory.instance.SpawnBurstParticleEffect(PlayerID.KSETH, true, 5, 90, ColorID.RED, 1f);
        // Single counts inactive objects too, so the second spawn reused the returned instance
        // instead of cloning a new one.
        Assert.Single(Engine.Objects, o => o.name == "KSethBurstEffect(Clone)");

        List a = new List(), b = new List();
        a.pushfront(new Node());
        a.pushfront(new Node());
        // Moving a's front node to b and then popping it must leave b empty.
        b.pushfront(a.popfront());
        b.popfront();
        Assert.Null(b.getFront());
        NoErrors();
    }

    [Theory]
    [MemberData(nameof(Fighters))]
    public void HitKillsAndRespawns(PlayerSelect fighter)
    {
        StartMatch(fighter);
        p1.AddExp(8);
        p1.AdjustLevel();
        // A hit at level 1 kills P1, resets the level, gives the tug to blue at 10 percent, hides
        // the body and drops coins.
        p1.RPCPlayerHit();
        List<string> lines = Do("wait 0.5");
        Assert.True(p1.isDead);
        Assert.Equal(0, p1.level);
        Assert.Equal(ColorID.BLUE, TugController.instance.GetWinner());
        Assert.Equal(10f, TugController.instance.WinPercent());
        Assert.DoesNotContain(p1.name + "/body", Shown());
        Assert.True(Active("coin(Clone)") > 0);

        // The body reappears 2 s later while P1 is still dead; after 1.5 s more, P1 is alive.
        Do("wait 2");
        Assert.Contains(p1.name + "/body", Shown());
        Assert.True(p1.isDead);
        Do("wait 1.5");
        Assert.False(p1.isDead);
        NoErrors();
    }

    // Closing the doors after the start's open and flythrough brings walls and doors back to 400 wide.
    [Fact]
    public void DoorsCloseAtBaseSizeAfterTheFlythrough()
    {
        StartMatch(PlayerSelect.Kseth);
        // The 3 s wait covers the opening doors and the flythrough before CloseDoors is called.
        Do("wait 3");
        doorBehavior doors = doorBehavior.m_instance;
        doors.CloseDoors();
        Do("wait 1");
        Assert.Equal(400f, doors.m_leftWall.GetComponent<RectTransform>().sizeDelta.x);
        Assert.Equal(400f, doors.m_rightDoor.GetComponent<RectTransform>().sizeDelta.x);
    }
}
