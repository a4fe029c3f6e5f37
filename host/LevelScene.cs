using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The "Level" scene (the fight): the managers and controllers the fight's scripts find, the maps,
// the camera, the lighting, the door canvas, the wave banner, and PrefabManager with every prefab
// it names (LevelPrefabs, LevelEnemies). Objects are created in a fixed order, so scene
// PhotonViews get the same ids on both clients.
public static class LevelScene
{
    public static bool Build()
    {
        // Managers found by FindObjectOfType.
        MaterialManager materials = Scenes.Make<MaterialManager>("MaterialManager");
        FillMaterials(materials);

        SoundManager sound = BuildSoundManager();

        // The controllers the match set-up and the factories use, one object each with the
        // PhotonView their RPCs go through. The tug and the level display start off: the match
        // set-up turns them on.
        Controller<ParticleNetworkController>();
        Controller<ProjectileNetworkController>();
        Controller<EnemyNetworkController>();
        Controller<CoinNetworkController>();
        TugController tug = Controller<TugController>();
        tug.m_photonView = tug.GetComponent<PhotonView>();
        tug.gameObject.SetActive(false);
        GameObject levelUp = BuildLevelUpController();
        levelUp.SetActive(false);

        // The camera and the lights.
        GameObject camera = Scenes.Make("Main Camera");
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 5, -35);
        SceneLighting lighting = Scenes.Make<SceneLighting>("SceneLighting");
        lighting.shadowLights = new Light[] { Scenes.Make<Light>("Directional Light", lighting.transform) };

        // The three maps: off until the match set-up turns the chosen one on.
        GameObject palace = BuildMap("Palace");
        GameObject cave = BuildMap("Cave");
        GameObject oasis = BuildMap("Oasis");

        // The HUD: the wave banner and the doors.
        GameObject hud = Scenes.Make("HUD");
        hud.AddComponent<Canvas>();
        GameObject waveWarning = BuildWaveWarnings(hud.transform);
        // "DoorCanvas": shut over the arena (the character select closed them); the match set-up
        // opens them.
        Doors.Build(true);

        // PrefabManager and every prefab it names.
        PrefabManager pm = Scenes.Make<PrefabManager>("PrefabManager");
        pm.Palace = palace;
        pm.Cave = cave;
        pm.Oasis = oasis;
        pm.MainCamera = camera;
        pm.TugController = tug.gameObject;
        pm.LevelController = levelUp;
        pm.WaveWarningText = waveWarning;
        pm.spawnDataFile = Data("spawnData.txt");
        pm.waveDataFile = Data("waveData.txt");
        pm.waveSetDataFile = Data("waveSetData.txt");
        LevelPrefabs.Build(pm);
        LevelEnemies.Build(pm);

        Placeholders.Fill(materials.gameObject);
        Placeholders.Fill(sound.gameObject);
        Placeholders.Fill(lighting.gameObject);
        Placeholders.Fill(hud);
        Placeholders.Fill(levelUp);

        // Started straight here (`--scene Level`), no menu has made the match's GameplayController
        // yet: it is made now, with its default picks, and sets the match up.
        GameplayController controller = GameplayController.instance;
        return true;
    }

    // A controller object with its script and the PhotonView its RPCs go through.
    static T Controller<T>() where T : Component
    {
        GameObject go = Scenes.Make(typeof(T).Name);
        go.AddComponent<PhotonView>();
        return go.AddComponent<T>();
    }

    // The data files the spawner reads, from assets/ beside the program.
    static TextAsset Data(string name)
    {
        string path = Path.Combine(AppContext.BaseDirectory, "assets", name);
        TextAsset asset = new TextAsset(File.Exists(path) ? File.ReadAllText(path) : "");
        asset.name = Path.GetFileNameWithoutExtension(name);
        return asset;
    }

    // Every material field of the manager gets a blank one; arrays hold one (renderers read
    // materials[0]).
    static void FillMaterials(MaterialManager m)
    {
        foreach (FieldInfo f in typeof(MaterialManager).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (f.FieldType == typeof(Material[]))
            {
                f.SetValue(m, new Material[1]);
            }
        }
    }

    static SoundManager BuildSoundManager()
    {
        GameObject go = Scenes.Make("SoundManager");
        PhotonView pv = go.AddComponent<PhotonView>();
        SoundManager s = go.AddComponent<SoundManager>();
        s.pv_sound = pv;
        Transform t = go.transform;

        s.level_palace = Scenes.Sound("level_palace", t);
        s.level_cave = Scenes.Sound("level_cave", t);
        s.level_oasis = Scenes.Sound("level_oasis", t);
        s.menuMusic = Scenes.Sound("menuMusic", t);
        s.menuMove = Scenes.Sound("menuMove", t);
        s.menuSelect = Scenes.Sound("menuSelect", t);
        s.theme_kseth = Scenes.Sound("theme_kseth", t);
        s.theme_ndoul = Scenes.Sound("theme_ndoul", t);
        s.theme_unchained = Scenes.Sound("theme_unchained", t);
        s.theme_zolwani = Scenes.Sound("theme_zolwani", t);
        s.theme_xernok = Scenes.Sound("theme_xernok", t);
        s.doorOpen = Scenes.Sound("doorOpen", t);
        s.doorClose = Scenes.Sound("doorClose", t);
        s.jarLaugh = Scenes.Sound("jarLaugh", t);

        s.lvlUp = Pool("lvlUp", t);
        s.planeSwitch = Pool("planeSwitch", t);
        s.shotHit = Pool("shotHit", t);
        s.playerFire = Pool("playerFire", t);
        s.bomb = Pool("bomb", t);
        s.gobblerShot = Pool("gobblerShot", t);
        s.golerAtk = Pool("golerAtk", t);
        s.pillarAtk = Pool("pillarAtk", t);
        s.headShot = Pool("headShot", t);
        s.swordAtk = Pool("swordAtk", t);
        s.universalEnemyDeaths = Pool("enemyDeath", t);
        s.playerDeaths = Pool("playerDeath", t);
        s.waveSpawns = Pool("waveSpawn", t);
        s.coinCollects = Pool("coinCollect", t);
        s.zolwaniBomb = Pool("zolwaniBomb", t);
        s.zolwaniShot = Pool("zolwaniShot", t);
        s.zolwaniDeath = Pool("zolwaniDeath", t);
        s.xernokBomb = Pool("xernokBomb", t);
        s.xernokShot = Pool("xernokShot", t);
        s.xernokDeath = Pool("xernokDeath", t);
        return s;
    }

    // A pooled sound: three sources under one name, played in turn.
    static AudioSource[] Pool(string name, Transform parent)
    {
        AudioSource[] pool = new AudioSource[3];
        for (int i = 0; i < pool.Length; i++)
        {
            pool[i] = Scenes.Sound(name, parent);
        }
        return pool;
    }

    // The level display: one Text per colour.
    static GameObject BuildLevelUpController()
    {
        GameObject go = Scenes.Make("LevelUpController");
        go.AddComponent<Canvas>();
        LevelUpController c = go.AddComponent<LevelUpController>();
        c.redLevel = Scenes.Make<Text>("redLevel", go.transform);
        c.blueLevel = Scenes.Make<Text>("blueLevel", go.transform);
        return go;
    }

    // A map: the arena with a few moving decorations, off at the start.
    static GameObject BuildMap(string name)
    {
        GameObject map = Scenes.Make(name, null, false);
        Transform t = map.transform;
        Scenes.Make("ring", t).AddComponent<MeshRenderer>();

        if (name == "Palace")
        {
            GameObject gem = Scenes.Make("gem", t);
            gem.AddComponent<MeshRenderer>();
            gem.AddComponent<gemMovement>();
            gem.transform.position = new Vector3(0, 12, 0);
            GameObject clock = Scenes.Make("bomb", t);
            clock.AddComponent<Bomb>();
        }
        else if (name == "Cave")
        {
            GameObject crystal = Scenes.Make("crystal", t);
            RenderQueue queue = crystal.AddComponent<RenderQueue>();
            queue.meshRender = crystal.AddComponent<MeshRenderer>();
            queue.SetRenderQueue = 3000;
            crystal.AddComponent<SinMovement>();
            crystal.transform.position = new Vector3(0, 14, 0);
        }
        else
        {
            GameObject water = Scenes.Make("water", t);
            cycleTextures cycle = water.AddComponent<cycleTextures>();
            cycle.meshRender = water.AddComponent<MeshRenderer>();
            cycle.textures = new Texture2D[3];
            GameObject cloud = Scenes.Make("cloud", t);
            moveHorizontal drift = cloud.AddComponent<moveHorizontal>();
            drift.startPosX = 300;
            drift.startPosY = 40;
            drift.startPosZ = 60;
            cloud.AddComponent<Vector3D>();
        }
        Placeholders.Fill(map);
        return map;
    }

    // The wave banner: an Image whose sprite the warnings swap, with the PhotonView its RPCs use.
    static GameObject BuildWaveWarnings(Transform parent)
    {
        GameObject go = Scenes.Make("WaveWarningText", parent);
        go.AddComponent<PhotonView>();
        WaveWarnings w = go.AddComponent<WaveWarnings>();
        w.text = go.AddComponent<Image>();
        return go;
    }
}
