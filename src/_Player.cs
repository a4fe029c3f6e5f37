/*
 * Player fighter that orbits a central circle, reads input through swappable delegates, shoots and
 * bursts, and tracks experience and levels kept in step over Photon. DefaultSetUp picks the online
 * or offline movement handlers, a Set*Controls method picks the input handlers and leaves them
 * locked, and Update then runs the control delegate each frame. LockControls and UnLockControls
 * park and restore the four input delegates, and death, respawn and burst rely on them. Hits and
 * coin pickups change exp and level locally, then push the results to other clients through the
 * SetExp and SetLevel RPCs. The personal* delegates are public and are not assigned in this class.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class _Player : MonoBehaviour
{
    public Transform ModelBody;

    /// <summary>
    /// Local yaw of ModelBody when facing right or left.
    /// </summary>
    const float RightRotVal = 0;
    const float LeftRotVal = 180;

    public GameObject myBurst;

    public Vector2 velocity = Vector2.zero;
    public PlayerID m_ID;
    public Animation animate;        // animations for the player

    public float angle;                 // player's angle around the center circle
    /// <summary>
    /// Angle before the last horizontal step, kept so that offline moves can be undone.
    /// </summary>
    private float tmpAngle;

    public float hSpeed;                // player's horizontal speed
    public float vSpeed;                // player's vertical speed

    /// <summary>
    /// Horizontal velocity of the last step, zero when a step is blocked; it is read through
    /// GetXVel.
    /// </summary>
    private float xVel;
    bool goLeft = true;

    public float fireRate;

    public int maxExp;
    public int expPerLevel;
    public int exp;                     // player's total exp in the game
    public int level;                   // player's current level
    /// <summary>
    /// Level seen at the last AdjustLevel call, used to detect a gain.
    /// </summary>
    private int prevLevel;
    public bool isShoot;                // boolean to check if player has shot
    public bool isBurst;                // boolean to check if burst ability can be activated
    public bool isDead;

    /// <summary>
    /// Number of coin bursts left for the running CoinDropLoop.
    /// </summary>
    private int coinLoopCount;

    // players color type
    public ColorID type;

    public InputDevice inputType;

    // Delegates
    private delegate void ActivateBurst(_Player p); // player burst activate
    public delegate void CheckLevel();              // check player level and change types accordingly
    private delegate void Control();                // control of the player
    private delegate void HorizontalFast(Direction inDir);         // delegate for horizontal movement of player
    private delegate void HorizontalSlow(Direction inDir);    // horizontal movement of player slowed
    private delegate void MoveHorizontal(_Player p);// player move horizontal
    private delegate void MoveVertical(_Player p);  // player move vertical
    public delegate void PersonalBurst();           // player burst projectile
    public delegate void PersonalDeath();           // player personal death function
    public delegate void PersonalProjectile(Direction dir);   // player personal projectile
    private delegate void ShootBullet(_Player p);   // player shoot projectile

    private ParticleSystem m_levelUpSystem;

    // Delegate function declarations
    private HorizontalFast hFast;                      // horizontal movement of player
    private HorizontalSlow hSlow;                 // entire horizontal movement
    private Control control;                        // player control
    private MoveHorizontal moveH;                   // player horizontal movement
    /// <summary>
    /// The tmp* fields hold the live input handlers while LockControls has swapped in
    /// EmptyControllerUpdate.
    /// </summary>
    private MoveHorizontal tmpMoveH;
    private MoveVertical moveV;                     // player vertical movement
    private MoveVertical tmpMoveV;
    private ShootBullet shoot;                      // player shooting bullet
    private ShootBullet tmpShoot;
    private ActivateBurst burst;                    // player bursting
    private ActivateBurst tmpBurst;
    public PersonalProjectile personalProj;         // personal projectile for each player
    public CheckLevel checkLevel;                   // for checking the players level
    public PersonalBurst personalBurst;             // personal burst of each player
    public PersonalDeath personalDeath;             // personal death attribute for each player

    private Quaternion correctRot;
    private Vector3 correctPos;

    protected SkinnedMeshRenderer[] m_MeshRenderers;

    public PhotonView m_photonView;
    Network networkMode;

    public GameObject invulEffect;

    // Use this for initialization
    public void DefaultStartValues()
    {
        // Starts at level 0 with exp 1; LoseLevel and LoseExtraExp also floor exp at 1.
        level = 0;
        prevLevel = level;
        exp = 1;
        isShoot = true;
        isBurst = true;
        isDead = false;
    }

    /// <summary>
    /// control is invoked without a null check, so DefaultSetUp or SetControl must assign it before
    /// the first frame.
    /// </summary>
    void Update()
    {
        // updates the player control that was set
        control();
    }

    #region old_level_functions
    // changes the players type when the change level function is called within the playercontroller
    public virtual void ChangeLevelType(int type)
    {
        switch (type)
        {
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
        }
    }

    /// <summary>
    /// Each frame runs vertical, horizontal, shoot and burst in that order; each one is either an
    /// InputManager handler or EmptyControllerUpdate.
    /// </summary>
    void InControl()
    {
        moveV(this);
        moveH(this);
        shoot(this);
        burst(this);
    }

    /// <summary>
    /// Atan2(z, x) in degrees recovers the angle from the synced position; for example, a position
    /// on +z gives 90 before clamping.
    /// </summary>
    void NotInControl()
    {
        // The other client moves this fighter; its angle follows the synced position.
        angle = Math.clampAngle(Mathf.Atan2(transform.position.z, transform.position.x) * Mathf.Rad2Deg);
    }

    void EmptyControllerUpdate(_Player p)
    {

    }
    #endregion

    #region movement_control
    // horizontal movement of the player
    public void MoveH(Direction d)
    {
        // DefaultSetUp sets hFast to the online or the offline step.
        hFast(d);
    }

    void OnlineHorizontalFast(Direction inDir)
    {
        tmpAngle = angle;
        // The Direction's integer value scales the step. For a value of 1, hSpeed 90 and a 0.02 s
        // frame, the angle grows by 1.8.
        angle = Math.clampAngle(angle + (int)inDir  * hSpeed * Time.deltaTime);
        xVel = (int)inDir * hSpeed;
        transform.position = Math.anglePosition(angle, transform.position.y);
        // The yaw is the negative of the angle, so the fighter turns with its place on the circle.
        transform.rotation = Quaternion.AngleAxis(-angle, Vector3.up);
    }

    void OfflineHorizonalFast(Direction inDir)
    {
        tmpAngle = angle;
        angle = Math.clampAngle(angle + (int)inDir * hSpeed * Time.deltaTime);

        // If GameplayController reports an angle gap above 80 degrees after the step, the step is
        // undone and xVel is zeroed; the online handlers skip this check.
        if (GameplayController.instance.GetPlayerAngleDifference() > 80f)
        {
            angle = tmpAngle;
            xVel = 0;
            return;
        }

        xVel = (int)inDir * hSpeed;
        transform.position = Math.anglePosition(angle, transform.position.y);
        transform.rotation = Quaternion.AngleAxis(-angle, Vector3.up);
    }

    // horizontal movement of the player (slow movement)
    public void SlowMoveH(Direction d)
    {
        hSlow(d);
    }

    void OfflineHorizontalSlow(Direction inDir)
    {
        tmpAngle = angle;
        // Slow moves use 30% of hSpeed, so the same example gives 0.54 instead of 1.8.
        angle = Math.clampAngle(angle + (int)inDir * 0.3f * hSpeed * Time.deltaTime);

        if (GameplayController.instance.GetPlayerAngleDifference() > 80f)
        {
            angle = tmpAngle;
            xVel = 0;
            return;
        }

        xVel = (int)inDir * 0.3f * hSpeed;
        transform.position = Math.anglePosition(angle, transform.position.y);
        transform.rotation = Quaternion.AngleAxis(-angle, Vector3.up);
    }

    void OnlineHorizontalSlow(Direction inDir)
    {
        tmpAngle = angle;
        angle = Math.clampAngle(angle + (int)inDir * 0.3f * hSpeed * Time.deltaTime);

        xVel = (int)inDir * 0.3f * hSpeed;
        transform.position = Math.anglePosition(angle, transform.position.y);
        transform.rotation = Quaternion.AngleAxis(-angle, Vector3.up);
    }

    public void FlipModelRight()
    {
        ModelBody.transform.localEulerAngles = new Vector3(0, RightRotVal, 0);
        // Sets the local model first, then tells the other clients through FlipModel; FlipRight
        // changes only the local model.
        m_photonView.RPC("FlipModel", PhotonTargets.Others, new object[] { RightRotVal });
    }

    public void FlipModelLeft()
    {
        ModelBody.transform.localEulerAngles = new Vector3(0, LeftRotVal, 0);
        m_photonView.RPC("FlipModel", PhotonTargets.Others, new object[] { LeftRotVal });
    }

    [PunRPC]
    public void FlipModel(float rotVal)
    {
        ModelBody.transform.localEulerAngles = new Vector3(0, rotVal, 0);
    }

    public void FlipRight()
    {
        ModelBody.transform.localEulerAngles = new Vector3(0, RightRotVal, 0);
    }

    // vertical movement of the player
    public void MoveV(Direction d)
    {
        // Height is clamped to the range 1 to 10, and the Direction's integer value sets the sign
        // of the move.
        transform.position = new Vector3
            (transform.position.x, Mathf.Clamp(transform.position.y + (vSpeed * Time.deltaTime * (int)d), 1, 10), transform.position.z);
    }

    // vertical movement of the player slowed way down
    public void SlowMoveV(Direction d)
    {
        // Uses 30% of vSpeed with the same 1 to 10 clamp.
        transform.position = new Vector3
            (transform.position.x, Mathf.Clamp(transform.position.y + .3f * (vSpeed * Time.deltaTime * (int)d), 1, 10), transform.position.z);
    }
    #endregion

    // shoot a projectile
    public void Shoot(Direction d)
    {
        // isShoot blocks firing until shootDelay has waited fireRate seconds and sets it back.
        if (isShoot)
        {
            personalProj(d);
            isShoot = false;
            ShootDelay();
        }
    }

    /// <summary>
    /// Subclasses may override this; if an override never sets isShoot back, Shoot stops firing.
    /// </summary>
    public virtual void ShootDelay()
    {
        StartCoroutine("shootDelay");
    }

    IEnumerator shootDelay()
    {
        yield return new WaitForSeconds(fireRate);
        isShoot = true;
    }

    // Burst on ready, set's the burst off (burst is the mechanism that sets off the hit on the bomb)
    public void Burst()
    {
        // A burst costs one level and cannot be used at level 0. isBurst stays false until
        // BurstComplete runs.
        if (level > 0 && isBurst)
        {
            isBurst = false;
            LoseLevel();
            // AdjustLevel runs after LoseLevel, so checkLevel sees the reduced level.
            AdjustLevel();
            m_photonView.RPC("RPCUpdateHudLevels", PhotonTargets.All, new object[] { (int)type });
            personalBurst();
        }
    }

    /// <summary>
    /// Restores the delegates saved by LockControls; before any lock, those saved fields are null.
    /// </summary>
    public void BurstComplete()
    {
        isBurst = true;
        UnLockControls();
    }

    [PunRPC]
    public void RPCDie()
    {
        // isDead makes RPCPlayerHit ignore hits until InvulTimer clears it, 3.5 seconds later in
        // total.
        isDead = true;
        personalDeath();
        transform.FindChild("body").gameObject.SetActive(false);
        transform.GetComponent<BoxCollider>().enabled = false;
        // Controls are locked here and unlocked in RespawnTimer after 2 seconds.
        LockControls();
        StartCoroutine("RespawnTimer");

        if (type == ColorID.RED)
        {
            Instantiate(PrefabManager.instance.PlayerDeathParticleRed, transform.position, Quaternion.identity);
        }
        else if (type == ColorID.BLUE)
        {
            Instantiate(PrefabManager.instance.PlayerDeathParticleBlue, transform.position, Quaternion.identity);
        }
    }

    IEnumerator RespawnTimer()
    {
        yield return new WaitForSeconds(2f);
        transform.FindChild("body").gameObject.SetActive(true);
        invulEffect.SetActive(true);
        UnLockControls();
        StartCoroutine("InvulTimer");
    }

    IEnumerator InvulTimer()
    {
        yield return new WaitForSeconds(1.5f);
        isDead = false;
        invulEffect.SetActive(false);
        // Only the owning client turns the collider back on, so only the owner's copy detects
        // triggers again.
        if(m_photonView.isMine)
        {
            transform.GetComponent<BoxCollider>().enabled = true;
        }
    }

    public void LockControls()
    {
        // Calling this twice with no UnLockControls in between would save the empty handlers and
        // lose the real ones.
        tmpMoveH = moveH;
        tmpMoveV = moveV;
        tmpShoot = shoot;
        tmpBurst = burst;
        moveH = EmptyControllerUpdate;
        moveV = EmptyControllerUpdate;
        shoot = EmptyControllerUpdate;
        burst = EmptyControllerUpdate;
    }
    
    public void UnLockControls()
    {
        moveH = tmpMoveH;
        moveV = tmpMoveV;
        shoot = tmpShoot;
        burst = tmpBurst;
    }

    // collision detection and object placement in the game
    void OnTriggerEnter(Collider other)
    {
        // coin collision
        if (other.tag == "coin")
        {
            // The coin reacts locally, while the exp gain runs on all clients through
            // RPCCollectCoin.
            other.GetComponent<_Coin>().Collision();

            m_photonView.RPC("RPCCollectCoin", PhotonTargets.All, new object[] { } );
        }
        // Enemy Attack
        if (other.tag == "Enemy")
        {
            // Called directly rather than as an RPC; its own RPCs spread the death to the other
            // clients.
            RPCPlayerHit();
        }
    }

    [PunRPC]
    public void RPCSetPhotonView()
    {
        // Lets remote copies cache their PhotonView; DefaultSetUp sends this RPC buffered.
        m_photonView = gameObject.GetComponent<PhotonView>();
    }

    public void DefaultSetUp(float ang, ColorID c)
    {
        m_photonView = gameObject.GetComponent<PhotonView>();

        // Online and offline use different horizontal step handlers, and only the offline ones
        // enforce the 80-degree limit.
        networkMode = GameplayController.instance.GetNetworkMode();

        if (networkMode == Network.Online)
        {
            // Buffered RPCs also reach clients that join later.
            m_photonView.RPC("RPCSetPhotonView", PhotonTargets.OthersBuffered, new object[] { });

            control = new Control(InControl);
            hFast = new HorizontalFast(OnlineHorizontalFast);
            hSlow = new HorizontalSlow(OnlineHorizontalSlow);
            isShoot = true;
            angle = ang;
            // The fighter starts at height 5 at the given angle.
            transform.position = Math.anglePosition(angle, 5);

            gameObject.GetComponent<PhotonView>().RPC("SetColorID", PhotonTargets.AllBuffered, new object[] { (int)c });
            gameObject.GetComponent<PhotonView>().RPC("SetMaterial", PhotonTargets.AllBuffered, new object[] { });
        }
        else if (networkMode == Network.Offline)
        {
            control = new Control(InControl);
            hFast = new HorizontalFast(OfflineHorizonalFast);
            hSlow = new HorizontalSlow(OfflineHorizontalSlow);
            isShoot = true;
            angle = ang;
            transform.position = Math.anglePosition(angle, 5);
            SetColorID((int)c);
            SetMaterial();
            // Offline, the red fighter becomes P1 and the blue one P2 in GameplayController.
            if (type == ColorID.RED)
            {
                GameplayController.instance.SetP1(this);
            }
            else if (type == ColorID.BLUE)
            {
                GameplayController.instance.SetP2(this);
            }
        }
    }
    
    public void ZeroXVel()
    {
        xVel = 0;
    }

    public float GetXVel()
    {
        return xVel;
    }
    #region Controls
    public void SetNetworkControls()
    {
        // The first joystick name picks the device: a non-empty name means controller and an empty
        // one means keyboard. With no joysticks, inputType keeps its previous value.
        if(Input.GetJoystickNames().Length > 0)
        {
            if(Input.GetJoystickNames()[0] != string.Empty)
            {
                inputType = InputDevice.CONTROLLER;
            }
            else if(Input.GetJoystickNames()[0] == string.Empty)
            {
                inputType = InputDevice.KEYBOARD;
            }
        }
        if(inputType == InputDevice.KEYBOARD)
        {
                Debug.Log("set keyboard");
                moveH = InputManager.MoveHorizontalCheckKeyBoard_Online;
                moveV = InputManager.MoveVerticalCheckKeyBoard_Online;
                shoot = InputManager.ShootCheckKeyBoard_Online;
                burst = InputManager.BurstCheckKeyBoard_Online;
        }
        else if(inputType == InputDevice.CONTROLLER)
        {
            Debug.Log("Set Controller");
            moveH = InputManager.MoveHorizontalCheckController_Online;
            moveV = InputManager.MoveVerticalCheckController_Online;
            shoot = InputManager.ShootCheckController_Online;
            burst = InputManager.BurstCheckController_Online;
        }

        // Ends locked, so the player cannot act until UnLockControls runs.
        LockControls();
    }

    public void SetOfflineControls(int playerSide)
    {

        if (playerSide == 1)
        {
            if (Input.GetJoystickNames().Length > 0)
            {
                if (Input.GetJoystickNames()[0] != string.Empty)
                {
                    inputType = InputDevice.CONTROLLER;
                }
                else if (Input.GetJoystickNames()[0] == string.Empty)
                {
                    inputType = InputDevice.KEYBOARD;
                }
            }
            Debug.Log("P1 offline controls");
            if (inputType == InputDevice.KEYBOARD)
            {
                Debug.Log("set keyboard");
                moveH = InputManager.MoveHorizontalCheckKeyBoardP1;
                moveV = InputManager.MoveVerticalCheckKeyBoardP1;
                shoot = InputManager.ShootCheckKeyBoardP1;
                burst = InputManager.BurstCheckKeyBoardP1;
            }
            else if (inputType == InputDevice.CONTROLLER)
            {
                Debug.Log("Set Controller");
                moveH = InputManager.MoveHorizontalCheckControllerP1;
                moveV = InputManager.MoveVerticalCheckControllerP1;
                shoot = InputManager.ShootCheckControllerP1;
                burst = InputManager.BurstCheckControllerP1;
            }

            LockControls();
        }
        else if (playerSide == 2)
        {
            // Player 2 reads the second joystick slot, so at least two entries are needed.
            if (Input.GetJoystickNames().Length > 1)
            {
                if (Input.GetJoystickNames()[1] != string.Empty)
                {
                    inputType = InputDevice.CONTROLLER;
                }
                else if (Input.GetJoystickNames()[1] == string.Empty)
                {
                    inputType = InputDevice.KEYBOARD;
                }
            }

            Debug.Log("P2 offline controls");
            if (inputType == InputDevice.KEYBOARD)
            {
                Debug.Log("set keyboard");
                moveH = InputManager.MoveHorizontalCheckKeyBoardP2;
                moveV = InputManager.MoveVerticalCheckKeyBoardP2;
                shoot = InputManager.ShootCheckKeyBoardP2;
                burst = InputManager.BurstCheckKeyBoardP2;
            }
            else if (inputType == InputDevice.CONTROLLER)
            {
                Debug.Log("Set Controller");
                moveH = InputManager.MoveHorizontalCheckControllerP2;
                moveV = InputManager.MoveVerticalCheckControllerP2;
                shoot = InputManager.ShootCheckControllerP2;
                burst = InputManager.BurstCheckControllerP2;
            }

            LockControls();
        }
    }
    #endregion

    /// <summary>
    /// Disabling switches to NotInControl, which only follows the networked position, and turns off
    /// the collider.
    /// </summary>
    public void SetControl(bool enable)
    {
        // turns player control on 
        if (enable)
        {
            control = new Control(InControl);
            GetComponent<BoxCollider>().enabled = enable;
        }
        // turns player control off
        else if (!enable)
        {
            control = new Control(NotInControl);
            GetComponent<BoxCollider>().enabled = enable;
        }
    }

    [PunRPC]
    public void SetColorID (int ColorID)
    {
        type = (ColorID)ColorID;
        if (type == global::ColorID.RED)
        {
            // Red players use layer 8 and blue players layer 9, each with the matching LevelUp
            // particle child.
            gameObject.layer = 8;
            m_levelUpSystem = transform.FindChild("LevelUpRed").GetComponent<ParticleSystem>();
        }
        else if (type == global::ColorID.BLUE)
        {
            gameObject.layer = 9;
            m_levelUpSystem = transform.FindChild("LevelUpBlue").GetComponent<ParticleSystem>();
        }
    }

    #region LevelSystem
    [PunRPC]
    public void RPCPlayerHit()
    {
        if (!isDead)
        {
            // Coin drops and level loss happen only above level 0; the death happens either way.
            if (level > 0)
            {
                coinLoopCount = level;
                // CoinDropLoop counts down coinLoopCount: level 3 gives two bursts, while level 1
                // or 2 gives one.
                StartCoroutine(CoinDropLoop());
                LoseLevel();
                AdjustLevel();
                m_photonView.RPC("RPCUpdateHudLevels", PhotonTargets.All, new object[] { (int)type });
            }
            m_photonView.RPC("RPCDie", PhotonTargets.All, null);
            // Tells TugController on all clients which color died.
            TugController.instance.GetPhotonView().RPC("RPCPlayerDeathSwing", PhotonTargets.All, new object[] { (int)type });
        }
    }

    [PunRPC]
    public void RPCUpdateHudLevels(int colorType)
    {
        LevelUpController.instance.BurstLoseLevel((ColorID)colorType);
    }

    void DropCoins()
    {
        Vector2 coinDir;

        // Coins fan out from a random start angle, each one 30 to 42 degrees after the last.
        // expPerLevel / 2 coins drop per burst, using integer division, so both 10 and 11 give 5.
        float coinAngle = Random.Range(0f, 15f);
        for (int i = 0; i < expPerLevel / 2; i++)
        {
            coinDir = Math.projAtAngle(coinAngle);
            // Each coin's speeds are its direction scaled by 5.
            CoinFactory.instance.SpawnCoin(type, transform.position.y, angle, coinDir.x * 5, coinDir.y * 5, true, false, true);
            coinAngle += Random.Range(30f, 42f);
        }
    }

    IEnumerator CoinDropLoop()
    {
        yield return new WaitForSeconds(0.3f);

        DropCoins();
        coinLoopCount--;

        // Each pass waits 0.3 s before it drops coins.
        if (coinLoopCount > 1)
        {
            StartCoroutine(CoinDropLoop());
        }
        else
        {
            coinLoopCount = 0;
        }

    }

    [PunRPC]
    public void RPCCollectCoin()
    {
        AddExp(1);
        AdjustLevel();
    }

    [PunRPC]
    public void EmitLevelUpParticles()
    {
        m_levelUpSystem.Play();
    }

    public void AddExp(int _exp)
    {
        // exp is capped at maxExp before the level is recomputed.
        exp += _exp;

        if(exp > maxExp)
        {
            exp = maxExp;
        }

        m_photonView.RPC("SetExp", PhotonTargets.Others, new object[] { exp });

        // The level rises while exp exceeds the cumulative cost of the current level. With
        // expPerLevel 10 the thresholds are 10, 30 and 60, so exp 31 at level 0 ends at level 2.
        while (exp > CalcPlayerLevelExpNextLevelCumulative(level, expPerLevel))
        {

            ++level;

            // The sound and particles play once for each level gained.
            SoundManager.instance.pv_sound.RPC("PlayLvlUp", PhotonTargets.All, new object[] {});
            m_photonView.RPC("EmitLevelUpParticles", PhotonTargets.All, new object[] { });
        }

        m_photonView.RPC("SetLevel", PhotonTargets.Others, new object[] { level });
    }

    [PunRPC]
    public void SetExp(int _exp)
    {
        exp = _exp;
    }

    [PunRPC]
    public void SetLevel(int _lvl)
    {
        if (level != _lvl)
        {

        }

        // Other clients receive level and exp only through these RPCs from the copy that changed
        // them.
        level = _lvl;
    }

    protected virtual void SetMaterial()
    {

    }

    protected virtual void SetMaterial(ColorID color)
    {

    }


    [PunRPC]
    public void BurstLoseExp(int colorType)
    {
        // Unlike Burst, this skips AdjustLevel, so checkLevel is not run here.
        LoseLevel();
        LevelUpController.instance.BurstLoseLevel((ColorID)colorType);
    }

    void LoseLevel()
    {
        // Removes only the cost of the current level, expPerLevel × (level + 1). At level 2 with
        // expPerLevel 10, exp 65 becomes 35 and the level becomes 1.
        exp -= CalcPlayerLevelExpNextLevelSingle(level, expPerLevel);
        --level;

        m_photonView.RPC("SetLevel", PhotonTargets.Others, new object[] { level });

        // Floors exp at 1, the starting value.
        if (exp < 1)
        {
            exp = 1;
        }

        m_photonView.RPC("SetExp", PhotonTargets.Others, new object[] { exp });
    }

    public void AdjustLevel()
    {
        // The level-up sound plays only if the level rose since the last call. checkLevel runs
        // every time, so it must be assigned.
        if (prevLevel < level)
        {
            SoundManager.instance.pv_sound.RPC("PlayLvlUp", PhotonTargets.All, new object[] { });
        }

        checkLevel();

        prevLevel = level;
    }

    void LoseExtraExp()
    {
        Debug.Log(exp);
        Debug.Log(CalcPlayerLevelExpNextLevelSingle(level - 1, expPerLevel));
        // Leaves exp equal to the single-level cost of level - 1, then floors it at 1.
        exp -= exp - CalcPlayerLevelExpNextLevelSingle(level - 1, expPerLevel);

        if (exp < 1)
        {
            exp = 1;
        }

        m_photonView.RPC("SetExp", PhotonTargets.Others, new object[] { exp });
    }

    #endregion

    void P2TestRoutine()
    {
        // For player 2 only: moves left until the angle is between 200 and 280, and fires right on
        // each call.
        if (GameplayController.instance.IsPlayer2())
        {
            if (goLeft)
            {
                MoveH(Direction.LEFT);
                if (Math.isBetween(angle, 200, 280))
                {
                    goLeft = false;
                }
            }
            personalProj(Direction.RIGHT);
        }
    }

    /// <summary>
    /// The cost of one level is expPerLevel × (level + 1), or 1 for a negative level.
    /// </summary>
    public static int CalcPlayerLevelExpNextLevelSingle(int inLevel, int inExpPerLevel)
    {
        return ExperienceFunction(inLevel, inExpPerLevel);
    }
    
    public static int CalcPlayerLevelExpNextLevelCumulative(int inLevel, int inExpPerLevel)
    {
        // Total exp needed to pass inLevel: for expPerLevel 10 and level 2 this is 10 + 20 + 30 =
        // 60. A negative level needs 1.
        if (inLevel < 0)
        {
            return 1;
        }

        int cumulativeExp = 0;

        for (int ii = 0; ii <= inLevel; ii++)
        {
            cumulativeExp += ExperienceFunction(ii, inExpPerLevel);
        }

        return cumulativeExp;
    }

    private static int ExperienceFunction(int inLevel, int inExpPerLevel)
    {
        if (inLevel < 0)
        {
            return 1;
        }
        return inExpPerLevel + inExpPerLevel * inLevel;
    }

    public void DisableChar()
    {
        // Locks input and the collider without changing isDead or the control delegate.
        LockControls();
        gameObject.GetComponent<BoxCollider>().enabled = false;
    }
}
