/*
 * Runs the local versus Level through Program.Main with chosen fighters and data files, then
 * checks waves, enemy movement, hits, bursts, deaths and the tug. Fight sets the picks and swaps
 * PrefabManager's data assets. Put and Shot take enemies and shots straight from their factories.
 * Until, Engine.Run and Do then step time at 60 frames a second. Results are read from enemy
 * fields, from the printed lines in Lines, and from the tug weight parsed out of the last log
 * line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Issue 5: waves, enemies and the tug in the local versus fight, through the host's Level scene.
public class EnemyTests : Game, IDisposable
{
    const ColorID RED = ColorID.RED, BLUE = ColorID.BLUE;
    static _Player P1 => GameplayController.instance.GetP1();
    static _Player P2 => GameplayController.instance.GetP2();
    // The tug's pull: the last weight it printed.
    int Tug => int.Parse(Lines.LastOrDefault(l => l.StartsWith("[log] Tug weight: "))?.Substring(18) ?? "0");

    void IDisposable.Dispose()
    {
        // offlineMode is a static setting of PhotonNetwork, so it is turned off before the base
        // Dispose, keeping it from carrying into the next test.
        PhotonNetwork.offlineMode = false;
        Dispose();
    }

    // The Level started by the host's `--scene Level`, as the character select leaves it: player 1
    // RED at 0°, player 2 BLUE at 60°, both at height 5. The data files given replace assets/ ones; by default the first wave
    // is 999 s away.
    void Fight(PlayerSelect p1 = PlayerSelect.Ndoul, PlayerSelect p2 = PlayerSelect.Kseth, string waveSet = "999 0",
        string spawns = null, string waves = null)
    {
        // The picks are set before Program.Main, so the Level starts with these fighters.
        GameplayController.instance.SetP1Type(p1);
        GameplayController.instance.SetP2Type(p2);
        // GetTempFileName creates an empty file. It is passed where the commands file goes and is
        // removed once Main returns.
        string noCommands = System.IO.Path.GetTempFileName();
        Program.Main(new[] { "--scene", "Level", noCommands });
        System.IO.File.Delete(noCommands);
        PrefabManager pm = PrefabManager.instance;
        // The assets are swapped after Main but before the 0.1 s run steps any frame. A null
        // argument keeps the file already loaded.
        if (waveSet != null) pm.waveSetDataFile = new TextAsset(waveSet);
        if (spawns != null) pm.spawnDataFile = new TextAsset(spawns);
        if (waves != null) pm.waveDataFile = new TextAsset(waves);
        Engine.Run(0.1f);
    }

    // An enemy from the factory, activated as the spawner does (0 health and lives: its defaults).
    static _Enemy Put(EnemyID id, ColorID c, float angle, float height = 5, float hs = 0, float vs = 0,
        Direction d = Direction.RIGHT, int health = 0, float life = 30)
    {
        _Enemy e = EnemyFactory.instance.SpawnEnemy(id);
        // The sixth argument, lives, is always 0 here.
        e.Activate(height, angle, d, c, life, 0, health, hs, vs);
        return e;
    }

    static Enemy_Projectile Shot(EnemyID id, ColorID c, float angle, float hs = 0, float vs = 0) =>
        ProjectileFactory.instance.SpawnEnemyProjectile(id, true, 5, angle, hs, vs, c).GetComponent<Enemy_Projectile>();

    static List<T> Live<T>() where T : Component =>
        Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).Where(t => t != null).ToList();

    // Frames until done (at most that long), with those keys held.
    static bool Until(Func<bool> done, float seconds, params KeyCode[] keys)
    {
        // The cap is seconds * 60 frames, so Until(done, 2) runs at most 120 frames. done is
        // checked once more after the loop, so a condition met on the last frame still counts.
        for (int f = 0; f < seconds * 60 && !done(); f++)
        {
            if (keys.Length > 0) Engine.Hold(0, keys); else Engine.Step();
        }
        return done();
    }

    static string[] Fields(string line) =>
        line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);

    static _Enemy Enemy(int id) =>
        EnemyNetworkController.instance.GetEnemy(id);

    [Fact]
    public void WavesBringTheirDataWithBannerPortalAndSound()
    {
        Fight(waveSet: null);
        // The wave count is the number of non-blank lines in the wave set.
        int waves = PrefabManager.instance.waveSetDataFile.text.Split('\n').Count(l => Fields(l).Length > 0);
        int seen = 0, count = 0;
        // seen is a cursor into Lines. Each call adds only the waveSpawn sounds printed since the
        // last call, so no line is counted twice.
        Func<int> spawned = () =>
        {
            for (; seen < Lines.Count; seen++) count += Lines[seen] == "[sound] waveSpawn" ? 1 : 0;
            return count;
        };
        Assert.True(Until(() => spawned() == 1, 4));
        Assert.Contains("[image] WaveWarningText: BeginningWave", Lines);

        string[] spawns = PrefabManager.instance.spawnDataFile.text.Split('\n');
        // The second field of the first wave-set line indexes a wave line. That line's fields
        // index the spawn lines.
        string[] wave = Fields(PrefabManager.instance.waveDataFile.text.Split('\n')[int.Parse(Fields(PrefabManager.instance.waveSetDataFile.text)[1])]);
        List<Vector3> portals = Live<Transform>().Where(t => t.name == "EnemySpawnParticles(Clone)").Select(t => t.position).ToList();
        Assert.Equal(wave.Length, EnemyNetworkController.instance.GetEnemyCount());
        for (int i = 0; i < wave.Length; i++)
        {
            string[] d = Fields(spawns[int.Parse(wave[i])]);
            _Enemy e = Enemy(i);
            // Spawn fields run id, height, angle, direction, colour, so the joined string reads
            // like HLAMPLEFTBLUE and is compared with the enemy's fields joined the same way.
            Assert.Equal(d[0] + d[3] + d[4], e.GetID() + "" + e.dir + e.type);
            // anglePosition takes the angle and then the height. The enemy must be within 1 unit
            // of that point and a portal within 0.01.
            Vector3 at = Math.anglePosition(float.Parse(d[2], CultureInfo.InvariantCulture), float.Parse(d[1], CultureInfo.InvariantCulture));
            Assert.True((at - e.transform.position).magnitude < 1f);
            Assert.Contains(portals, p => (p - at).magnitude < 0.01f);
        }

        // Every wave must spawn within 400 s, the last banner must be LastWave, and the win screen
        // must follow within 120 s.
        Assert.True(Until(() => spawned() == waves, 400));
        Assert.Equal("[image] WaveWarningText: LastWave", Lines.Last(l => l.StartsWith("[image] WaveWarningText")));
        Assert.True(Until(() => Engine.SceneName == "WinScreen", 120));
    }

    [Theory]
    [InlineData(EnemyID.HLAMP, ""), InlineData(EnemyID.SINLAMP, ""), InlineData(EnemyID.SEEKERLAMP, ""), InlineData(EnemyID.SANDGOLER, "")]
    [InlineData(EnemyID.CLOUDGOLER, ""), InlineData(EnemyID.GOBBLER, ""), InlineData(EnemyID.SWORDDJINN, ""), InlineData(EnemyID.HEAD, "X")]
    [InlineData(EnemyID.HEAD, "CROSS"), InlineData(EnemyID.HEAD, "SPIRAL"), InlineData(EnemyID.VASE, "SAW"), InlineData(EnemyID.VASE, "SQUARE")]
    [InlineData(EnemyID.VASE, "TRIANGLE")]
    public void EachEnemyMovesAndAttacksItsOwnWay(EnemyID id, string pattern)
    {
        Fight();
        // BLUE: it chases player 1 (angle 0, height 5).
        _Enemy e = id == EnemyID.HLAMP ? Put(id, BLUE, 180, 3, 0.5f)
            : id == EnemyID.SINLAMP ? Put(id, BLUE, 180, 9, 0.8f)
            : id == EnemyID.SEEKERLAMP ? Put(id, BLUE, 90, 9, 0.5f, 1)
            : id == EnemyID.SWORDDJINN ? Put(id, BLUE, 40, 5, 1, 0, Direction.LEFT)
            : id == EnemyID.HEAD ? Put(id, BLUE, 40)
            : id == EnemyID.VASE ? Put(id, BLUE, 180, 2, 0.5f, 0.5f)
            : Put(id, BLUE, 20, 5, 1);
        if (id == EnemyID.HEAD) ((head)e).SetPattern((HeadShotPatterns)Enum.Parse(typeof(HeadShotPatterns), pattern));
        if (id == EnemyID.VASE) ((vase)e).SetPattern((VasePatterns)Enum.Parse(typeof(VasePatterns), pattern));

        // Each frame: the enemy's angle and height, and every enemy shot alive with its frame.
        List<Vector2> path = new List<Vector2>();
        List<Tuple<int, Enemy_Projectile, Vector3>> shots = new List<Tuple<int, Enemy_Projectile, Vector3>>();
        // The run is 240 frames, 4 s. Each sample is taken before its step, so path[0] is the
        // start and path[60] is one second in.
        for (int f = 0; f < 240; f++)
        {
            path.Add(new Vector2(e.angle, e.transform.position.y));
            foreach (Enemy_Projectile p in Live<Enemy_Projectile>())
                shots.Add(Tuple.Create(f, p, new Vector3(p.angle, p.transform.position.y, 0)));
            Engine.Step();
        }
        // track follows the first shot of the named class and gives one position for each frame it
        // was alive.
        Func<string, List<Vector3>> track = type => shots.Where(s => s.Item2.GetType().Name == type)
            .GroupBy(s => s.Item2).First().Select(s => s.Item3).ToList();
        // headFireBall shots are grouped per shot and then by the frame each was first seen. Shots
        // fired together form one volley, and the volleys stay in firing order.
        List<Enemy_Projectile>[] volleys = shots.Where(s => s.Item2 is headFireBall).GroupBy(s => s.Item2)
            .GroupBy(g => g.First().Item1).Select(v => v.Select(g => g.Key).ToList()).ToArray();

        switch (id)
        {
            case EnemyID.HLAMP:
                Assert.All(path, p => Assert.Equal(3f, p.y));
                // Starting from 180° at speed 0.5, the lamp keeps its height of 3 and is at 200°
                // after one second.
                Assert.Equal(200f, path[60].x, 0.5f);
                break;
            case EnemyID.SINLAMP:
                // It dips from 9 to about 1.5 and is back at 9 by frame 188.
                Assert.Equal(1.5f, path.Min(p => p.y), 0.3f);
                Assert.Equal(9f, path[188].y, 0.3f);
                break;
            case EnemyID.SEEKERLAMP:
                // It drops from 9 to 7 in the first second and reaches player 1's height of 5 by
                // frame 180, closing in from 90° to below 80°.
                Assert.Equal(7f, path[60].y, 0.1f);
                Assert.Equal(5f, path[180].y, 0.01f);
                Assert.True(path[180].x < 80);
                break;
            case EnemyID.SANDGOLER:
            case EnemyID.CLOUDGOLER:
                // At player 1's angle: from below the ground up to 4, or from 15 down to 8.
                bool sand = id == EnemyID.SANDGOLER;
                List<Vector3> fist = track(sand ? "golerFist" : "cloudGolerFist");
                Assert.True(sand ? fist[0].y < -3.5f && fist.Max(p => p.y) >= 3.9f : fist[0].y > 14.5f && fist.Min(p => p.y) <= 8.1f);
                Assert.InRange(fist[0].x, -5.1f, 5.1f);
                break;
            case EnemyID.GOBBLER:
                List<Vector3> spit = track("gobblerShot");
                // Ten frames after it appears, the spit is more than 5° lower in angle.
                Assert.True(spit[10].x < spit[0].x - 5);
                break;
            case EnemyID.SWORDDJINN:
                // The djinn jumps more than 1° within a single frame at least once, and puts out
                // three or more sword attacks on one frame.
                Assert.True(Enumerable.Range(1, 239).Max(f => Mathf.Abs(path[f].x - path[f - 1].x)) > 1f);
                Assert.True(shots.Where(s => s.Item2 is swordDjinnAtk).GroupBy(s => s.Item1).Max(g => g.Count()) >= 3);
                break;
            case EnemyID.HEAD:
                List<Enemy_Projectile> v0 = volleys[0];
                // For X, each shot has equal horizontal and vertical speed and does move
                // vertically. For CROSS, one speed is near zero. For SPIRAL, the two shots mirror
                // each other and the next volley aims elsewhere.
                if (pattern == "X")
                    Assert.All(v0, p => Assert.True(Mathf.Abs(Mathf.Abs(p.hSpeed) - Mathf.Abs(p.vSpeed)) < 0.01f && p.vSpeed != 0));
                else if (pattern == "CROSS")
                    Assert.All(v0, p => Assert.True(System.Math.Min(Mathf.Abs(p.hSpeed), Mathf.Abs(p.vSpeed)) < 0.01f));
                else
                {
                    Assert.Equal(-v0[0].hSpeed, v0[1].hSpeed, 0.01f);
                    Assert.NotEqual(v0[0].hSpeed, volleys[1][0].hSpeed);
                }
                Assert.Equal(pattern == "SPIRAL" ? 2 : 4, v0.Count);
                break;
            case EnemyID.VASE:
                // Per frame: diagonal (both change), vertical only, horizontal only.
                int[] kind = new int[3];
                for (int f = 1; f < path.Count; f++)
                {
                    bool h = path[f].x != path[f - 1].x, v = path[f].y != path[f - 1].y;
                    if (h || v) kind[h && v ? 0 : v ? 1 : 2]++;
                }
                // SQUARE moves only straight, both ways. SAW moves diagonally and vertically but
                // never only horizontally. TRIANGLE moves only diagonally.
                Assert.Equal(pattern == "SQUARE", kind[0] == 0);
                Assert.Equal(pattern != "TRIANGLE", kind[1] > 0);
                Assert.Equal(pattern == "SQUARE", kind[2] > 0);
                break;
        }
    }

    [Fact]
    public void ShotsHitSwitchAndKillEnemiesThatFadeAtTheirEnd()
    {
        Fight();
        // One BLUE HLAMP pulls the tug to -1.
        _Enemy e = Put(EnemyID.HLAMP, BLUE, 340);
        Assert.Equal(-1, Tug);
        // Holding V fires player 1's shots, and the first hit takes health from 4 to 3.
        Assert.True(Until(() => e.health < 4, 2, KeyCode.V));
        Assert.Equal(3, e.health);
        Assert.Equal("GenericBlue_Glow", e.myMeshRender.material.name);
        // More hits cost it a life. It turns RED with 1 life left, health back at 4, layer 12,
        // focus on player 2, and the tug at +1.
        Assert.True(Until(() => e.type == RED, 3, KeyCode.V));
        Assert.Equal(new object[] { 1, 4, 12, P2, 1 }, new object[] { e.numLives, e.health, e.gameObject.layer, e.focus, Tug });
        Assert.True(Until(() => P1.exp > 0, 3));

        // Placed at 70°, near player 2 at 60°, it dies to player 2's Keypad3 fire, and the tug
        // returns to 0.
        e.SetPosition(70, 5);
        Assert.True(Until(() => !e.gameObject.activeSelf, 3, KeyCode.Keypad3));
        Assert.True(Has(Lines, "[sound] enemyDeath"));
        Assert.Contains(Live<Transform>(), t => t.name == "EnemyDeathParticles(Clone)");
        Assert.Equal(0, Tug);

        // With a 1 s lifespan it shows its fade material at 0.5 s and is gone by 1.05 s.
        e = Put(EnemyID.HLAMP, BLUE, 180, 3, life: 1);
        Engine.Run(0.5f);
        Assert.Equal("lampFade_b0", e.myMeshRender.material.name);
        Engine.Run(0.55f);
        Assert.False(e.gameObject.activeSelf);
        Assert.Equal(0, Tug);
    }

    [Theory]
    [InlineData(PlayerSelect.Kseth), InlineData(PlayerSelect.Ndoul), InlineData(PlayerSelect.Chain), InlineData(PlayerSelect.Croc)]
    public void BurstsAndPoisonWorkOnEnemiesAndTheirShots(PlayerSelect fighter)
    {
        Fight(fighter);
        if (fighter == PlayerSelect.Croc)
        {
            // With health 100, poison costs 4 every 0.5 s for five ticks, then ends.
            _Enemy p = Put(EnemyID.HLAMP, BLUE, 340, health: 100);
            Assert.True(Until(() => p.poisoned, 2, KeyCode.V));
            List<int> health = new List<int>();
            Engine.Run(0.25f);
            // Sampling starts 0.25 s in, between ticks. Each pass records health and then runs 0.5
            // s, giving seven readings from 0.25 s to 3.25 s.
            for (int i = 0; i < 7; i++, Engine.Run(0.5f)) health.Add(p.health);
            Assert.Equal(new[] { 100, 96, 92, 88, 84, 80, 80 }, health);
            Assert.False(p.poisoned);
            return;
        }
        // An enemy 2°/s away from player 1 and a shot drifting off, both within reach of its burst.
        _Enemy e = Put(EnemyID.HLAMP, BLUE, 7, 5, 0.05f);
        Enemy_Projectile s = Shot(EnemyID.HEAD, BLUE, 352, -0.1f);
        P1.level = 1;
        Do("B", "wait 0.3");
        if (fighter == PlayerSelect.Kseth)
        {
            // Kseth's burst turns both the enemy and the shot RED without taking a life, since the
            // lives stay at 2, and the tug moves to +1.
            Assert.Equal(new object[] { RED, 2, RED, 1 }, new object[] { e.type, e.numLives, s.type, Tug });
        }
        else if (fighter == PlayerSelect.Ndoul)
        {
            Assert.False(e.gameObject.activeSelf || s.gameObject.activeSelf);
            Assert.Equal(0, Tug);
        }
        else
        {
            // Chain's burst freezes both. The shot holds still, the enemy is still frozen 2.8 s
            // after B, and it is thawed and moving by 3.4 s.
            float a = e.angle, sa = s.angle;
            Engine.Run(0.3f);
            Assert.Equal(sa, s.angle);
            Engine.Run(2.2f);
            Assert.True(e.frozen);
            Assert.Equal(a, e.angle);
            Engine.Run(0.6f);
            Assert.False(e.frozen);
            Assert.True(e.angle > a);
            // Freezing it again restarts its thaw.
            e.Freeze();
            // Re-frozen 2 s in and then run 1.5 s more, it is past the first thaw time yet still
            // frozen.
            Engine.Run(2);
            e.Freeze();
            Engine.Run(1.5f);
            Assert.True(e.frozen);
        }
    }

    [Theory]
    [InlineData("body"), InlineData("shot"), InlineData("fist")]
    public void EnemiesShotsAndFistsKillTheFighterTheyTouch(string what)
    {
        // Player 1 is the Unchained: frozen ones spare it.
        Fight(PlayerSelect.Chain);
        Func<Component> make = () => what == "body" ? (Component)Put(EnemyID.HLAMP, BLUE, 0)
            : what == "shot" ? Shot(EnemyID.HEAD, BLUE, 0) : Shot(EnemyID.SANDGOLER, BLUE, 0, 0, 1);
        if (what != "fist")
        {
            // A frozen body or shot must leave player 1 alive for 0.3 s. The fist case skips this
            // check.
            Component frozen = make();
            if (frozen is _Enemy) ((_Enemy)frozen).Freeze(); else ((Enemy_Projectile)frozen).BurstFreeze();
            Engine.Run(0.3f);
            Assert.False(P1.isDead);
        }
        make();
        Assert.True(Until(() => P1.isDead, 2));
    }

    [Fact]
    public void TugFollowsEveryEnemyWeightAndEachDeathSwing()
    {
        Fight();
        // The tug weight of each EnemyID value in order. A RED enemy adds it and a BLUE one of the
        // same id takes it off again, so id 3 gives 6 and then 0.
        int[] weight = { 1, 1, 1, 6, 6, 6, 4, 8, 2 };
        for (int id = 0; id < weight.Length; id++)
        {
            Put((EnemyID)id, RED, 200 + 10 * id);
            Assert.Equal(weight[id], Tug);
            Put((EnemyID)id, BLUE, 205 + 10 * id);
            Assert.Equal(0, Tug);
        }
        // A BLUE HLAMP on player 1 kills it within 1 s. The tug stays at -1, and BLUE wins by 10
        // to 11 percent.
        Put(EnemyID.HLAMP, BLUE, 0);
        Assert.True(Until(() => P1.isDead, 1));
        Assert.Equal(-1, Tug);
        Assert.Equal(BLUE, TugController.instance.GetWinner());
        Assert.InRange(TugController.instance.WinPercent(), 10, 11);
    }

    [Fact]
    public void TugBalanceMovesByThePullEachSecond()
    {
        Fight();
        // Four RED HLAMPs pull +4, and held for 25 s that leaves RED winning by 9 to 11 percent.
        for (int i = 0; i < 4; i++) Put(EnemyID.HLAMP, RED, 180 + 10 * i);
        Engine.Run(25);
        Assert.Equal(4, Tug);
        Assert.Equal(RED, TugController.instance.GetWinner());
        Assert.InRange(TugController.instance.WinPercent(), 9, 11);
    }

    [Fact]
    public void SpawnDataGivesFieldsDefaultsAndPatterns()
    {
        Fight(waveSet: "0.5 0\r\n", waves: "1 0\r\n",
            spawns: "HLAMP 3 200 LEFT BLUE 5 0 0 0.5 0\r\n\r\n  HEAD\t4 30.5  LEFT RED 9 3 7 0 0 CROSS\r\n");
        Engine.Run(0.6f);
        _Enemy h = Enemy(0), l = Enemy(1);
        Assert.Equal(new object[] { EnemyID.HEAD, 30.5f, 4f, Direction.LEFT, RED, 9f, 3, 7 },
            new object[] { h.GetID(), h.angle, h.transform.position.y, h.dir, h.type, h.lifespan, h.numLives, h.health });
        // HLAMP's zero lives and health come out as 2 and 4, and its speed field of 0.5 comes out
        // as hSpeed 20.
        Assert.Equal(new object[] { EnemyID.HLAMP, 3f, BLUE, 5f, 2, 4, 20f },
            new object[] { l.GetID(), l.transform.position.y, l.type, l.lifespan, l.numLives, l.health, l.hSpeed });
        Assert.True(Until(() => Live<headFireBall>().Count > 0, 1));
        // CROSS makes every fireball move along a single axis.
        Assert.All(Live<headFireBall>(), p => Assert.True(System.Math.Min(Mathf.Abs(p.hSpeed), Mathf.Abs(p.vSpeed)) < 0.01f));
    }

    [Fact]
    public void LosingALifeSwitchesSideFocusLayerAndWeight()
    {
        Fight();
        _Enemy d = Put(EnemyID.SWORDDJINN, BLUE, 200);
        // A BLUE SWORDDJINN sits on layer 21 and pulls the tug to -8.
        Assert.Equal(new object[] { 21, -8 }, new object[] { d.gameObject.layer, Tug });
        EnemyNetworkController.instance.GetPhotonView().RPC("NetworkHit", PhotonTargets.All, d.GetObjectId(), 10);
        // After the hit it has 3 lives left and has switched to RED, layer 20, focus on player 2,
        // facing LEFT, with the tug at +8.
        Assert.Equal(new object[] { RED, 20, P2, Direction.LEFT, 10, 3, 8 },
            new object[] { d.type, d.gameObject.layer, d.focus, d.dir, d.health, d.numLives, Tug });
        Assert.True(Has(Lines, "[sound] planeSwitch"));
    }

    [Fact]
    public void PlayerOneSpawnsAndEachSideOwnsItsColour()
    {
        Fight();
        _Enemy blue = Put(EnemyID.HLAMP, BLUE, 200), red = Put(EnemyID.HLAMP, RED, 220);
        Assert.True(blue.isMine() && red.isMine());
        // Online as player 1 this side owns only the BLUE enemy, and as player 2 only the RED one.
        GameplayController.instance.SetNetworkMode(Network.Online);
        Assert.True(blue.isMine() && !red.isMine());
        GameplayController.instance.SetPlayerSide(PlayerSide.P2);
        Assert.True(!blue.isMine() && red.isMine());
        // Its own shot pool is empty while player 1's is not: a new shot is made.
        Assert.True(Shot(EnemyID.SANDGOLER, RED, 90).gameObject.activeSelf);

        // Player 2's spawner does nothing; its enemies come by id from player 1's.
        PrefabManager.instance.waveSetDataFile = new TextAsset("0.1 0");
        // A spawner on player 2's side with a wave due at 0.1 s adds nothing in 0.5 s.
        Factory.instance.CreateGameObject(PrefabManager.instance.EnemySpawner);
        Engine.Run(0.5f);
        Assert.Equal(2, EnemyNetworkController.instance.GetEnemyCount());
        // Enemies reach player 2 through the spawn RPC, which here gives a RED VASE with object id
        // 2 at 90°.
        EnemyNetworkController.instance.RPCNetworkSpawnEnemy((int)EnemyID.VASE, 2, 4, 90, 1, 0, 10, 0, 0, 0, 0);
        _Enemy v = Enemy(2);
        Assert.Equal(new object[] { EnemyID.VASE, 2, 90f, RED }, new object[] { v.GetID(), v.GetObjectId(), v.angle, v.type });
    }
}
