/*
 * A single Factory, made on first use, maps each id through a switch to one of PrefabManager's
 * templates and clones it. CreateEnemy, CreateEnemyProjectile and CreatePlayerProjectile all end
 * in CreateFromPrefab, which clones through CreateGameObject and then applies the active state the
 * caller passed. An id with no case in a switch leaves the prefab null.
 */
using UnityEngine;

/// <summary>
/// Builds game objects from PrefabManager's templates. Templates are switched off by
/// SetUpPrefabs, so every clone is switched on here; the Create* calls then set the state asked
/// for.
/// </summary>
public class Factory
{
    private static Factory m_instance;

    /// <summary>
    /// Private, so the instance property is the only way to get a Factory.
    /// </summary>
    private Factory()
    {
    }

    public static Factory instance
    {
        get
        {
            if (m_instance == null)
            {
                // Made on the first access and kept in the static field from then on.
                m_instance = new Factory();
            }
            return m_instance;
        }
    }

    public GameObject CreateGameObject(GameObject inPrefab)
    {
        // The clone copies the template's inactive state and is made with no parent.
        GameObject clone = Object.Instantiate(inPrefab) as GameObject;
        // With no parent, this makes the clone active in the hierarchy, so its Awake and OnEnable
        // run here even when CreateFromPrefab switches it off right after.
        clone.SetActive(true);
        return clone;
    }

    public GameObject CreatePlayerProjectile(PlayerID inPlayerEnum, bool inActive)
    {
        GameObject prefab = null;

        // TOTALPLAYERS has no case here, so it gives null.
        switch (inPlayerEnum)
        {
            case PlayerID.KSETH:
                prefab = PrefabManager.instance.KSethProj;
                break;
            case PlayerID.NDOUL:
                prefab = PrefabManager.instance.NDoulProj;
                break;
            case PlayerID.UNCHAINED:
                prefab = PrefabManager.instance.UnchainedProj;
                break;
            case PlayerID.XERNOK:
                prefab = PrefabManager.instance.XernokProj;
                break;
            case PlayerID.ZOLWANI:
                prefab = PrefabManager.instance.ZolwaniProj;
                break;
            // The missile shares PlayerID with the fighters but sits after TOTALPLAYERS; it maps
            // to the burst missile template.
            case PlayerID.XERNOK_MISSLE:
                prefab = PrefabManager.instance.XernokBurstMissle;
                break;
        }

        return CreateFromPrefab(prefab, inActive);
    }

    public GameObject CreateEnemyProjectile(EnemyID inEnemyEnum, bool inActive)
    {
        GameObject prefab = null;

        // HLAMP, SINLAMP, SEEKERLAMP and VASE have no case here, so they give null.
        switch (inEnemyEnum)
        {
            case EnemyID.SANDGOLER:
                prefab = PrefabManager.instance.golerFist;
                break;
            case EnemyID.CLOUDGOLER:
                prefab = PrefabManager.instance.cloudGolerFist;
                break;
            case EnemyID.GOBBLER:
                prefab = PrefabManager.instance.gobblerShot;
                break;
            case EnemyID.HEAD:
                prefab = PrefabManager.instance.headFireBall;
                break;
            case EnemyID.SWORDDJINN:
                prefab = PrefabManager.instance.swordDjinnAtk;
                break;
        }

        return CreateFromPrefab(prefab, inActive);
    }

    public GameObject CreateEnemy(EnemyID inEnemyEnum, bool inActive)
    {
        GameObject prefab = null;

        switch (inEnemyEnum)
        {
            case EnemyID.HLAMP:
                prefab = PrefabManager.instance.hLamp;
                break;
            case EnemyID.SINLAMP:
                prefab = PrefabManager.instance.sinLamp;
                break;
            case EnemyID.SEEKERLAMP:
                prefab = PrefabManager.instance.seekerLamp;
                break;
            case EnemyID.SANDGOLER:
                prefab = PrefabManager.instance.goler;
                break;
            case EnemyID.CLOUDGOLER:
                prefab = PrefabManager.instance.cloudGoler;
                break;
            case EnemyID.GOBBLER:
                prefab = PrefabManager.instance.gobbler;
                break;
            case EnemyID.HEAD:
                prefab = PrefabManager.instance.head;
                break;
            case EnemyID.SWORDDJINN:
                prefab = PrefabManager.instance.swordDjinn;
                break;
            case EnemyID.VASE:
                prefab = PrefabManager.instance.vase;
                break;
        }

        return CreateFromPrefab(prefab, inActive);
    }

    /// <summary>
    /// An id with no template gives null, which the callers log.
    /// </summary>
    private GameObject CreateFromPrefab(GameObject inPrefab, bool inActive)
    {
        // A null prefab, from an id with no case or an unset template, stops here before any clone
        // is made.
        if (inPrefab == null)
        {
            return null;
        }

        GameObject clone = CreateGameObject(inPrefab);
        // When inActive is false, this switches the clone off again after CreateGameObject turned
        // it on.
        clone.SetActive(inActive);
        return clone;
    }
}
