/*
 * Keeps pools of particle GameObjects, one per effect type, and hands them out in a Photon
 * networked game. Each Spawn method first pops a pooled object and activates it on every client
 * through an RPC that carries its object id. When the pool is empty or a new object is forced, it
 * instantiates a prefab locally, registers it with ParticleNetworkController, and sends a buffered
 * RPC so other clients build their own copy. Recycle methods push nodes back for reuse.
 * SetUpFactory must run before anything else, since every pool is null until then, and
 * SetUpParticleLists then pre-fills pools for local players and the enemy portal.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Singleton reached through instance; all pools live on that one object.
/// </summary>
public class ParticleFactory
{
   /// <summary>
   /// One pool per PlayerID, indexed by (int)PlayerID; SetUpFactory sizes it to six and fills every
   /// slot.
   /// </summary>
   private List[] m_PlayerBurstParticles;
   private List m_EnemyHitParticle;
   private List m_EnemySwapParticle;
   private List m_EnemyDeathParticle; 
   private List[] m_PlayerDeathParticle;
   private List m_EnemySpawnParticle;
   private List m_sandGolerFistParticle;
   private List m_cloudGolerFistParticle;
   /// <summary>
   /// Debris pools indexed by (int)ColorID, with only the BLUE and RED slots created, so those two
   /// values must be 0 and 1.
   /// </summary>
   private List[] m_zolwaniDebrisParticle;
   private static ParticleFactory m_instance;
   public ParticleFactory () {}
   /// <summary>
   /// Created lazily on first access; later reads return the same object.
   /// </summary>
   public static ParticleFactory instance {
    get {
        if (m_instance == null) {
            m_instance = new ParticleFactory();
        }
        return m_instance;
    }
   }
   /// <summary>
   /// Allocates empty pools; every Spawn and Recycle call dereferences these lists, so this has to
   /// be called first.
   /// </summary>
   public void SetUpFactory () {
        //Setup Particle Lists
        m_PlayerBurstParticles = new List[6];
        m_EnemyHitParticle = new List();
        m_EnemySpawnParticle = new List();
        m_sandGolerFistParticle = new List();
        m_cloudGolerFistParticle = new List();
        m_EnemySwapParticle = new List();
        m_EnemyDeathParticle = new List();
        m_PlayerDeathParticle = new List[6];
        m_zolwaniDebrisParticle = new List[2];
        m_zolwaniDebrisParticle[(int)ColorID.BLUE] = new List();
        m_zolwaniDebrisParticle[(int)ColorID.RED] = new List();
        // Fills all six burst slots so any PlayerID index below six finds a list.
        for (int i = 0; i < 6; i++) {
            m_PlayerBurstParticles[i] = new List();
        }
   }
   /// <summary>
   /// Needs SetUpFactory to have run and GameplayController to hold both players, since the burst
   /// step reads them.
   /// </summary>
   public void SetUpParticleLists () {
    SetupPlayerBurstParticleLists();
    SetupSpawnParticleList();
   }
   public void SetupPlayerBurstParticleLists () {
    // Stops at TOTALPLAYERS, which relies on it coming after every real player in the enum's value
    // order.
    foreach (PlayerID playEnum in System.Enum.GetValues(typeof(PlayerID))) {
        if (playEnum == PlayerID.TOTALPLAYERS) break;
        // A player counts as local when it matches P1 or P2 and that player's PhotonView is owned
        // by this client; remote players are skipped so each client warms only its own bursts.
        bool isLocalP1 = playEnum == GameplayController.instance.GetP1().m_ID && GameplayController.instance.GetP1().GetComponent<PhotonView>().isMine;
        bool isLocalP2 = playEnum == GameplayController.instance.GetP2().m_ID && GameplayController.instance.GetP2().GetComponent<PhotonView>().isMine;
        if (!isLocalP1 && !isLocalP2) continue;
        // Counts come from GetPlayerBurstReserveListNumber: KSETH and NDOUL get one object, the
        // others zero, and an unknown id returns -1 so the loop doesn't run.
        for (int i = 0; i < GetPlayerBurstReserveListNumber(playEnum); i++) {
            // Spawned inactive; the pool is still empty here, so this takes the instantiate branch
            // and, with default arguments, also sends the buffered instantiate RPC to other
            // clients.
            GameObject newParticles = SpawnBurstParticleEffect(playEnum, false);
            if (newParticles == null) {
                Debug.Log("Factory gave us a null object! " + playEnum);
            }
            // The node was attached by SpawnParticleEffect, so the pool holds the same Node that
            // the object's ParticleBehavior carries.
            m_PlayerBurstParticles[(int)playEnum].pushfront(newParticles.GetComponent<ParticleBehavior>().m_node);
        }
    }
   }
   public void SetupSpawnParticleList () {
        //Spawn Enemy Particles
        GameObject particle = SpawnPortalParticleEffect(false);
        m_EnemySpawnParticle.pushfront(particle.GetComponent<ParticleBehavior>().m_node);
   }
   /// <summary>
   /// Per-player projectile reserve sizes; unknown ids log and return -1.
   /// </summary>
   private int GetPlayerProjectileReserveListNumber(PlayerID playerEnum) {
    switch (playerEnum) {
        case PlayerID.KSETH:
            return 25;
        case PlayerID.NDOUL:
            return 5;
        case PlayerID.UNCHAINED:
            return 20;
        case PlayerID.XERNOK:
            return 3;
        case PlayerID.ZOLWANI:
            return 0;
        default:
            Debug.Log("Trying to instantiate a player burst particle with an invalid player enum: " + (int)playerEnum);
            return -1;
    }
   }
   /// <summary>
   /// Per-player burst reserve sizes used by SetupPlayerBurstParticleLists; a zero means that
   /// player's burst is always created on demand.
   /// </summary>
   private int GetPlayerBurstReserveListNumber(PlayerID playerEnum) {
    switch (playerEnum) {
        case PlayerID.KSETH:
            return 1;
        case PlayerID.NDOUL:
            return 1;
        case PlayerID.UNCHAINED:
            return 0;
        case PlayerID.XERNOK:
            return 0;
        case PlayerID.ZOLWANI:
            return 0;
        default:
            Debug.Log("Trying to instantiate a player burst particle with an invalid player enum: " + (int)playerEnum);
            return -1;
    }
   }
    /// <summary>
    /// Instantiates a prefab through Factory, wraps it in a new Node stored on its
    /// ParticleBehavior, gives it the next network id and registers it with
    /// ParticleNetworkController, then activates it by height and angle.
    /// </summary>
    private GameObject SpawnParticleEffect(GameObject inParticles, bool inActive =  true, float inHeight =  0.0f, float inAngle =  0.0f, ColorID inColor =  ColorID.BLUE, float inLifetime =  1f, bool inForceNew =  false) {
        GameObject spawnedParticle = null;
        ParticleBehavior particleBehavior = null;

        spawnedParticle = Factory.instance.CreateGameObject( inParticles);
        particleBehavior = spawnedParticle.GetComponent<ParticleBehavior>();
        Node particleNode = new Node(spawnedParticle);
        particleBehavior.m_node = particleNode;
        particleBehavior.SetObjectId(ParticleNetworkController.instance.GetNextIdForAssignment());
        ParticleNetworkController.instance.AddParticleEffect(particleBehavior);
        Debug.Log("Spawning particle effect: " + spawnedParticle.name + " : " + particleBehavior.GetObjectId());

        // The object is switched on before Activate and only afterwards set to inActive, so
        // Activate always runs on an active object even when the result is returned disabled for
        // pooling.
        spawnedParticle.SetActive(true);
        particleBehavior.Activate(inHeight, inAngle, inColor, inLifetime);

        spawnedParticle.SetActive(inActive);
        return spawnedParticle;
    }
   /// <summary>
   /// Same steps as the height and angle overload but activates at an X, Y, Z position; the extra
   /// float before ColorID is what lets calls pick this overload.
   /// </summary>
   private GameObject SpawnParticleEffect(GameObject inParticles, bool inActive =  true, float inX =  0.0f, float inY =  0.0f, float inZ =  0.0f, ColorID inColor =  ColorID.BLUE, float inLifetime =  1f, bool inForceNew =  false) {
        GameObject spawnedParticle = null;
        ParticleBehavior particleBehavior = null;

        spawnedParticle = Factory.instance.CreateGameObject( inParticles);
        particleBehavior = spawnedParticle.GetComponent<ParticleBehavior>();
        Node particleNode = new Node(spawnedParticle);
        particleBehavior.m_node = particleNode;
        particleBehavior.SetObjectId(ParticleNetworkController.instance.GetNextIdForAssignment());
        ParticleNetworkController.instance.AddParticleEffect(particleBehavior);
        Debug.Log("Spawning particle effect (other): " + spawnedParticle.name + " : " + particleBehavior.GetObjectId());

        spawnedParticle.SetActive(true);
        particleBehavior.ActivateXYZ(inX, inY, inZ, inColor, inLifetime);

        spawnedParticle.SetActive(inActive);
        return spawnedParticle;
   }
   /// <summary>
   /// Enemy portal effect, pooled in m_EnemySpawnParticle.
   /// </summary>
   public GameObject SpawnPortalParticleEffect (bool inActive = true, float inHeight = 0, float inAngle = 0, ColorID inColor = ColorID.BLUE, float inLifetime = 1f, bool inForceNew = false, bool inNetworkInstantiate = true) {
        GameObject spawnedParticle = null;
        ParticleBehavior particleBehavior = null;

        // inForceNew skips the pool and always instantiates, leaving pooled objects untouched.
        if (!inForceNew && m_EnemySpawnParticle.getSize() > 0) {
            // Pooled entries are Nodes; .node is the GameObject the Node was built around.
            spawnedParticle = m_EnemySpawnParticle.popfront().node;
            particleBehavior = spawnedParticle.GetComponent<ParticleBehavior>();
            // Reuse goes out to PhotonTargets.All, so the local client activates the pooled object
            // through the same RPC as everyone else, found by its object id; inActive and
            // inNetworkInstantiate have no effect on this branch.
            ParticleNetworkController.instance.GetPhotonView().RPC("RPCNetworkActivate", PhotonTargets.All, particleBehavior.GetObjectId(), inHeight, inAngle, (int)inColor, inLifetime);
        }
        else {
            GameObject particlesPrefab = PrefabManager.instance.EnemySpawnParticles;
            spawnedParticle = SpawnParticleEffect(particlesPrefab, inActive, inHeight, inAngle, inColor, inLifetime, inForceNew);
            if (inNetworkInstantiate) {
                // OthersBuffered sends only to other clients, since this one already built the
                // object, and Photon keeps the call buffered for clients that join later.
                ParticleNetworkController.instance.GetPhotonView().RPC("RPCNetworkInstantiatePortalParticle", PhotonTargets.OthersBuffered, inActive, inHeight, inAngle, (int)inColor, inLifetime);
            }
        }
        return spawnedParticle;
   }
   public GameObject SpawnEnemyDeathParticleEffect (bool inActive = true, float inHeight = 0, float inAngle = 0, ColorID inColor = ColorID.BLUE, float inLifetime = 1f, bool inForceNew = false, bool inNetworkInstantiate = true) {
        return null;
   }
   /// <summary>
   /// Position-based variant; reuse sends RPCNetworkActivateXYZ and a fresh object sends the XYZ
   /// death instantiate RPC.
   /// </summary>
   public GameObject SpawnEnemyDeathParticleEffect (bool inActive = true, float inX = 0, float inY = 0, float inZ = 0, ColorID inColor = ColorID.BLUE, float inLifetime = 1f, bool inForceNew = false, bool inNetworkInstantiate = true) {
        GameObject spawnedParticle = null;
        ParticleBehavior particleBehavior = null;

        if (!inForceNew && m_EnemyDeathParticle.getSize() > 0) {
            spawnedParticle = m_EnemyDeathParticle.popfront().node;
            particleBehavior = spawnedParticle.GetComponent<ParticleBehavior>();
            ParticleNetworkController.instance.GetPhotonView().RPC("RPCNetworkActivateXYZ", PhotonTargets.All, particleBehavior.GetObjectId(), inX, inY, inZ, (int)inColor, inLifetime);
        }
        else {
            GameObject particlesPrefab = PrefabManager.instance.EnemyDeathParticles;
            spawnedParticle = SpawnParticleEffect(particlesPrefab, inActive, inX, inY, inZ, inColor, inLifetime, inForceNew);
            if (inNetworkInstantiate) {
                ParticleNetworkController.instance.GetPhotonView().RPC("RPCNetworkInstantiateEnemyDeathParticleXYZ", PhotonTargets.OthersBuffered, inActive, inX, inY, inZ, (int)inColor, inLifetime);            
            }
        }
        
        return spawnedParticle;
   }
   /// <summary>
   /// Reuses m_sandGolerFistParticle with the golerFistParticles prefab; objects come back through
   /// RecycleGolerFistEffect.
   /// </summary>
   public GameObject SpawnGolerFistParticleEffect (bool inActive = true, float inHeight = 0, float inAngle = 0, ColorID inColor = ColorID.BLUE, float inLifetime = 1f, bool inForceNew = false, bool inNetworkInstantiate = true) {
        GameObject spawnedParticle = null;
        ParticleBehavior particleBehavior = null;

        if (!inForceNew && m_sandGolerFistParticle.getSize() > 0) {
            spawnedParticle = m_sandGolerFistParticle.popfront().node;
            particleBehavior = spawnedParticle.GetComponent<ParticleBehavior>();
            ParticleNetworkController.instance.GetPhotonView().RPC("RPCNetworkActivate", PhotonTargets.All, particleBehavior.GetObjectId(), inHeight, inAngle, (int)inColor, inLifetime);
        }
        else {
            GameObject particlesPrefab = PrefabManager.instance.golerFistParticles;
            spawnedParticle = SpawnParticleEffect(particlesPrefab, inActive, inHeight, inAngle, inColor, inLifetime, inForceNew);
            if (inNetworkInstantiate) {
                ParticleNetworkController.instance.GetPhotonView().RPC("RPCNetworkInstantiateGolerFistParticle", PhotonTargets.OthersBuffered, inActive, inHeight, inAngle, (int)inColor, inLifetime);            
            }
        }
        return spawnedParticle;
   }
   /// <summary>
   /// Same flow as the sand variant but with its own pool, prefab, instantiate RPC and
   /// RecycleCloudGolerFistEffect.
   /// </summary>
   public GameObject SpawnCloudGolerFistParticleEffect (bool inActive = true, float inHeight = 0, float inAngle = 0, ColorID inColor = ColorID.BLUE, float inLifetime = 1f, bool inForceNew = false, bool inNetworkInstantiate = true) {
        GameObject spawnedParticle = null;
        ParticleBehavior particleBehavior = null;

        if (!inForceNew && m_cloudGolerFistParticle.getSize() > 0) {
            spawnedParticle = m_cloudGolerFistParticle.popfront().node;
            particleBehavior = spawnedParticle.GetComponent<ParticleBehavior>();
            ParticleNetworkController.instance.GetPhotonView().RPC("RPCNetworkActivate", PhotonTargets.All, particleBehavior.GetObjectId(), inHeight, inAngle, (int)inColor, inLifetime);
        }
        else {
            GameObject particlesPrefab = PrefabManager.instance.cloudGolerFistParticles;
            spawnedParticle = SpawnParticleEffect(particlesPrefab, inActive, inHeight, inAngle, inColor, inLifetime, inForceNew);
            if (inNetworkInstantiate) {
                ParticleNetworkController.instance.GetPhotonView().RPC("RPCNetworkInstantiateCloudGolerFistParticle", PhotonTargets.OthersBuffered, inActive, inHeight, inAngle, (int)inColor, inLifetime);            
            }
        }
        return spawnedParticle;
   }
   public GameObject SpawnZolwaniDebrisParticleEffect (bool inActive = true, float inHeight = 0, float inAngle = 0, ColorID inColor = ColorID.BLUE, float inLifetime = 1f, bool inForceNew = false, bool inNetworkInstantiate = true) {
        GameObject spawnedParticle = null;
        ParticleBehavior particleBehavior = null;

        // The color chooses the pool slot, so a RED request never reuses a BLUE object.
        if (!inForceNew && m_zolwaniDebrisParticle[(int)inColor].getSize() > 0) {
            spawnedParticle = m_zolwaniDebrisParticle[(int)inColor].popfront().node;
            particleBehavior = spawnedParticle.GetComponent<ParticleBehavior>();
            ParticleNetworkController.instance.GetPhotonView().RPC("RPCNetworkActivate", PhotonTargets.All, particleBehavior.GetObjectId(), inHeight, inAngle, (int)inColor, inLifetime);
        }
        else {
            GameObject particlesPrefab = null;
            // The prefab also follows the color; for example, inColor RED picks ZolwaniDebrisRed
            // and the buffered RPC passes (int)RED so others build the same one.
            if (inColor == ColorID.BLUE) {
                particlesPrefab = PrefabManager.instance.ZolwaniDebrisBlue;
            }
            else if (inColor == ColorID.RED) {
                particlesPrefab = PrefabManager.instance.ZolwaniDebrisRed;
            }
            spawnedParticle = SpawnParticleEffect(particlesPrefab, inActive, inHeight, inAngle, inColor, inLifetime, inForceNew);
            if (inNetworkInstantiate) {
                ParticleNetworkController.instance.GetPhotonView().RPC("RPCNetworkInstantiateZolwaniDebrisParticle", PhotonTargets.OthersBuffered, inActive, inHeight, inAngle, (int)inColor, inLifetime);            
            }
        }
        return spawnedParticle;
   }
   public void RecycleZolwaniDebrisParticle() {
   }
   /// <summary>
   /// Player burst effects, pooled per player in m_PlayerBurstParticles[(int)inPlayerEnum].
   /// </summary>
   public GameObject SpawnBurstParticleEffect (PlayerID inPlayerEnum, bool inActive = true, float inHeight = 0, float inAngle = 0, ColorID inColor = ColorID.BLUE, float inLifetime = 1f, bool inForceNew = false, bool inNetworkInstantiate = true) {
        GameObject spawnedParticle = null;
        ParticleBehavior particleBehavior = null;
        if (!inForceNew && m_PlayerBurstParticles[(int)inPlayerEnum].getSize() > 0) {
            spawnedParticle = m_PlayerBurstParticles[(int)inPlayerEnum].popfront().node;
            particleBehavior = spawnedParticle.GetComponent<ParticleBehavior>();
            ParticleNetworkController.instance.GetPhotonView().RPC("RPCNetworkActivate", PhotonTargets.All, particleBehavior.GetObjectId(), inHeight, inAngle, (int)inColor, inLifetime);
        }
        else {
            GameObject particlesPrefab = null;
            // Maps each of the five players to its own burst prefab.
            switch(inPlayerEnum) {
                case PlayerID.KSETH:
                    particlesPrefab = PrefabManager.instance.KSethBurstEffect;
                    break;
                case PlayerID.NDOUL:
                    particlesPrefab = PrefabManager.instance.NDoulBurstEffect;
                    break;
                case PlayerID.UNCHAINED:
                    particlesPrefab = PrefabManager.instance.UnchainedBurstEffect;
                    break;
                case PlayerID.XERNOK:
                    particlesPrefab = PrefabManager.instance.XernokBurstEffect;
                    break;
                case PlayerID.ZOLWANI:
                    particlesPrefab = PrefabManager.instance.ZolwaniBurstEffect;
                    break;
                // An unknown id logs and returns null without spawning anything or sending any
                // RPC.
                default:
                    Debug.Log("Trying to spawn a player burst effect with an invalid player enum: " + (int)inPlayerEnum);
                    return spawnedParticle;
            }
            spawnedParticle = SpawnParticleEffect(particlesPrefab, inActive, inHeight, inAngle, inColor, inLifetime, inForceNew);
            if (inNetworkInstantiate) {
                // Unlike the other instantiate RPCs, this one also carries the player id so remote
                // clients choose the matching prefab.
                ParticleNetworkController.instance.GetPhotonView().RPC("RPCNetworkInstantiateBurstParticleEffect", PhotonTargets.OthersBuffered, (int)inPlayerEnum, inActive, inHeight, inAngle, (int)inColor, inLifetime);
            }
        }
        return spawnedParticle;
   }
   /// <summary>
   /// Must be given the same player id the effect was spawned for, or the node lands in another
   /// player's pool and is later reused with that player's prefab. Each node should be recycled
   /// once per spawn; a second push would let two later spawns receive the same object.
   /// </summary>
   public void RecyclePlayerBurstEffect(PlayerID inPlayerEnum, Node inNode) {
        //Put the player burst particle back into the object pool
        m_PlayerBurstParticles[(int)inPlayerEnum].pushfront(inNode);
   }
   /// <summary>
   /// Returns a sand goler fist node, which SpawnGolerFistParticleEffect pops before instantiating
   /// anything new.
   /// </summary>
   public void RecycleGolerFistEffect(Node inNode) {
        m_sandGolerFistParticle.pushfront(inNode);
   }
   /// <summary>
   /// Cloud counterpart of RecycleGolerFistEffect.
   /// </summary>
   public void RecycleCloudGolerFistEffect(Node inNode) {
        m_cloudGolerFistParticle.pushfront(inNode);
   }
   /// <summary>
   /// Feeds the pool read by the XYZ death effect overload.
   /// </summary>
   public void RecycleEnemyDeathEffect (Node inNode) {
        m_EnemyDeathParticle.pushfront(inNode);
   }
   /// <summary>
   /// Feeds m_EnemySpawnParticle, the pool SpawnPortalParticleEffect draws from first.
   /// </summary>
   public void RecyclePortalEffect (Node inNode) {
        m_EnemySpawnParticle.pushfront(inNode);
   }
}
