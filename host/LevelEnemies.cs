/*
 * Builds the enemy and enemy-shot prefabs and stores them in PrefabManager. All enemies but the
 * vase go through Enemy<T>, which lays out the root, the model child and the effect children in a
 * fixed order. Each builder then adds its own meshes under the model, picks one as myMeshRender
 * and hands the root to LevelPrefabs.Done. Shots start from Fist<T> or Shot<T>, and their builders
 * append the children their scripts read by index before Done. The collider, child and finishing
 * helpers come from LevelPrefabs.
 */
using UnityEngine;

// The Level's enemy and enemy-shot prefabs: a trigger box root tagged "Enemy" with the script,
// child 0 the model (Animation, and its child 0 the skinned mesh), then the poisoned, chained and
// side-switch effects; fists tagged "Fist" and shots tagged "eProj" with the children their
// scripts take by index.
public static class LevelEnemies
{
    /// <summary>
    /// Enemies are built before their shots, and each builder returns the finished root that
    /// becomes the PrefabManager field.
    /// </summary>
    public static void Build(PrefabManager pm)
    {
        pm.hLamp = OneMesh<horizontalLamp>("hLamp");
        pm.sinLamp = OneMesh<sinLamp>("sinLamp");
        pm.seekerLamp = OneMesh<seekerLamp>("seekerLamp");
        pm.goler = OneMesh<goler>("goler");
        pm.cloudGoler = OneMesh<cloudGoler>("cloudGoler");
        pm.gobbler = Gobbler();
        pm.head = Head();
        pm.swordDjinn = SwordDjinn();
        pm.vase = Vase();

        pm.golerFist = Fist<golerFist>("golerFist");
        pm.cloudGolerFist = Fist<cloudGolerFist>("cloudGolerFist");
        pm.gobblerShot = GobblerShot();
        pm.headFireBall = HeadFireBall();
        pm.swordDjinnAtk = SwordDjinnAtk();
    }

    // The common enemy: root with a trigger box; child 0 "model" with the Animation; the effects
    // after it.
    static T Enemy<T>(string name, out GameObject model) where T : _Enemy
    {
        GameObject root = Scenes.Make(name);
        root.tag = "Enemy";
        // Box adds a 1.5-unit trigger cube and a kinematic Rigidbody; Unity raises trigger events
        // only when one of the two colliders has a Rigidbody.
        LevelPrefabs.Box(root, 1.5f, 1.5f, 1.5f);
        // model is made first, so it is child 0, and the four effect children follow at indices 1
        // to 4.
        model = LevelPrefabs.Child("model", root);
        Animation animate = model.AddComponent<Animation>();
        T e = root.AddComponent<T>();
        e.animate = animate;
        // The poisoned and chained effects start inactive, while the side-switch effects rtb and
        // btr are left active.
        e.poisonedEffect = LevelPrefabs.Particles("poisoned", root, false).gameObject;
        e.chainedEffect = LevelPrefabs.Child("chained", root, false);
        e.rtbEffect = LevelPrefabs.Particles("rtb", root).gameObject;
        e.btrEffect = LevelPrefabs.Particles("btr", root).gameObject;
        return e;
    }

    // Lamps and golers: one skinned mesh on the model.
    static GameObject OneMesh<T>(string name) where T : _Enemy
    {
        GameObject model;
        T e = Enemy<T>(name, out model);
        // The mesh goes under model, not the root, so it is model's child 0 as the layout expects.
        e.myMeshRender = LevelPrefabs.Skin("mesh", model);
        return LevelPrefabs.Done(e.gameObject);
    }

    static GameObject Gobbler()
    {
        GameObject model;
        gobbler e = Enemy<gobbler>("gobbler", out model);
        e.body = LevelPrefabs.Skin("body", model);
        e.fez = LevelPrefabs.Skin("fez", model);
        e.eyes = LevelPrefabs.Skin("eyes", model);
        e.gems = LevelPrefabs.Skin("gems", model);
        e.zipper1 = LevelPrefabs.Skin("zipper1", model);
        e.zipper2 = LevelPrefabs.Skin("zipper2", model);
        // Gobbler has six skinned meshes, and body is the one handed to myMeshRender.
        e.myMeshRender = e.body;
        return LevelPrefabs.Done(e.gameObject);
    }

    static GameObject Head()
    {
        GameObject model;
        head e = Enemy<head>("head", out model);
        e.face = LevelPrefabs.Skin("face", model);
        e.eyes = LevelPrefabs.Skin("eyes", model);
        e.hat = LevelPrefabs.Skin("hat", model);
        e.stash = LevelPrefabs.Skin("stash", model);
        // Of the head's four meshes, face is the one handed to myMeshRender.
        e.myMeshRender = e.face;
        return LevelPrefabs.Done(e.gameObject);
    }

    static GameObject SwordDjinn()
    {
        GameObject model;
        swordDjinn e = Enemy<swordDjinn>("swordDjinn", out model);
        // The trail renderer sits on the root and starts disabled.
        e.gameObject.AddComponent<TrailRenderer>().enabled = false;
        e.body = LevelPrefabs.Skin("body", model);
        // The gems, faces and sword are plain MeshRenderers, unlike the skinned body. Model's
        // children run body, gem1, gem2, face1, face2, face3, sword.
        e.gem1 = Mesh("gem1", model);
        e.gem2 = Mesh("gem2", model);
        e.face1 = Mesh("face1", model);
        e.face2 = Mesh("face2", model);
        e.face3 = Mesh("face3", model);
        e.sword = Mesh("sword", model);
        e.myMeshRender = e.body;
        // The fire particles are appended to the root after the shared effects and start inactive.
        e.m_redFireParticleObject = LevelPrefabs.Particles("redFire", e.gameObject, false).gameObject;
        e.m_blueFireParticleObject = LevelPrefabs.Particles("blueFire", e.gameObject, false).gameObject;
        return LevelPrefabs.Done(e.gameObject);
    }

    // The vase finds its mesh as the child "body".
    static GameObject Vase()
    {
        // The vase skips Enemy<T>, so it has no model child and no Animation. Its body is child 0
        // of the root, with the same four effects after it.
        GameObject root = Scenes.Make("vase");
        root.tag = "Enemy";
        LevelPrefabs.Box(root, 1.5f, 1.5f, 1.5f);
        SkinnedMeshRenderer body = LevelPrefabs.Skin("body", root);
        vase e = root.AddComponent<vase>();
        e.myMeshRender = body;
        e.poisonedEffect = LevelPrefabs.Particles("poisoned", root, false).gameObject;
        e.chainedEffect = LevelPrefabs.Child("chained", root, false);
        e.rtbEffect = LevelPrefabs.Particles("rtb", root).gameObject;
        e.btrEffect = LevelPrefabs.Particles("btr", root).gameObject;
        return LevelPrefabs.Done(root);
    }

    static MeshRenderer Mesh(string name, GameObject parent)
    {
        // Makes a plain MeshRenderer child, used for parts that are not skinned.
        return LevelPrefabs.Child(name, parent).AddComponent<MeshRenderer>();
    }

    // ---- enemy shots ----

    // A fist: tall trigger box tagged "Fist"; child 0 the fist's mesh.
    static GameObject Fist<T>(string name) where T : Enemy_Projectile
    {
        GameObject root = Scenes.Make(name);
        root.tag = "Fist";
        // The root carries its own MeshRenderer as well as the child fist mesh.
        root.AddComponent<MeshRenderer>();
        // The trigger box is tall: 3 units high and 1.2 wide and deep.
        LevelPrefabs.Box(root, 1.2f, 3f, 1.2f);
        Mesh("fist", root);
        T p = root.AddComponent<T>();
        // An empty array, not null, leaves the fist with no particle trails.
        p.m_particleTrails = new ParticleSystem[0];
        return LevelPrefabs.Done(root);
    }

    /// <summary>
    /// Unlike Fist, Shot returns before Done so the caller can add children first, and the caller
    /// then calls Done itself.
    /// </summary>
    static T Shot<T>(string name, float radius) where T : Enemy_Projectile
    {
        GameObject root = Scenes.Make(name);
        root.tag = "eProj";
        root.AddComponent<MeshRenderer>();
        // The sphere trigger's radius is 0.4 for the gobbler and head shots and 2 for the djinn
        // attack.
        LevelPrefabs.Sphere(root, radius);
        T p = root.AddComponent<T>();
        p.m_particleTrails = new ParticleSystem[0];
        return p;
    }

    // Child 0 holds the mesh, and under it the blue (0) and red (1) particles.
    static GameObject GobblerShot()
    {
        gobblerShot p = Shot<gobblerShot>("gobblerShot", 0.4f);
        GameObject shot = LevelPrefabs.Child("shot", p.gameObject);
        // shot carries a mesh, with the blue and red particles as its children 0 and 1 in that
        // order.
        shot.AddComponent<MeshRenderer>();
        LevelPrefabs.Particles("blue", shot, false);
        LevelPrefabs.Particles("red", shot, false);
        return LevelPrefabs.Done(p.gameObject);
    }

    static GameObject HeadFireBall()
    {
        headFireBall p = Shot<headFireBall>("headFireBall", 0.4f);
        // fireball is child 0. The inactive red and blue particles are also kept by field, not
        // only by index.
        Mesh("fireball", p.gameObject);
        p.m_redParticle = LevelPrefabs.Particles("red", p.gameObject, false).gameObject;
        p.m_blueParticle = LevelPrefabs.Particles("blue", p.gameObject, false).gameObject;
        return LevelPrefabs.Done(p.gameObject);
    }

    // Child 0 the red particle, child 1 the blue.
    static GameObject SwordDjinnAtk()
    {
        swordDjinnAtk p = Shot<swordDjinnAtk>("swordDjinnAtk", 2f);
        // Red is created first, so it is child 0 and blue is child 1.
        LevelPrefabs.Particles("red", p.gameObject, false);
        LevelPrefabs.Particles("blue", p.gameObject, false);
        return LevelPrefabs.Done(p.gameObject);
    }
}
