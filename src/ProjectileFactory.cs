using System.Collections.Generic;
using UnityEngine;
using System;

public class ProjectileFactory
{
    private static ProjectileFactory m_instance;

    //temporary holder used while cleaning up bursts
    private Projectile m_burstToDelete;

    //player projectiles
    //these list are made regardless of if network is active or not, so that in the case of becoming the host, projectiles are there and ready to be used
    private List[] m_PlayerProjectiles = new List[6];//lists for projectiles spawned (not network instantiated)  //0 = red projectiles  1 = blue projectiles
    private List[] m_PlayerProjectiles_P1 = new List[6];//lists for projectiles being instantiated over the network //some of these lists will be null or have nothing in it, based if they are projectiles used by remote per
    private List[] m_PlayerProjectiles_P2 = new List[6];
    
    //used for storing player attack bursts to set burst color
    private List[] m_PlayerBursts = new List[6];

    //enemy projs
    private List[] m_EnemyProjectiles_P1 = new List[(int)EnemyID.TOTALENEMIES];
    private List[] m_EnemyProjectiles_P2 = new List[(int)EnemyID.TOTALENEMIES];

    private ProjectileFactory()
    {
    }

    /// <summary>
    /// The factory is created on the first read and the same one is returned after that. The
    /// private constructor leaves this as the only way to get one.
    /// </summary>
    public static ProjectileFactory instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new ProjectileFactory();
            }
            return m_instance;
        }
    }

    //used for cleaning up bursts which do not get set insided, since all other projectiles are removed automatically on level unload
    public void CleanUp()
    {
        //loop over each players list of bursts
        for (int i = 0; i < 6; ++i)
        {
            //actions that need to be down how many bursts are in the list
            while (m_PlayerBursts[i].getSize() != 0)
            {
                //remove first burst in the list and store in temp variable
                m_burstToDelete = m_PlayerBursts[i].popfront().node.GetComponent<Projectile>(); //get raw projectile component

                //delete the raw node
                m_burstToDelete.Delete();
            }
        }

        //set to null, in case it was last used on a burst that needed deleting
        m_burstToDelete = null;
    }

    /// <summary>
    /// This must run before the Setup*Lists methods and before any spawn, recycle or CleanUp,
    /// because the field initialisers leave every list slot null. Calling it again drops every
    /// pooled node. Player pools shrink to two, one per colour; bursts get six lists and enemies
    /// nine.
    /// </summary>
    public void SetUpFactory()
    {
        //player proj setup
        m_PlayerProjectiles = new List[2];
        // Index 0 holds RED and index 1 holds BLUE, matching the (int)inColor lookup in the spawn
        // overloads.
        m_PlayerProjectiles[0] = new List(); //holds what the player projectile factory holds //red
        m_PlayerProjectiles[1] = new List(); //track blue projectiles //blue

        //burst setup
        m_PlayerBursts = new List[6];
        for (int i = 0; i < 6; ++i)
        {
            m_PlayerBursts[i] = new List();
        }

        //enemy proj setup
        m_EnemyProjectiles_P1 = new List[(int)EnemyID.TOTALENEMIES];
        m_EnemyProjectiles_P2 = new List[(int)EnemyID.TOTALENEMIES];
        for(int i = 0; i < (int)EnemyID.TOTALENEMIES; ++i)
        {
            m_EnemyProjectiles_P1[i] = new List();
            m_EnemyProjectiles_P2[i] = new List();
        }
    }

    //called from GameplayController in loadfactories
    //sets up projectile lists depending on network mode and players in room
    public void SetupPlayerProjectileLists()
    {
        //loop over all enumerated player projectiles
        //don't need to check for 3 players since we are only adding 1 player's set of projs
        foreach(PlayerID i in System.Enum.GetValues(typeof(PlayerID)))
        {
            //force stop if we made it to the final enum
            if (i == PlayerID.TOTALPLAYERS)
            { break; }

            //continue if proj is unused
            if(i != GameplayController.instance.GetP1().m_ID && i != GameplayController.instance.GetP2().m_ID)
            { continue; }

            //player one
            if(i == GameplayController.instance.GetP1().m_ID)
            {
                // Reserve shots use inForceNew true so they never draw from a pool, and
                // inNetworkInstantiate false so no creation message is sent. They use inActive
                // false so they stay hidden. The count comes from
                // GetPlayerProjectileReserveListNumber, e.g. 25 for KSETH.
                for (int j = 0; j < GetPlayerProjectileReserveListNumber(i); ++j)
                {
                    GameObject theProjectile;
                    // ZOLWANI needs the growth-rate overload, but its reserve count is 0. As the
                    // counts stand, the else branch below runs zero times.
                    if (i != PlayerID.ZOLWANI)
                    {
                        //spawn projectile NOTE that this spawn call uses red color for all of player1's projectiles
                        theProjectile = SpawnPlayerProjectile(i, false, 0, 0, 0, 0, 0, ColorID.RED, true, false);
                    }
                    else
                    {
                        theProjectile = SpawnPlayerProjectile(0, 0, false, 0, 0, 0, 0, 0, ColorID.RED, true, false);
                    }


                    //check if factory returned a null - just here for debug
                    if (theProjectile == null)
                    { Debug.Log("Factory gave us a null object! " + i); }

                    //push node onto proper list
                    m_PlayerProjectiles[0].pushfront(theProjectile.GetComponent<Projectile>().myNode);
                }
            }

            //player two
            if(i == GameplayController.instance.GetP2().m_ID)
            {
                // Player two's shots are each pushed into pool 1. With UNCHAINED as player two
                // that is 20 hidden shots waiting there.
                for(int j = 0; j < GetPlayerProjectileReserveListNumber(i); ++j)
                {
                    GameObject theProjectile;
                    if(i != PlayerID.ZOLWANI)
                    {
                        //spawn projectile and push onto projectile list
                        theProjectile = SpawnPlayerProjectile(i, false, 0, 0, 0, 0, 0, ColorID.BLUE, true, false);
                    }
                    else
                    {
                        theProjectile =  SpawnPlayerProjectile(0, 0, false, 0, 0, 0, 0, 0, ColorID.BLUE, true, false);
                    }

                    //check if factory returned a null - just here for debug
                    if (theProjectile == null)
                    { Debug.Log("Factory gave us a null object! " + i); }

                    //push node onto proper list
                    m_PlayerProjectiles[1].pushfront(theProjectile.GetComponent<Projectile>().myNode);
                }
            }
        }
    }

    //called from GameplayController in loadfactories
    //sets up projectile lists depending on network mode and players in room
    public void SetupEnemyProjectileLists()
    {
        //loop over all enumerated enemies
        foreach (EnemyID i in System.Enum.GetValues(typeof(EnemyID)))
        {
            //force end at totalenemies enum
            if (i == EnemyID.TOTALENEMIES)
            { break; }

            //checks if we are in a networked game
            //NOTE ok so we don't need to worry about spawning projectiles for ghost enemies being instantiated for remote player BUT we do need to be worried about fighting to spawn projs for our own host enemies
            if (GameplayController.instance.GetNetworkMode() != Network.Offline)
            {
                //spawn a list of projectiles in reserve for player 1
                for (int j = 0; j < GetEnemyProjectileReserveListNumber(i); ++j)
                {
                    //spawn projectile
                    GameObject theProjectile = SpawnEnemyProjectile(i, false, 0, 0, 0, 0, ColorID.BLUE, true, false); //NOTE assuming we should just spawn blue projectiles

                    //check if factory returned a null - just here for debug
                    if (theProjectile == null)
                    { Debug.Log("Factory gave us a null object! " + i); }



                    //push node onto proper list
                    m_EnemyProjectiles_P1[(int)i].pushfront(theProjectile.GetComponent<Projectile>().myNode);
                }

                //spawn a list of projectiles in reserve for player 2
                for (int j = 0; j < GetEnemyProjectileReserveListNumber(i); ++j)
                {
                    //spawn projectile
                    GameObject theProjectile = SpawnEnemyProjectile(i, false, 0, 0, 0, 0, ColorID.BLUE, true, false);

                    //check if factory returned a null - just here for debug
                    if (theProjectile == null)
                    { Debug.Log("Factory gave us a null object! " + i); }



                    //push node onto proper list
                    m_EnemyProjectiles_P2[(int)i].pushfront(theProjectile.GetComponent<Projectile>().myNode);
                }
            }

            else
            {
                //spawn a list of projectiles in reserve for player 1
                for (int j = 0; j < GetEnemyProjectileReserveListNumber(i); ++j)
                {
                    //spawn projectile
                    GameObject theProjectile = SpawnEnemyProjectile(i, false, 0, 0, 0, 0, ColorID.BLUE, true, false);

                    //check if factory returned a null - just here for debug
                    if (theProjectile == null)
                    { Debug.Log("Factory gave us a null object! " + i); }



                    //push node onto proper list
                    m_EnemyProjectiles_P1[(int)i].pushfront(theProjectile.GetComponent<Projectile>().myNode);
                }
            }
        }
    }

    //used in setup functions
    private int GetPlayerProjectileReserveListNumber(PlayerID playerEnum)
    {
        switch (playerEnum)
        {
            //kid
            case PlayerID.KSETH:
                return 25;

            //jackal
            case PlayerID.NDOUL:
                return 5;

            //unchained
            case PlayerID.UNCHAINED:
                return 20;

            //xernok
            case PlayerID.XERNOK:
                return 3;
                
            //zolwani
            case PlayerID.ZOLWANI:
                return 0;

            default:
                Debug.Log("Trying to instantiate a player projectile with an invalid player enum: " + (int)playerEnum);
                // -1 marks an unknown player, including XERNOK_MISSLE. The setup loops use this as
                // their bound, so j < -1 never holds and nothing is reserved.
                return -1;
        }
    }

    private int GetPlayerBurstReserveListNumber(PlayerID playerEnum)
    {
        switch (playerEnum)
        {
            //kid
            case PlayerID.KSETH:
                return 1;

            //jackal
            case PlayerID.NDOUL:
                return 1;

            //unchained
            case PlayerID.UNCHAINED:
                return 1;

            //xernok
            case PlayerID.XERNOK:
                return 1;
                
            //zolwani
            case PlayerID.ZOLWANI:
                return 0;

            default:
                Debug.Log("Trying to instantiate a player projectile with an invalid player enum: " + (int)playerEnum);
                return -1;
        }
    }

    /// <summary>
    /// This is the count per pool. Online, each enemy gets two pools, so HEAD holds 20 + 20 = 40
    /// shots; offline only the P1 pool is filled, so 20.
    /// </summary>
    private int GetEnemyProjectileReserveListNumber(EnemyID enemyEnum)
    {
        switch(enemyEnum)
        {
            //sand golem
            case EnemyID.SANDGOLER:
                return 5;

            //cloud golem
            case EnemyID.CLOUDGOLER:
                return 5;

            //gobbler
            case EnemyID.GOBBLER:
                return 10;

            //head
            case EnemyID.HEAD:
                return 20;

            //sword djinn
            case EnemyID.SWORDDJINN:
                return 20;

            //hamsterlamp
            case EnemyID.HLAMP:
                // The lamps and the vase reserve nothing. SpawnEnemyProjectile has no prefab for
                // them either, so asking it for one of their shots returns null.
                return 0;

            //sin lamp
            case EnemyID.SINLAMP:
                return 0;

            //seeker lamp
            case EnemyID.SEEKERLAMP:
                return 0;

            //vase
            case EnemyID.VASE:
                return 0;

            default:
                Debug.Log("Trying to instantiate an enemy projectile with an invalid enemy enum: " + enemyEnum);
                return -1;
        }
    }

    //FACTORY FUNCTIONS - These act as the factories
    //SPAWN - puts a projectile in the world to work
    //RESERVE - instatiates a projectile and gives it to the factory to hold until SPAWN is called

    public GameObject SpawnPlayerProjectile(PlayerID inPlayerEnum, bool inActive = true, float inHeight = 0, float inAngle = 0, float inRelativeHVel = 0, float inHSpeed = 0, float inVSpeed = 0, ColorID inColor = ColorID.BLUE, bool inForceNew = false, bool inNetworkInstantiate = true) //MOST are default arguments
    {
        GameObject spawnedProjectile = null;
        Projectile tempProjectile = null;


        // The pool is chosen by (int)inColor, while RecyclePlayerProjectile files RED under index
        // 0 and BLUE under index 1, so the two colours must keep casting to those indexes. Any
        // colour casting to 2 or more indexes past the two lists built in SetUpFactory and throws.
        if (inForceNew == false && m_PlayerProjectiles[(int)inColor].getSize() > 0)
        {
            //take first element by declaring local projectile and setting it equal to that element, poppong if off the list
            spawnedProjectile = m_PlayerProjectiles[(int)inColor].popfront().node;

            //setup local variable and call activate call it with netrpc
			tempProjectile = spawnedProjectile.GetComponent<Projectile>();

			// A reused shot is activated only through this RPC. Its target is All, which includes
			// this client, so there is no direct Activate call here. Every client finds the shot
			// by the object id it was given when it was built.
			ProjectileNetworkController.m_instance.GetPhotonView().RPC("RPCNetworkActivate", PhotonTargets.All, tempProjectile.GetObjectId(), inHeight, inAngle, inRelativeHVel, inHSpeed, inVSpeed, (int)inColor);
        }
        else
        {
            //declare type of projectile we are going to create
            GameObject prefab = null;

            //match to player of firing projectile
            switch(inPlayerEnum)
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

                // The missile has no reserve count, so it is only ever built on demand here.
                case PlayerID.XERNOK_MISSLE:
                    prefab = PrefabManager.instance.XernokBurstMissle;
                    break;

                default:
                    Debug.Log("Trying to spawn a player projectile with an invalid player enum: " + (int)inPlayerEnum);
                    // An unknown player returns null before anything is built or sent.
                    return spawnedProjectile;
            }

            //create work item based on player
            //NOTE we don't have to deal with a root object in cocos, und
            spawnedProjectile = Factory.instance.CreateGameObject(prefab);

            //NetRPC calls are made for spawning / creating new projectiles for all active clients (everyone), due to them begin a special occurance
            if (inNetworkInstantiate)
            {
                // OthersBuffered keeps the creation message in the room, so a client that joins
                // later still builds this shot. This client is left out because it builds and
                // activates its own copy below. Reuse later sends only the activate RPC, so
                // recycling adds no buffered entries.
                ProjectileNetworkController.m_instance.GetPhotonView().RPC("RPCNetworkInstantiatePlayerProjectile", PhotonTargets.OthersBuffered, (int)inPlayerEnum, inActive, inHeight, inAngle, inRelativeHVel, inHSpeed, inVSpeed, (int)inColor);
            }

            //create node for factory item (not binary node, needs to hold lots of games objects)
            tempProjectile = spawnedProjectile.GetComponent<Projectile>();
            // The node wraps the GameObject. Pools store nodes and popfront().node gives the
            // object back. SetNode lets the shot hand this same node to a recycle call later.
            Node tempNode = new Node(spawnedProjectile);

            //assign node to projectile object
            tempProjectile.SetNode(tempNode);

            //assign unique id (for identifying proj for netrpc) based on what "side" of the network we are on, and add it to correct list of projectiles
            if (inColor == ColorID.RED)
            {
                tempProjectile.SetObjectId(ProjectileNetworkController.m_instance.P1_GetNextIdForAssignment());
                ProjectileNetworkController.m_instance.AddProjectile_P1(tempProjectile);
            }
            else if (inColor == ColorID.BLUE)
            {
                tempProjectile.SetObjectId(ProjectileNetworkController.m_instance.P2_GetNextIdForAssignment());
                ProjectileNetworkController.m_instance.AddProjectile_P2(tempProjectile);
            }

            //call spawn function on new projectile
            tempProjectile.Activate(inHeight, inAngle, inRelativeHVel, inHSpeed, inVSpeed, inColor);

            //set active dependng on input
            spawnedProjectile.SetActive(inActive);
        }

		return spawnedProjectile;
    }
    
    /// <summary>
    /// The Zolwani overload builds ZolwaniProj on a miss. It draws from the same colour pools as
    /// the other overloads, so a popped shot is whatever was recycled under that colour.
    /// </summary>
    public GameObject SpawnPlayerProjectile(float inGrowthRate, float inDuration, bool inActive = true, float inHeight = 0, float inAngle = 0, float relativeHVel = 0, float inHSpeed = 0, float inVSpeed = 0, ColorID inColor = ColorID.BLUE, bool inForceNew = false, bool inNetworkInstantiate = true) //MOST are default arguments
    {
        GameObject spawnedProjectile = null;
        Projectile tempProjectile = null;


        //early activate
        if (inForceNew == false && m_PlayerProjectiles[(int)inColor].getSize() > 0)
        {
            //take first element by declaring local projectile and setting it equal to that element, poppong if off the list
            spawnedProjectile = m_PlayerProjectiles[(int)inColor].popfront().node;

            //setup local variable and call activate call it with netrpc
            tempProjectile = spawnedProjectile.GetComponent<Projectile>();

            // This is the same path as the plain overload, with growth rate and duration appended
            // for RPCZolNetworkActivate.
            ProjectileNetworkController.m_instance.GetPhotonView().RPC("RPCZolNetworkActivate", PhotonTargets.All, tempProjectile.GetObjectId(), inHeight, inAngle, relativeHVel, inHSpeed, inVSpeed, (int)inColor, inGrowthRate, inDuration);
        }

        //early instantiation
        else
        {
            //create work item based on player
            //NOTE we don't have to deal with a root object in cocos, und
            spawnedProjectile = Factory.instance.CreateGameObject(PrefabManager.instance.ZolwaniProj);

            //NetRPC calls are made for spawning / creating new projectiles for all active clients (everyone), due to them begin a special occurance
            if (inNetworkInstantiate)
            {
                ProjectileNetworkController.m_instance.GetPhotonView().RPC("RPCNetworkInstantiateZolProjectile", PhotonTargets.OthersBuffered, inActive, inHeight, inAngle, relativeHVel, inHSpeed, inVSpeed, (int)inColor, inGrowthRate, inDuration);
            }

            //create node for factory item (not binary node, needs to hold lots of games objects)
            tempProjectile = spawnedProjectile.GetComponent<Projectile>();
            Node tempNode = new Node(spawnedProjectile);

            //assign node to projectile object
            tempProjectile.SetNode(tempNode);

            //assign unique id (for identifying proj for netrpc) based on what "side" of the network we are on, and add it to correct list of projectiles
            if (inColor == ColorID.RED)
            {
                tempProjectile.SetObjectId(ProjectileNetworkController.m_instance.P1_GetNextIdForAssignment());
                ProjectileNetworkController.m_instance.AddProjectile_P1(tempProjectile);
            }
            else if (inColor == ColorID.BLUE)
            {
                tempProjectile.SetObjectId(ProjectileNetworkController.m_instance.P2_GetNextIdForAssignment());
                ProjectileNetworkController.m_instance.AddProjectile_P2(tempProjectile);
            }

            //call spawn function on new projectile
            tempProjectile.Activate(inHeight, inAngle, relativeHVel, inHSpeed, inVSpeed, inColor, inGrowthRate, inDuration);

            //set active dependng on input
            spawnedProjectile.SetActive(inActive);
        }

        return spawnedProjectile;
    }
    
    /// <summary>
    /// The Xernok overload builds XernokProj on a miss. isBurst, inExplosiveScale and inDuration
    /// travel with both the activate and the create messages.
    /// </summary>
    public GameObject SpawnPlayerProjectile(bool isBurst, float inExplosiveScale, float inDuration, bool inActive = true, float inHeight = 0, float inAngle = 0, float relativeHVel = 0, float inHSpeed = 0, float inVSpeed = 0, ColorID inColor = ColorID.BLUE, bool inForceNew = false, bool inNetworkInstantiate = true) //MOST are default arguments
    {
        GameObject spawnedProjectile = null;
        Projectile tempProjectile = null;


        //early activate
        if (inForceNew == false && m_PlayerProjectiles[(int)inColor].getSize() > 0)
        {
            //take first element by declaring local projectile and setting it equal to that element, poppong if off the list
            spawnedProjectile = m_PlayerProjectiles[(int)inColor].popfront().node;

            //setup local variable and call activate call it with netrpc
            tempProjectile = spawnedProjectile.GetComponent<Projectile>();

            
            ProjectileNetworkController.m_instance.GetPhotonView().RPC("RPCXernokNetworkActivate", PhotonTargets.All, tempProjectile.GetObjectId(), inHeight, inAngle, relativeHVel, inHSpeed, inVSpeed, (int)inColor, isBurst, inExplosiveScale, inDuration);
        }

        //early instantiation
        else
        {
            //create work item based on player
            //NOTE we don't have to deal with a root object in cocos, und
            spawnedProjectile = Factory.instance.CreateGameObject(PrefabManager.instance.XernokProj);

            //NetRPC calls are made for spawning / creating new projectiles for all active clients (everyone), due to them begin a special occurance
            if (inNetworkInstantiate)
            {
                ProjectileNetworkController.m_instance.GetPhotonView().RPC("RPCNetworkInstantiateXernokProjectile", PhotonTargets.OthersBuffered, inActive, inHeight, inAngle, relativeHVel, inHSpeed, inVSpeed, (int)inColor, isBurst, inExplosiveScale, inDuration);
            }

            //create node for factory item (not binary node, needs to hold lots of games objects)
            tempProjectile = spawnedProjectile.GetComponent<Projectile>();
            Node tempNode = new Node(spawnedProjectile);

            //assign node to projectile object
            tempProjectile.SetNode(tempNode);

            //assign unique id (for identifying proj for netrpc) based on what "side" of the network we are on, and add it to correct list of projectiles
            if (inColor == ColorID.RED)
            {
                tempProjectile.SetObjectId(ProjectileNetworkController.m_instance.P1_GetNextIdForAssignment());
                ProjectileNetworkController.m_instance.AddProjectile_P1(tempProjectile);
            }
            else if (inColor == ColorID.BLUE)
            {
                tempProjectile.SetObjectId(ProjectileNetworkController.m_instance.P2_GetNextIdForAssignment());
                ProjectileNetworkController.m_instance.AddProjectile_P2(tempProjectile);
            }

            //call spawn function on new projectile
            tempProjectile.Activate(inHeight, inAngle, relativeHVel, inHSpeed, inVSpeed, inColor, isBurst, inExplosiveScale, inDuration);

            //set active dependng on input
            spawnedProjectile.SetActive(inActive);
        }

        return spawnedProjectile;
    }

    /// <summary>
    /// Pops by the enemy's int value with no size check, so callers must make sure the P1 pool for
    /// that enemy is not empty.
    /// </summary>
    public GameObject P1List_PopFront(int inEnemyEnum)
    {
        return m_EnemyProjectiles_P1[inEnemyEnum].popfront().node;
    }

    /// <summary>
    /// The P2 counterpart of P1List_PopFront, with the same non-empty precondition.
    /// </summary>
    public GameObject P2List_PopFront(int inEnemyEnum)
    {
        return m_EnemyProjectiles_P2[inEnemyEnum].popfront().node;
    }

    public GameObject SpawnEnemyProjectile(EnemyID inEnemyEnum, bool inActive = true, float inHeight = 0, float inAngle = 0, float inHSpeed = 0, float inVSpeed = 0, ColorID inColor = ColorID.BLUE, bool inForceNew = false, bool inNetworkInstantiate = true) //MOST are default arguments
    {
        GameObject spawnedProjectile = null;
        Enemy_Projectile tempProjectile = null;

        //checks if we are getting a fresh proj, or one built already
        if (inForceNew == false)
        {
            //checks if either side has a proj in its list
            if(m_EnemyProjectiles_P1[(int)inEnemyEnum].getSize() > 0 || m_EnemyProjectiles_P2[(int)inEnemyEnum].getSize() > 0)
            {

                //case where if a game is offline, player 1, we still want to dish out p1 projs
                if (GameplayController.instance.GetNetworkMode() == Network.Offline && m_EnemyProjectiles_P1[(int)inEnemyEnum].getSize() > 0)
                {
                    //take first element by declaring local projectile and setting it equal to that element, poppong if off the list
                    spawnedProjectile = m_EnemyProjectiles_P1[(int)inEnemyEnum].popfront().node;

                    //setup local variable and call activate call it with netrpc
                    tempProjectile = spawnedProjectile.GetComponent<Enemy_Projectile>();

                    //set active
                    spawnedProjectile.SetActive(true);

                    //call local function
                    tempProjectile.Activate(inHeight, inAngle, inHSpeed, inVSpeed, inColor);
                }

                //case where we are P1 and that list has enough projs for us
                else if (GameplayController.instance.IsPlayer1() && m_EnemyProjectiles_P1[(int)inEnemyEnum].getSize() > 0)
                {
                    //take first element by declaring local projectile and setting it equal to that element, poppong if off the list
                    spawnedProjectile = m_EnemyProjectiles_P1[(int)inEnemyEnum].popfront().node;

                    //setup local variable and call activate call it with netrpc
                    tempProjectile = spawnedProjectile.GetComponent<Enemy_Projectile>();
                    // The 1 tells the other clients which side's enemy pool this shot comes from.
                    // The target is Others, so this client activates its own copy directly below.
                    ProjectileNetworkController.m_instance.GetPhotonView().RPC("Enemy_RPCNetworkActivate", PhotonTargets.Others, (int)inEnemyEnum, 1, inHeight, inAngle, inHSpeed, inVSpeed, (int)inColor);

                    //set active
                    spawnedProjectile.SetActive(true);

                    //call local function
                    tempProjectile.Activate(inHeight, inAngle, inHSpeed, inVSpeed, inColor);
                }

                //case where we are P2 and that list has enough projs for us
                else if (GameplayController.instance.IsPlayer2() && m_EnemyProjectiles_P2[(int)inEnemyEnum].getSize() > 0)
                {
                    //take first element by declaring local projectile and setting it equal to that element, poppong if off the list
                    spawnedProjectile = m_EnemyProjectiles_P2[(int)inEnemyEnum].popfront().node;

                    //setup local variable and call activate call it with netrpc
                    tempProjectile = spawnedProjectile.GetComponent<Enemy_Projectile>();
                    // The same as the player one branch, with side 2 and the P2 pool.
                    ProjectileNetworkController.m_instance.GetPhotonView().RPC("Enemy_RPCNetworkActivate", PhotonTargets.Others, (int)inEnemyEnum, 2, inHeight, inAngle, inHSpeed, inVSpeed, (int)inColor);

                    //set active
                    spawnedProjectile.SetActive(true);

                    //call local function
                    tempProjectile.Activate(inHeight, inAngle, inHSpeed, inVSpeed, inColor);
                }

                // When only the other side's pool holds shots, for example online as player one
                // with an empty P1 pool, no branch runs and a new shot is built below.
                if (spawnedProjectile != null)
                {
                    return spawnedProjectile;
                }
            }
        }


        //declare type of projectile we are going to create
        GameObject prefab = null;

        //match to player of firing projectile
        switch (inEnemyEnum)
        {
            // Only these five enemy types have a prefab. Any other value logs and returns null
            // below.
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

            default:
                Debug.Log("Trying to spawn an enemy projectile with an invalid enemy enum: " + (int)inEnemyEnum);
                return spawnedProjectile;
        }

        //create work item based on player
        //NOTE we don't have to deal with a root object in cocos, und
        spawnedProjectile = Factory.instance.CreateGameObject(prefab);

        //NetRPC calls are made for spawning / creating new projectiles for all active clients (everyone), due to them begin a special occurance
        if (inNetworkInstantiate)
        {
            // Buffered like the player creation message, so a late joiner also builds this enemy
            // shot.
            ProjectileNetworkController.m_instance.GetPhotonView().RPC("RPCNetworkInstantiateEnemyProjectile", PhotonTargets.OthersBuffered, (int)inEnemyEnum, inActive, inHeight, inAngle, inHSpeed, inVSpeed, (int)inColor);
        }

        //create node for factory item (not binary node, needs to hold lots of games objects)
        tempProjectile = spawnedProjectile.GetComponent<Enemy_Projectile>();
        Node tempNode = new Node(spawnedProjectile);

        //assign node to projectile object
        tempProjectile.SetNode(tempNode);

        //assign unique id (for identifying proj for netrpc) based on what "side" of the network we are on, and add it to correct list of projectiles
        if (inColor == ColorID.RED)
        {
            // RED shots take ids from the Enemy1 sequence and net side 1, BLUE shots from Enemy2
            // and side 2. Each colour is also registered with the matching list in the network
            // controller.
            tempProjectile.SetObjectId(ProjectileNetworkController.m_instance.Enemy1_GetNextIdForAssignment());
            
            //player one enemy ghosts are translated by 100f and we don't have access to Settranslation in cocos. thus, we'll figure this variable out our selves
            tempProjectile.SetNetSide(1);

            ProjectileNetworkController.m_instance.Enemy_AddProjectile_1(tempProjectile);
        }
        else if (inColor == ColorID.BLUE)
        {
            tempProjectile.SetObjectId(ProjectileNetworkController.m_instance.Enemy2_GetNextIdForAssignment());

            tempProjectile.SetNetSide(2);

            ProjectileNetworkController.m_instance.Enemy_AddProjectile_2(tempProjectile);
        }

        //call spawn function on new projectile
        tempProjectile.Activate(inHeight, inAngle, inHSpeed, inVSpeed, inColor);

        //set active dependng on input
        spawnedProjectile.SetActive(inActive);

        return spawnedProjectile;
    }

    /**********************/
    /* *     BURSTS      * */
    /**********************/

    public GameObject SpawnPlayerBurst(PlayerID inPlayerEnum, bool inActive = true, float inHeight = 0, float inAngle = 0, ColorID inColor = ColorID.BLUE, bool inNetworkInstantiate = true) //MOST are default arguments
    {
        GameObject spawnedProjectile = null;
        GameObject prefab = null;

        //determine what projectile it is relating to
        switch (inPlayerEnum)
        {
            //kid
            case PlayerID.KSETH:
                prefab = PrefabManager.instance.KSethBurst;
                break;

            //jackal
            case PlayerID.NDOUL:
                prefab = PrefabManager.instance.NDoulBurst;
                break;

            //unchained
            case PlayerID.UNCHAINED:
                prefab = PrefabManager.instance.UnchainedBurst;
                break;

            //xernok
            case PlayerID.XERNOK:
                prefab = PrefabManager.instance.XernokBurst;
                break;

            default:
                Debug.Log("Trying to spawn a player projectile with an invalid player enum: " + inPlayerEnum);
                return spawnedProjectile;
        }

        //create work item based on player
        //NOTE we don't have to deal with a root object in cocos, und
        spawnedProjectile = Factory.instance.CreateGameObject(prefab);

        //NetRPC calls are made for spawning / creating new projectiles for all active clients (everyone), due to them begin a special occurance
        if (inNetworkInstantiate)
        {
            // Bursts are never pooled here: they get no node and no object id. The message goes to
            // Others unbuffered, so a client that joins later never builds bursts made before it
            // joined.
            ProjectileNetworkController.m_instance.GetPhotonView().RPC("RPCNetworkInstantiatePlayerBurst", PhotonTargets.Others, (int)inPlayerEnum, inActive, inHeight, inAngle, (int)inColor);
        }

        //call activate
        spawnedProjectile.GetComponent<Projectile>().Activate(inHeight, inAngle, 0, 0, inColor);

        return spawnedProjectile;
    }

    /// <summary>
    /// This overload also carries speeds. Other clients receive it under a separate RPC name with
    /// the two speeds added.
    /// </summary>
    public GameObject SpawnPlayerBurst(PlayerID inPlayerEnum, bool inActive = true, float inHeight = 0, float inAngle = 0, float inHSpeed = 0, float inVSpeed = 0, ColorID inColor = ColorID.BLUE, bool inNetworkInstantiate = true) //MOST are default arguments
    {
        GameObject spawnedProjectile = null;
        GameObject prefab = null;

        //determine what projectile it is relating to
        switch (inPlayerEnum)
        {
            //kid
            case PlayerID.KSETH:
                prefab = PrefabManager.instance.KSethBurst;
                break;

            //jackal
            case PlayerID.NDOUL:
                prefab = PrefabManager.instance.NDoulBurst;
                break;

            //unchained
            case PlayerID.UNCHAINED:
                prefab = PrefabManager.instance.UnchainedBurst;
                break;

            //xernok
            case PlayerID.XERNOK:
                prefab = PrefabManager.instance.XernokBurst;
                break;

            default:
                Debug.Log("Trying to spawn a player projectile with an invalid player enum: " + inPlayerEnum);
                return spawnedProjectile;
        }

        //create work item based on player
        //NOTE we don't have to deal with a root object in cocos, und
        spawnedProjectile = Factory.instance.CreateGameObject(prefab);

        //NetRPC calls are made for spawning / creating new projectiles for all active clients (everyone), due to them begin a special occurance
        if (inNetworkInstantiate)
        {
            ProjectileNetworkController.m_instance.GetPhotonView().RPC("RPCNetworkInstantiatePlayerBurstSpeeds", PhotonTargets.Others, (int)inPlayerEnum, inActive, inHeight, inAngle, inHSpeed, inVSpeed, (int)inColor);
        }

        //call activate
        spawnedProjectile.GetComponent<Projectile>().Activate(inHeight, inAngle, inHSpeed, inVSpeed, inColor);

        return spawnedProjectile;
    }

    //functions for recycling projectiles
    public void RecyclePlayerProjectile(ColorID inColor, Node inNode)
    {
        //player 1 recycles only its proj color
        if (GameplayController.instance.IsPlayer1() && inColor == ColorID.RED)
        {
            // Only the local player's colour returns to a pool: player one keeps RED in 0 and
            // player two keeps BLUE in 1. A shot of the other colour is simply not stored.
            m_PlayerProjectiles[0].pushfront(inNode);
        }
        //player 2 when we push a blue proj onto generic recycle list
        else if (GameplayController.instance.IsPlayer2() && inColor == ColorID.BLUE)
        {
            m_PlayerProjectiles[1].pushfront(inNode);
        }
        //else nothing because we don't want to recycle other proj
    }

    public void RecyclePlayerBurst(PlayerID inPlayerEnum, Node inNode)
    {
        // Indexed by the player enum's int value into the six lists from SetUpFactory, so a value
        // above 5 throws. Shots stored here are the ones CleanUp deletes.
        m_PlayerBursts[(int)inPlayerEnum].pushfront(inNode);
    }

    public void RecycleEnemyProjectile(EnemyID inEnemyEnum, Node inNode, ColorID inColor)
    {
        //primary case of offline game
        if (GameplayController.instance.GetNetworkMode() == Network.Offline)
        {
            // Offline, every enemy shot returns to the P1 pool, which is the one the offline spawn
            // branch reads.
            m_EnemyProjectiles_P1[(int)inEnemyEnum].pushfront(inNode);
        }

        //ID color
        else if (inColor == ColorID.BLUE)
        {
            // Online, BLUE shots return to the P1 pool and RED shots to the P2 pool. Any other
            // colour is not stored.
            m_EnemyProjectiles_P1[(int)inEnemyEnum].pushfront(inNode);
        }
        else if (inColor == ColorID.RED)
        {
            m_EnemyProjectiles_P2[(int)inEnemyEnum].pushfront(inNode);
        }
        //else nothing because we don't want to recycle other proj
    }
}
