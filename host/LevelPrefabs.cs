/*
 * Builds the fighter, shot, burst, coin, particle-effect, spawner and wave prefabs and stores each
 * in its PrefabManager field. Every builder makes a root and adds the components, colliders, tags
 * and children its scripts read. It then passes the root through Done, which fills it with
 * placeholder art and makes it a prefab. The public helpers Done, Child, Particles, Box, Sphere
 * and Skin are shared with LevelEnemies. Fighters are tagged Player, player shots pProj, bursts
 * pBurst and the coin coin.
 */
using UnityEngine;

// The Level's prefabs for the fighters, their shots and bursts, the coin, the particle effects,
// the spawner and the wave: each built the way its scripts read it (components, children by name
// and index, inspector fields, tags, colliders), then made a prefab asset (not in the scene).
public static class LevelPrefabs
{
    /// <summary>
    /// Each line assigns one finished prefab, and no builder reads another's result.
    /// </summary>
    public static void Build(PrefabManager pm)
    {
        // Fighters.
        pm.KSeth = Fighter<KSeth>("KSeth");
        pm.NDoul = Fighter<NDoul>("NDoul");
        pm.Unchained = Fighter<TheUnchained>("Unchained");
        pm.Xernok = Fighter<Xernok>("Xernok");
        pm.Zolwani = Fighter<Zolwani>("Zolwani");

        // Their shots.
        pm.KSethProj = GlowShot<KSethProj>("KSethProj");
        pm.NDoulProj = GlowShot<NDoulProj>("NDoulProj");
        pm.UnchainedProj = UnchainedProj();
        pm.XernokProj = XernokProj();
        pm.XernokProjExplode = XernokProjExplode();
        pm.XernokBurstMissle = XernokBurstMissle();
        pm.ZolwaniProj = ZolwaniProj();

        // Their bursts.
        pm.KSethBurst = KSethBurst();
        pm.NDoulBurst = NDoulBurst();
        pm.UnchainedBurst = UnchainedBurst();
        pm.XernokBurst = XernokBurst();

        pm.coin = Coin();

        // Particle effects.
        pm.EnemySpawnParticles = Effect<SpawnParticleBehavior>("EnemySpawnParticles");
        pm.EnemyDeathParticles = Effect<EnemyDeathParticleBehavior>("EnemyDeathParticles");
        pm.golerFistParticles = Effect<GolerFistParticleBehavior>("golerFistParticles");
        pm.cloudGolerFistParticles = Effect<CloudGolerFistParticleBehavior>("cloudGolerFistParticles");
        pm.KSethBurstEffect = KSethBurstEffect();
        pm.NDoulBurstEffect = NDoulBurstEffect();
        pm.UnchainedBurstEffect = Effect<ParticleBehavior>("UnchainedBurstEffect");
        pm.XernokBurstEffect = Effect<ParticleBehavior>("XernokBurstEffect");
        pm.ZolwaniBurstEffect = Effect<ParticleBehavior>("ZolwaniBurstEffect");
        pm.ZolwaniDebrisRed = Effect<ParticleBehavior>("ZolwaniDebrisRed");
        pm.ZolwaniDebrisBlue = Effect<ParticleBehavior>("ZolwaniDebrisBlue");
        pm.PlayerDeathParticleRed = DeathParticles("PlayerDeathParticleRed");
        pm.PlayerDeathParticleBlue = DeathParticles("PlayerDeathParticleBlue");

        // The spawner and the wave.
        pm.EnemySpawner = Spawner();
        pm.Wave = Wave();
    }

    // ---- helpers ----

    static GameObject Root(string name)
    {
        return Scenes.Make(name);
    }

    // Finishes a prefab: blank art, then out of the scene.
    public static GameObject Done(GameObject root)
    {
        // Fill runs before MakePrefab, so whatever it adds is part of the prefab. The root is
        // returned so callers can finish and assign in one expression.
        Placeholders.Fill(root);
        Engine.MakePrefab(root);
        return root;
    }

    public static GameObject Child(string name, GameObject parent, bool active = true)
    {
        // Children are active unless active is false, which effects that start hidden pass.
        return Scenes.Make(name, parent.transform, active);
    }

    public static ParticleSystem Particles(string name, GameObject parent, bool active = true)
    {
        // A MeshRenderer is added before the ParticleSystem, so the particles have a renderer on
        // the same object.
        GameObject go = Child(name, parent, active);
        go.AddComponent<MeshRenderer>();
        return go.AddComponent<ParticleSystem>();
    }

    public static BoxCollider Box(GameObject go, float x, float y, float z)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        // The collider is a trigger, and the kinematic Rigidbody lets trigger events fire while
        // physics leaves the object where scripts put it.
        box.isTrigger = true;
        box.size = new Vector3(x, y, z);
        go.AddComponent<Rigidbody>().isKinematic = true;
        return box;
    }

    public static SphereCollider Sphere(GameObject go, float radius)
    {
        SphereCollider sphere = go.AddComponent<SphereCollider>();
        sphere.isTrigger = true;
        sphere.radius = radius;
        go.AddComponent<Rigidbody>().isKinematic = true;
        return sphere;
    }

    // Two trail systems (each with a renderer, as the shots read), as the shots' m_particleTrails.
    static ParticleSystem[] Trails(GameObject shot)
    {
        // Both trails, trail1 and trail2, start active and are appended after whatever children
        // the shot already has.
        return new ParticleSystem[] { Particles("trail1", shot), Particles("trail2", shot) };
    }

    // ---- fighters ----

    // A fighter: tagged "Player", a trigger box and a Rigidbody, a PhotonView watching its
    // Transform (the owner's moves reach the other client); "body" holds the
    // Animation and the meshes; "LevelUpRed"/"LevelUpBlue" particles; the
    // invulnerability effect (off).
    static GameObject Fighter<T>(string name) where T : _Player
    {
        GameObject root = Root(name);
        root.tag = "Player";
        Box(root, 1f, 1.5f, 1f);
        // observed is set to the root's Transform, so its position is what the PhotonView carries.
        root.AddComponent<PhotonView>().observed = root.transform;

        // body is child 0, then LevelUpRed (1), LevelUpBlue (2) and invulEffect (3). For Zolwani,
        // the burst particles follow those.
        GameObject body = Child("body", root);
        Animation animate = body.AddComponent<Animation>();
        Particles("LevelUpRed", root);
        Particles("LevelUpBlue", root);
        // The invulnerability object gets only a ParticleSystem, with no MeshRenderer, and starts
        // inactive.
        GameObject invul = Child("invulEffect", root, false);
        invul.AddComponent<ParticleSystem>();

        T p = root.AddComponent<T>();
        // ModelBody is the body child's Transform, not the root's.
        p.ModelBody = body.transform;
        p.animate = animate;
        p.invulEffect = invul;

        // T is only known as _Player here, so each fighter's meshes are added through runtime type
        // checks. The branch matching the built class adds its meshes under body.
        KSeth kseth = p as KSeth;
        if (kseth != null)
        {
            // K'Seth and N'Doul get the same four meshes: bodyMesh, towel, wing_1 and wing_2.
            kseth.body = Skin("bodyMesh", body);
            kseth.towel = Skin("towel", body);
            kseth.wing_1 = Skin("wing_1", body);
            kseth.wing_2 = Skin("wing_2", body);
        }
        NDoul ndoul = p as NDoul;
        if (ndoul != null)
        {
            ndoul.body = Skin("bodyMesh", body);
            ndoul.towel = Skin("towel", body);
            ndoul.wing_1 = Skin("wing_1", body);
            ndoul.wing_2 = Skin("wing_2", body);
        }
        TheUnchained unchained = p as TheUnchained;
        if (unchained != null)
        {
            unchained.body = Skin("bodyMesh", body);
        }
        Xernok xernok = p as Xernok;
        if (xernok != null)
        {
            xernok.body = Skin("bodyMesh", body);
        }
        Zolwani zolwani = p as Zolwani;
        if (zolwani != null)
        {
            zolwani.body = Skin("bodyMesh", body);
            zolwani.carpet = Skin("carpet", body);
            zolwani.pipe = Skin("pipe", body);
            // Zolwani's extra particles go on the root, not under body.
            zolwani.burstInvul = Particles("burstInvul", root);
            zolwani.m_burstParticleEffects = new ParticleSystem[] { Particles("burstTrail1", root), Particles("burstTrail2", root) };
        }
        return Done(root);
    }

    public static SkinnedMeshRenderer Skin(string name, GameObject parent)
    {
        // Adds a child object with a SkinnedMeshRenderer; LevelEnemies uses it for enemy meshes
        // too.
        return Child(name, parent).AddComponent<SkinnedMeshRenderer>();
    }

    // ---- player shots ----

    // A player shot: a MeshRenderer on the root (Projectile.Activate reads it), a trigger, a
    // Rigidbody.
    static GameObject Shot<T>(string name, out T shot) where T : Projectile
    {
        GameObject root = Root(name);
        // pProj marks player shots, and the box is flat at 0.8 by 0.4 by 0.8.
        root.tag = "pProj";
        root.AddComponent<MeshRenderer>();
        Box(root, 0.8f, 0.4f, 0.8f);
        shot = root.AddComponent<T>();
        // The trails start empty, and GlowShot and XernokBurstMissle replace them with two trails.
        shot.m_particleTrails = new ParticleSystem[0];
        return root;
    }

    // K'Seth's and N'Doul's shots: a glow mesh beside the root's, and trails.
    static GameObject GlowShot<T>(string name) where T : Projectile
    {
        T p;
        GameObject root = Shot(name, out p);
        // Projectile doesn't expose meshRender_2, so the field is looked up on T by name and set
        // through reflection. If T has no public field of that name, GetField returns null and
        // SetValue throws. The glow child comes before the trails, so it is child 0.
        typeof(T).GetField("meshRender_2").SetValue(p, Child("glow", root).AddComponent<MeshRenderer>());
        p.m_particleTrails = Trails(root);
        return Done(root);
    }

    static GameObject UnchainedProj()
    {
        UnchainedProj p;
        GameObject root = Shot("UnchainedProj", out p);
        // These are four inactive children, one per colour and side.
        p.red_L = Child("red_L", root, false);
        p.red_R = Child("red_R", root, false);
        p.blue_L = Child("blue_L", root, false);
        p.blue_R = Child("blue_R", root, false);
        return Done(root);
    }

    static GameObject XernokProj()
    {
        XernokProj p;
        GameObject root = Shot("XernokProj", out p);
        // The aura child stays active while the explosion particles start inactive.
        p.normalScale = 1f;
        p.auraEffect = Child("aura", root);
        p.explosionEffect = Particles("explosion", root, false).gameObject;
        return Done(root);
    }

    static GameObject XernokProjExplode()
    {
        XernokProjExplode p;
        GameObject root = Shot("XernokProjExplode", out p);
        // This shot has only the shared layout, with no extra children.
        return Done(root);
    }

    static GameObject XernokBurstMissle()
    {
        XernokBurstMissle p;
        GameObject root = Shot("XernokBurstMissle", out p);
        p.m_particleTrails = Trails(root);
        return Done(root);
    }

    static GameObject ZolwaniProj()
    {
        ZolwaniProj p;
        GameObject root = Shot("ZolwaniProj", out p);
        p.m_RedParticles = Particles("redPoison", root).gameObject;
        p.m_BlueParticles = Particles("bluePoison", root).gameObject;
        return Done(root);
    }

    // ---- bursts ----

    static GameObject Burst<T>(string name, float radius, out T burst) where T : Projectile
    {
        // Bursts use a sphere trigger whose radius differs per fighter: K'Seth 1.5, N'Doul 6,
        // Unchained 5 and Xernok 1.
        GameObject root = Root(name);
        root.tag = "pBurst";
        root.AddComponent<MeshRenderer>();
        Sphere(root, radius);
        burst = root.AddComponent<T>();
        burst.m_particleTrails = new ParticleSystem[0];
        return root;
    }

    static GameObject KSethBurst()
    {
        KSethBurst b;
        return Done(Burst("KSethBurst", 1.5f, out b));
    }

    static GameObject NDoulBurst()
    {
        NDoulBurst b;
        return Done(Burst("NDoulBurst", 6f, out b));
    }

    static GameObject UnchainedBurst()
    {
        UnchainedBurst b;
        GameObject root = Burst("UnchainedBurst", 5f, out b);
        // The two chain particle systems go into the script's fields a and b.
        b.a = Particles("chainsA", root);
        b.b = Particles("chainsB", root);
        return Done(root);
    }

    static GameObject XernokBurst()
    {
        XernokBurst b;
        return Done(Burst("XernokBurst", 1f, out b));
    }

    // ---- coin ----

    static GameObject Coin()
    {
        GameObject root = Root("coin");
        root.tag = "coin";
        // The coin has a 0.5-radius trigger sphere on the root and its mesh on the gem child.
        Sphere(root, 0.5f);
        Child("gem", root).AddComponent<MeshRenderer>();
        root.AddComponent<_Coin>();
        return Done(root);
    }

    // ---- particle effects ----

    static GameObject Effect<T>(string name) where T : ParticleBehavior
    {
        GameObject root = Root(name);
        // The MeshRenderer, ParticleSystem and behaviour all sit on the root, with no children.
        root.AddComponent<MeshRenderer>();
        root.AddComponent<ParticleSystem>();
        root.AddComponent<T>();
        return Done(root);
    }

    static GameObject KSethBurstEffect()
    {
        GameObject root = Root("KSethBurstEffect");
        KSethBurstParticleBehavior b = root.AddComponent<KSethBurstParticleBehavior>();
        // Both systems start active and are listed in order, sparks then ring.
        b.m_particleSystems = new ParticleSystem[] { Particles("sparks", root), Particles("ring", root) };
        return Done(root);
    }

    static GameObject NDoulBurstEffect()
    {
        GameObject root = Root("NDoulBurstEffect");
        NdoulBurstParticleBehavior b = root.AddComponent<NdoulBurstParticleBehavior>();
        // Red and blue start inactive, and each is handed over both as an object and as a
        // one-element array.
        ParticleSystem red = Particles("red", root, false);
        ParticleSystem blue = Particles("blue", root, false);
        b.m_particleObjectRed = red.gameObject;
        b.m_particleObjectBlue = blue.gameObject;
        b.m_particleSystemsRed = new ParticleSystem[] { red };
        b.m_particleSystemsBlue = new ParticleSystem[] { blue };
        return Done(root);
    }

    static GameObject DeathParticles(string name)
    {
        GameObject root = Root(name);
        // Unlike Effect, this root has no MeshRenderer.
        root.AddComponent<ParticleSystem>();
        root.AddComponent<RespawnParticleBehavior>();
        return Done(root);
    }

    // ---- spawner and wave ----

    static GameObject Spawner()
    {
        GameObject root = Root("EnemySpawner");
        // The root holds only the EnemySpawner script.
        root.AddComponent<EnemySpawner>();
        return Done(root);
    }

    static GameObject Wave()
    {
        GameObject root = Root("Wave");
        EnemySpawnInstance w = root.AddComponent<EnemySpawnInstance>();
        // The portal particles start active and serve as the wave's m_particleObject.
        w.m_particleObject = Particles("portal", root).gameObject;
        return Done(root);
    }
}
