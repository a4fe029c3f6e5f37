using UnityEngine;
using System.Collections;

/// <summary>
/// Holds the match settings (name, network mode, side, fighters, map) across scene loads, sets the
/// match up when the Level scene loads and ends it. No scene holds one: it is created on first
/// access and kept by DontDestroyOnLoad.
/// </summary>
public class GameplayController : MonoBehaviour
{
    private static GameplayController m_instance;
    public static GameplayController instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = GameObject.FindObjectOfType<GameplayController>();
                if (m_instance == null)
                {
                    m_instance = new GameObject("GameplayController").AddComponent<GameplayController>();
                }
                DontDestroyOnLoad(m_instance.gameObject);
            }
            return m_instance;
        }
    }

    private const string m_levelScene = "Level";
    private const string m_resultsScene = "WinScreen";

    // Where the fighters start on the ring, in degrees.
    private const float m_p1StartAngle = 0f;
    private const float m_p2StartAngle = 60f;

    // Time the doors take to close before the results load.
    private const float m_doorCloseTime = 0.8f;

    private string m_playerName = "";
    private Network m_networkMode = Network.Offline;
    private PlayerSide m_playerSide = PlayerSide.P1;
    private SceneSelect m_sceneSelect = SceneSelect.VSMode;

    // Character select starts player 1 on N'Doul and player 2 on K'Seth.
    private PlayerSelect m_p1Type = PlayerSelect.Ndoul;
    private PlayerSelect m_p2Type = PlayerSelect.Kseth;
    private MapSelect m_map = MapSelect.Palace;

    private _Player m_p1;
    private _Player m_p2;

    // The result of the last match, kept for the results scene.
    private ColorID m_winner = ColorID.RED;
    private float m_winPercent = 0f;

    private bool m_matchOver;

    #region settings
    public void SetPlayerName(string name)
    {
        m_playerName = name;
    }

    public string GetPlayerName()
    {
        return m_playerName;
    }

    public void SetNetworkMode(Network mode)
    {
        m_networkMode = mode;
    }

    public Network GetNetworkMode()
    {
        return m_networkMode;
    }

    public void SetPlayerSide(PlayerSide side)
    {
        m_playerSide = side;
    }

    /// <summary>
    /// Offline, this client plays both fighters and counts as player 1.
    /// </summary>
    public bool IsPlayer1()
    {
        return m_networkMode == Network.Offline || m_playerSide == PlayerSide.P1;
    }

    public bool IsPlayer2()
    {
        return m_networkMode != Network.Offline && m_playerSide == PlayerSide.P2;
    }

    public void SetP1Type(PlayerSelect type)
    {
        m_p1Type = type;
    }

    public void SetP2Type(PlayerSelect type)
    {
        m_p2Type = type;
    }

    public PlayerSelect GetP1Type()
    {
        return m_p1Type;
    }

    public PlayerSelect GetP2Type()
    {
        return m_p2Type;
    }

    public void SetMap(MapSelect map)
    {
        m_map = map;
    }

    public MapSelect GetMap()
    {
        return m_map;
    }

    public void SetSceneSelect(SceneSelect scene)
    {
        m_sceneSelect = scene;
    }
    #endregion

    #region players
    public void SetP1(_Player p)
    {
        m_p1 = p;
    }

    public void SetP2(_Player p)
    {
        m_p2 = p;
    }

    public _Player GetP1()
    {
        return m_p1;
    }

    public _Player GetP2()
    {
        return m_p2;
    }

    /// <summary>
    /// The shorter way round the ring between the two fighters, 0 to 180 degrees.
    /// </summary>
    public float GetPlayerAngleDifference()
    {
        float diff = Mathf.Abs(Math.clampAngle(m_p1.angle) - Math.clampAngle(m_p2.angle));
        if (diff > 180f)
        {
            diff = 360f - diff;
        }
        return diff;
    }
    #endregion

    #region results
    /// <summary>
    /// The side the tug favoured at the end of the last match.
    /// </summary>
    public ColorID GetWinner()
    {
        return m_winner;
    }

    /// <summary>
    /// How far the tug leaned towards the winner at the end of the last match, 0 to 100.
    /// </summary>
    public float WinPercent()
    {
        return m_winPercent;
    }
    #endregion

    #region match
    void OnLevelWasLoaded(int level)
    {
        if (Application.loadedLevelName == m_levelScene)
        {
            StartCoroutine(SetUpMatch());
        }
    }

    /// <summary>
    /// The other player left during the match: leave the room and go back to the title screen, as
    /// character select and the results do.
    /// </summary>
    void OnPhotonPlayerDisconnected()
    {
        if (Application.loadedLevelName == m_levelScene)
        {
            PhotonNetwork.LeaveRoom();
            Application.LoadLevel("TitleScreen");
        }
    }

    /// <summary>
    /// loadfactories and the rest of the match set-up. The projectile and particle reserves are
    /// built only after both fighters have run Start (TheUnchained sets its id there), and the
    /// same way on both clients so the network ids match.
    /// </summary>
    IEnumerator SetUpMatch()
    {
        m_matchOver = false;

        PrefabManager.instance.SetUpPrefabs();
        ProjectileFactory.instance.SetUpFactory();
        ParticleFactory.instance.SetUpFactory();
        CoinFactory.instance.SetUpFactory();

        SetUpMap();

        m_p1Type = PickFighter(m_p1Type);
        m_p2Type = PickFighter(m_p2Type);
        m_p1 = SpawnFighter(m_p1Type);
        m_p2 = SpawnFighter(m_p2Type);

        PrefabManager.instance.TugController.SetActive(true);
        PrefabManager.instance.LevelController.SetActive(true);

        if (m_networkMode == Network.Offline)
        {
            m_p1.DefaultSetUp(m_p1StartAngle, ColorID.RED);
            m_p2.DefaultSetUp(m_p2StartAngle, ColorID.BLUE);
            m_p1.SetOfflineControls(1);
            m_p2.SetOfflineControls(2);
        }
        else
        {
            SetUpOnlineFighter(m_p1, m_p1StartAngle, ColorID.RED, IsPlayer1());
            SetUpOnlineFighter(m_p2, m_p2StartAngle, ColorID.BLUE, IsPlayer2());
        }

        // Lets both fighters run Start before the reserves are built for them.
        yield return null;

        ProjectileFactory.instance.SetupPlayerProjectileLists();
        ProjectileFactory.instance.SetupEnemyProjectileLists();
        ParticleFactory.instance.SetUpParticleLists();

        doorBehavior.m_instance.OpenDoors();

        StartPlay(m_p1);
        StartPlay(m_p2);

        // The spawner is a template like the other prefabs. It runs on player 1's client only;
        // player 2 gets the enemies through the network.
        if (IsPlayer1())
        {
            Factory.instance.CreateGameObject(PrefabManager.instance.EnemySpawner);
        }

        GameObject.FindObjectOfType<SceneLighting>().ActivateShadows(PlayerPrefs.GetInt("ImageEffect_Shadow", 1) == 1);
    }

    void SetUpMap()
    {
        PrefabManager.instance.Palace.SetActive(m_map == MapSelect.Palace);
        PrefabManager.instance.Cave.SetActive(m_map == MapSelect.Cave);
        PrefabManager.instance.Oasis.SetActive(m_map == MapSelect.Oasis);

        switch (m_map)
        {
            case MapSelect.Palace:
                SoundManager.instance.level_palace.Play();
                break;
            case MapSelect.Cave:
                SoundManager.instance.level_cave.Play();
                break;
            case MapSelect.Oasis:
                SoundManager.instance.level_oasis.Play();
                break;
        }
    }

    /// <summary>
    /// Rand becomes one of the five fighters, and that pick is kept for the results.
    /// </summary>
    PlayerSelect PickFighter(PlayerSelect type)
    {
        if (type == PlayerSelect.Rand)
        {
            return (PlayerSelect)Random.Range(1, 6);
        }
        return type;
    }

    _Player SpawnFighter(PlayerSelect type)
    {
        GameObject prefab = null;

        switch (type)
        {
            case PlayerSelect.Kseth:
                prefab = PrefabManager.instance.KSeth;
                break;
            case PlayerSelect.Ndoul:
                prefab = PrefabManager.instance.NDoul;
                break;
            case PlayerSelect.Chain:
                prefab = PrefabManager.instance.Unchained;
                break;
            case PlayerSelect.Mech:
                prefab = PrefabManager.instance.Xernok;
                break;
            case PlayerSelect.Croc:
                prefab = PrefabManager.instance.Zolwani;
                break;
        }

        return Factory.instance.CreateGameObject(prefab).GetComponent<_Player>();
    }

    /// <summary>
    /// Online, each client builds both fighters in the same order, so their views get the same ids
    /// on both; each client owns and controls its own fighter. The other fighter is moved by its
    /// owner's client.
    /// </summary>
    void SetUpOnlineFighter(_Player p, float angle, ColorID color, bool isLocal)
    {
        PhotonView view = p.GetComponent<PhotonView>();

        if (isLocal)
        {
            view.ownerId = PhotonNetwork.player.ID;
            p.DefaultSetUp(angle, color);
            p.SetNetworkControls();
        }
        else
        {
            view.ownerId = -1;
            p.SetControl(false);
            p.m_photonView = view;
            p.angle = angle;
            p.transform.position = Math.anglePosition(angle, 5);
            p.SetColorID((int)color);
        }
    }

    void StartPlay(_Player p)
    {
        if (p.GetComponent<PhotonView>().isMine)
        {
            p.UnLockControls();
            p.SetControl(true);
        }
        else
        {
            p.SetControl(false);
        }
    }

    /// <summary>
    /// Called by the spawner, on player 1's client, once the last wave is over. Online, both
    /// clients end the match.
    /// </summary>
    public void EndMatch()
    {
        int winner = (int)TugController.instance.GetWinner();
        float percent = TugController.instance.WinPercent();
        if (m_networkMode == Network.Offline)
        {
            MatchOver(winner, percent);
        }
        else
        {
            // The sender's result goes to both, so the two clients show the same winner.
            TugController.instance.GetPhotonView().RPC("RPCEndMatch", PhotonTargets.All, winner, percent);
        }
    }

    /// <summary>
    /// Keeps the tug's result for the results scene, stops both fighters, clears the bursts and
    /// buffered messages, closes the doors and then loads the results.
    /// </summary>
    public void MatchOver(int inWinner, float inPercent)
    {
        if (m_matchOver)
        {
            return;
        }
        m_matchOver = true;

        m_winner = (ColorID)inWinner;
        m_winPercent = inPercent;

        m_p1.DisableChar();
        m_p2.DisableChar();

        ProjectileFactory.instance.CleanUp();
        ParticleNetworkController.instance.CleanUp();

        doorBehavior.m_instance.CloseDoorsOnWin();

        StartCoroutine(LoadResults());
    }

    IEnumerator LoadResults()
    {
        yield return new WaitForSeconds(m_doorCloseTime);

        // Online the master's load takes the other client along.
        if (PhotonNetwork.isMasterClient)
        {
            PhotonNetwork.LoadLevel(m_resultsScene);
        }
    }
    #endregion
}
