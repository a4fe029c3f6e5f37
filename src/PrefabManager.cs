/*
 * Holds inspector-assigned references to the scene, enemy, player, projectile and effect templates
 * and to the data text files, reached through a lazily found shared instance. SetUpPrefabs
 * switches off a fixed subset of those templates. Instantiate copies a template's active state, so
 * copies made after that call start inactive until something enables them.
 */
using UnityEngine;

/// <summary>
/// This class is used to store all the prefabs used in the game. Some are
/// used to instantiate new entities, others just needed to reference, for
/// instance, the script attached to the Object that is instantiated.
/// </summary>
public class PrefabManager : MonoBehaviour
{
    private static PrefabManager _instance;
    /// <summary>
    /// The first read searches the loaded scene with FindObjectOfType and caches the result. It
    /// returns null when no PrefabManager exists. Unity's null check also matches a destroyed
    /// object, so a destroyed cached instance triggers a fresh search.
    /// </summary>
    public static PrefabManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<PrefabManager>();
            }

            return _instance;
        }
    }
    public GameObject Palace, Cave, Oasis, MainCamera, Wave, EnemySpawner;
    //particle stuff
    public GameObject EnemySpawnParticles, EnemyDeathParticles;
    // Tug
    public GameObject TugController, LevelController;
    // Players
    public GameObject NDoul, NDoulProj, NDoulBurst;
    public GameObject KSeth, KSethProj, KSethBurst;
    public GameObject Unchained, UnchainedProj, UnchainedBurst;
    public GameObject Xernok, XernokProj, XernokProjExplode, XernokBurstMissle, XernokBurst;
    // Enemies
    public GameObject Zolwani, ZolwaniProj;
    public GameObject coin, hLamp, sinLamp, seekerLamp, goler, golerFist, golerFistParticles, cloudGoler, cloudGolerFist, cloudGolerFistParticles, gobbler, gobblerShot, head, headFireBall, swordDjinn, swordDjinnAtk, vase;
    // Text Assets
    public TextAsset spawnDataFile, waveDataFile, waveSetDataFile;
    // Player Burst Effects
    public GameObject KSethBurstEffect, NDoulBurstEffect, UnchainedBurstEffect, XernokBurstEffect, ZolwaniBurstEffect;
    // Player Deaths
    public GameObject PlayerDeathParticleRed, PlayerDeathParticleBlue;
    // Zolwani Debris
    public GameObject ZolwaniDebrisBlue, ZolwaniDebrisRed;

    //Wave warning prefab
    public GameObject WaveWarningText;

    /// <summary>
    /// Every field touched here must be assigned in the inspector; an unassigned one throws at its
    /// SetActive call, and the lines after it never run. Palace, Cave, Oasis, MainCamera, the boss
    /// models, the fist, death and debris particles, the wave warning text and the controllers are
    /// left as they are.
    /// </summary>
    public void SetUpPrefabs()
    {
        EnemySpawner.SetActive(false);
        Wave.SetActive(false);
        NDoulProj.SetActive(false);
        NDoulBurst.SetActive(false);
        KSethProj.SetActive(false);
        KSethBurst.SetActive(false);
        UnchainedProj.SetActive(false);
        UnchainedBurst.SetActive(false);
        XernokProj.SetActive(false);
        XernokProjExplode.SetActive(false);
        XernokBurst.SetActive(false);
        XernokBurstMissle.SetActive(false);
        ZolwaniProj.SetActive(false);
        coin.SetActive(false);
        hLamp.SetActive(false);
        sinLamp.SetActive(false);
        seekerLamp.SetActive(false);
        goler.SetActive(false);
        golerFist.SetActive(false);
        cloudGoler.SetActive(false);
        cloudGolerFist.SetActive(false);
        gobbler.SetActive(false);
        gobblerShot.SetActive(false);
        head.SetActive(false);
        headFireBall.SetActive(false);
        swordDjinn.SetActive(false);
        swordDjinnAtk.SetActive(false);
        vase.SetActive(false);
        KSethBurstEffect.SetActive(false);
        NDoulBurstEffect.SetActive(false);
        UnchainedBurstEffect.SetActive(false);
        XernokBurstEffect.SetActive(false);
        ZolwaniBurstEffect.SetActive(false);
    }
}
