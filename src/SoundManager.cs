/*
 * Plays game sound effects, and most effects are backed by an array of AudioSources used in turn.
 * Each [PunRPC] method plays the source at its private index, then advances that index by one
 * modulo the array length. Repeated calls therefore cycle through the array, and a new play can
 * start on a different source while the previous one is still sounding. The index lives in each
 * client's own instance, so every client cycles independently. Single-source fields such as level
 * themes, menu, boss theme and door sounds have no index and no method here.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    private static SoundManager _instance;
    /// <summary>
    /// Finds the first SoundManager in the loaded scene on first use and caches it. It yields null
    /// if none exists. It searches again if the cached object was destroyed, because Unity's null
    /// check treats destroyed objects as null.
    /// </summary>
    public static SoundManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<SoundManager>();
            }
            return _instance;
        }
    }

    public PhotonView pv_sound;

    //Level themes
    public AudioSource level_palace;
    public AudioSource level_cave;
    public AudioSource level_oasis;

    //Menu Sounds
    public AudioSource menuMusic;
    public AudioSource menuMove;
    public AudioSource menuSelect;

    //Boss themes
    public AudioSource theme_kseth;
    public AudioSource theme_ndoul;
    public AudioSource theme_unchained;
    public AudioSource theme_zolwani;
    public AudioSource theme_xernok;

    //Door sounds
    public AudioSource doorOpen;
    public AudioSource doorClose;

    //Level Up sound
    public AudioSource[] lvlUp;
    /// <summary>
    /// Index of the next lvlUp source to play. It starts at 0 and stays within 0..Length-1 because
    /// each call wraps it with a modulo. Every other i_ field below follows the same rule for its
    /// own array.
    /// </summary>
    private int i_lvlUp = 0;

    //Plane switch sound
    public AudioSource[] planeSwitch;
    private int i_planeSwitch = 0;

    //Shot hits sound
    public AudioSource[] shotHit;
    private int i_shotHit = 0;

    //Player shot fire sound
    public AudioSource[] playerFire;
    private int i_playerFire = 0;

    //Player bomb sound
    public AudioSource[] bomb;
    private int i_bomb = 0;

    //Gobbler shot sound
    public AudioSource[] gobblerShot;
    private int i_gobblerShot = 0;

    //Goler fist atk sound
    public AudioSource[] golerAtk;
    private int i_golerAtk = 0;

    //Pillar atk sound
    public AudioSource[] pillarAtk;
    private int i_pillarAtk = 0;

    //Head's atk sound
    public AudioSource[] headShot;
    private int i_headShot = 0;

    //Jar laugh sound
    public AudioSource jarLaugh;

    //Sword attack sound
    public AudioSource[] swordAtk;
    private int i_swordAtk = 0;


    //Universal enemy death
    public AudioSource[] universalEnemyDeaths;
    private int i_enemyDeaths = 0;

    //Playter death
    public AudioSource[] playerDeaths;
    private int i_playerDeaths = 0;

    //Wave spawn
    public AudioSource[] waveSpawns;
    private int i_waveSpawn = 0;

    //Coin collect
    public AudioSource[] coinCollects;
    private int i_coin = 0;


    //Zolwani attacks
    public AudioSource[] zolwaniBomb;
    private int i_zolwaniBomb = 0;
    public AudioSource[] zolwaniShot;
    private int i_zolwaniShot = 0;
    public AudioSource[] zolwaniDeath;
    private int i_zolwaniDeath = 0;

    //Xernok attacks
    public AudioSource[] xernokBomb;
    private int i_xernokBomb = 0;
    public AudioSource[] xernokShot;
    private int i_xernokShot = 0;
    public AudioSource[] xernokDeath;
    private int i_xernokDeath= 0;

    [PunRPC]
    public void PlayZolShot()
    {
        // Each Play method needs its array to hold at least one non-null source, since indexing an
        // empty array throws before the modulo line runs. Example with three sources: successive
        // calls play elements 0, 1, 2, then 0 again.
        zolwaniShot[i_zolwaniShot].Play();
        // The index advances after Play rather than before, so the very first call plays element
        // 0.
        i_zolwaniShot = (i_zolwaniShot + 1) % zolwaniShot.Length;
    }
    [PunRPC]
    public void PlayZolBomb()
    {
        zolwaniBomb[i_zolwaniBomb].Play();
        i_zolwaniBomb = (i_zolwaniBomb + 1) % zolwaniBomb.Length;
    }
    [PunRPC]
    public void PlayZolDeath()
    {
        zolwaniDeath[i_zolwaniDeath].Play();
        i_zolwaniDeath = (i_zolwaniDeath + 1) % zolwaniDeath.Length;
    }


    [PunRPC]
    public void PlayXernokShot()
    {
        xernokShot[i_xernokShot].Play();
        i_xernokShot = (i_xernokShot + 1) % xernokShot.Length;
    }
    [PunRPC]
    public void PlayXernokBomb()
    {
        xernokBomb[i_xernokBomb].Play();
        i_xernokBomb = (i_xernokBomb + 1) % xernokBomb.Length;
    }
    [PunRPC]
    public void PlayXernokDeath()
    {
        xernokDeath[i_xernokDeath].Play();
        i_xernokDeath = (i_xernokDeath + 1) % xernokDeath.Length;
    }

    [PunRPC]
    public void PlayLvlUp()
    {
        // Calling AudioSource.Play on a source that is already playing restarts its clip, so with
        // a one-element array rapid level-ups cut each other off. More elements let that many
        // plays overlap.
        lvlUp[i_lvlUp].Play();
        i_lvlUp = (i_lvlUp + 1) % lvlUp.Length;
    }

    [PunRPC]
    public void PlayPlaneSwitch()
    {
        planeSwitch[i_planeSwitch].Play();
        i_planeSwitch = (i_planeSwitch + 1) % planeSwitch.Length;
    }

    [PunRPC]
    public void PlayShotHit()
    {
        shotHit[i_shotHit].Play();
        i_shotHit = (i_shotHit + 1) % shotHit.Length;
    }

    [PunRPC]
    public void PlayShotFire()
    {
        playerFire[i_playerFire].Play();
        i_playerFire = (i_playerFire + 1) % playerFire.Length;
    }

    [PunRPC]
    public void PlayBomb()
    {
        bomb[i_bomb].Play();
        i_bomb = (i_bomb + 1) % bomb.Length;
    }

    [PunRPC]
    public void PlayGobblerShot()
    {
        gobblerShot[i_gobblerShot].Play();
        i_gobblerShot = (i_gobblerShot + 1) % gobblerShot.Length;
    }

    [PunRPC]
    public void PlayGolerAtk()
    {
        golerAtk[i_golerAtk].Play();
        i_golerAtk = (i_golerAtk + 1) % golerAtk.Length;
    }

    [PunRPC]
    public void PlayPillarAtk()
    {
        pillarAtk[i_pillarAtk].Play();
        i_pillarAtk = (i_pillarAtk + 1) % pillarAtk.Length;
    }

    [PunRPC]
    public void PlayHeadShot()
    {
        headShot[i_headShot].Play();
        i_headShot = (i_headShot + 1) % headShot.Length;
    }

    [PunRPC]
    public void PlaySwordAtk()
    {
        swordAtk[i_swordAtk].Play();
        i_swordAtk = (i_swordAtk + 1) % swordAtk.Length;
    }

    [PunRPC]
    public void PlayEnemyDeath()
    {
        // The index here is i_enemyDeaths and PlayCoin uses i_coin, names that differ from their
        // arrays. When editing, keep each method paired with its own index and array so one
        // effect's rotation never advances another's.
        universalEnemyDeaths[i_enemyDeaths].Play();
        i_enemyDeaths = (i_enemyDeaths + 1) % universalEnemyDeaths.Length;
    }

    [PunRPC]
    public void PlayPlayerDeath()
    {
        playerDeaths[i_playerDeaths].Play();
        i_playerDeaths = (i_playerDeaths + 1) % playerDeaths.Length;
    }

    [PunRPC]
    public void PlayWaveSpawn()
    {
        waveSpawns[i_waveSpawn].Play();
        i_waveSpawn = (i_waveSpawn + 1) % waveSpawns.Length;
    }

    [PunRPC]
    public void PlayCoin()
    {
        coinCollects[i_coin].Play();
        i_coin = (i_coin + 1) % coinCollects.Length;
    }
}
