/*
 * Drives a sword enemy that circles the arena by angle and height, closes on its focus, then
 * lunges along a computed trajectory while dropping projectiles. Its behaviour is a state machine
 * held in the myUpdate delegate. SwordDjinnMoveUpdate runs until the focus is close,
 * SwordDjinnStartAtkUpdate waits for the responsible client to compute a lunge, and
 * SwordDjinnAtkUpdate flies it. The AtkDuration and AtkDelay coroutines step it back to moving
 * after 0.5 s plus 2 s. The owning client sends position and lunge speeds over Photon so other
 * clients can replay the lunge through StartAtk, and colour decides materials, trail tint, layer
 * and fire particles.
 */
using UnityEngine;
using System.Collections;

public class swordDjinn : _Enemy
{
    // instance members
    bool atkDelay;
    /// <summary>
    /// True while no AtkDropDelay coroutine is pending. It is cleared when one starts and set again
    /// after that one spawns its projectile, so at most one drop is queued at a time.
    /// </summary>
    bool atkDrop;
    TrailRenderer trail;
    /// <summary>
    /// Lunge direction in radians, negated when the djinn is above its focus.
    /// </summary>
    float trajAngle;
    /// <summary>
    /// Lunge velocity from CalculateTrajectory: x, with the facing sign folded in, becomes hSpeed
    /// and y becomes vSpeed.
    /// </summary>
    Vector2 speeds;

    MeshRenderer[] myMeshRenders;

    /// <summary>
    /// SetDjinnLayer shows the one matching the current colour and hides the other.
    /// </summary>
    public GameObject m_redFireParticleObject, m_blueFireParticleObject;

    public SkinnedMeshRenderer body;
    public MeshRenderer gem1;
    public MeshRenderer gem2;
    public MeshRenderer face1;
    public MeshRenderer face2;
    public MeshRenderer face3;
    public MeshRenderer sword;

    // overridden methods
    protected override void Awake()
    {
        // Hooks this enemy's behaviour into the base class delegates; movement starts in
        // SwordDjinnMoveUpdate.
        myUpdate = SwordDjinnMoveUpdate;
        trail = this.transform.GetComponent<TrailRenderer>();
        animate = transform.GetChild(0).GetComponent<Animation>();
        hitStunColor = HitStunColorSwordDjinn;
        switchPlanes = SwordDjinnSwitchPlanes;
        expValue = 7;
        rotUpdate = normalRotation;
        m_weight = 8;
    }

    /// <summary>
    /// Per-frame roaming: advances the angle by hSpeed in the facing direction, keeps it in range,
    /// turns toward the focus and applies vSpeed to the height. AtkCheck runs first, so the frame
    /// that switches to the attack state still finishes this movement.
    /// </summary>
    private void SwordDjinnMoveUpdate()
    {
        AtkCheck();
        angle += (int)dir * hSpeed * Time.deltaTime;
        angle = Math.clampAngle(angle);
        SeekDirection();
        transform.position = Math.anglePosition(angle, transform.position.y + vSpeed * Time.deltaTime);
        rotUpdate();
        fadeProtocol();
    }
    private void SwordDjinnStartAtkUpdate()
    {
        // Changes no position, so the djinn hangs in place until a lunge starts. Only one client
        // computes the lunge: player 2 for red djinns, player 1 for blue ones, or the local game
        // when offline. The others wait for StartAtk.
        if(!atkDelay)
        {
            if (GameplayController.instance.IsPlayer2() && type == ColorID.RED)
            {
                CalculateTrajectory();
            }
            else if (GameplayController.instance.IsPlayer1() && type == ColorID.BLUE)
            {
                CalculateTrajectory();
            }
            else if (GameplayController.instance.GetNetworkMode() == Network.Offline)
            {
                CalculateTrajectory();
            }
        }
    }
    /// <summary>
    /// Lunge flight. hSpeed already carries the facing sign from CalculateTrajectory, so dir is not
    /// applied again, and the fixed 2.864789 factor scales it into the angle step.
    /// </summary>
    private void SwordDjinnAtkUpdate()
    {
        LimitsCheck();
        angle += hSpeed * Time.deltaTime * 2.864789f;
        transform.position = Math.anglePosition(angle, transform.position.y + vSpeed * Time.deltaTime);
        // Each time the previous drop has fired, another is scheduled 0.025 s later, so
        // projectiles fall in a steady stream during the lunge. A drop already scheduled still
        // fires if the state changes before its delay passes.
        if (atkDrop)
        {
            atkDrop = false;
            StartCoroutine("AtkDropDelay");
        }    
        rotUpdate();
        fadeProtocol();
    }
    IEnumerator AtkDropDelay()
    {
        yield return new WaitForSeconds(0.025f);
        SwordAtk();
        atkDrop = true;
    }
    /// <summary>
    /// Spawns one enemy projectile at the djinn's current height and angle, under the same
    /// per-colour rule as SwordDjinnStartAtkUpdate, so only the responsible client creates it.
    /// </summary>
    private void SwordAtk()
    {
        if (GameplayController.instance.IsPlayer2() && type == ColorID.RED)
        {
            ProjectileFactory.instance.SpawnEnemyProjectile(myId, true, transform.position.y, angle, 
                                                            0f, 0f, type, false, true);
        }
        else if (GameplayController.instance.IsPlayer1() && type == ColorID.BLUE)
        {
            ProjectileFactory.instance.SpawnEnemyProjectile(myId, true, transform.position.y, angle, 
                                                            0f, 0f, type, false, true);
        }
        else if (GameplayController.instance.GetNetworkMode() == Network.Offline)
        {
            ProjectileFactory.instance.SpawnEnemyProjectile(myId, true, transform.position.y, angle, 
                                                            0f, 0f, type, false, true);
        }
    }
    private void AtkCheck()
    {
        // Once the focus is within reach, the owner syncs its position to all clients, and the
        // djinn then enters the wait-for-lunge state.
        if (Math.nonSqrtMag(transform.position, focus.transform.position) <= 100f)
        {
            if (isMine())
                eController_photonView.RPC("NetworkSetPosition", PhotonTargets.All, GetObjectId(), angle, transform.position.y);
            myUpdate = SwordDjinnStartAtkUpdate;
        }
    }
    private void LimitsCheck()
    {
        // Mathf.Abs sets the sign toward the allowed band instead of flipping it, and each frame
        // spent past a limit halves the speed again: 35 becomes -17.5, then -8.75.
        if (transform.position.y > 10f)
        {
            vSpeed = -Mathf.Abs(vSpeed) * 0.5f;
        }
        if (transform.position.y < 1f)
        {
            vSpeed = Mathf.Abs(vSpeed) * 0.5f;
        }
    }
    /// <summary>
    /// Ends the lunge after 0.5 s: plays the idle animation, starts the 2 s cooldown and parks in
    /// SwordDjinnStartAtkUpdate, which does nothing while atkDelay is true. The owner then resyncs
    /// the landing position.
    /// </summary>
    IEnumerator AtkDuration()
    {
        yield return new WaitForSeconds(0.5f);
        animate.Play("swordIdle");
        StartCoroutine("AtkDelay");
        myUpdate = SwordDjinnStartAtkUpdate;
        if (isMine())
            eController_photonView.RPC("NetworkSetPosition", PhotonTargets.All, GetObjectId(), angle, transform.position.y);
    }
    /// <summary>
    /// After the cooldown, resumes roaming at a flat horizontal speed of 20 with no vertical drift,
    /// then clears atkDelay so attacks can start again.
    /// </summary>
    IEnumerator AtkDelay()
    {
        yield return new WaitForSeconds(2f);
        vSpeed = 0;
        hSpeed = 20f;
        myUpdate = SwordDjinnMoveUpdate;
        atkDelay = false;
        trailDeactivate();
    }
    /// <summary>
    /// Defaults zero health to 10 and zero lives to 4. The base receives inHSpeed times 20 (an
    /// inHSpeed of 1 gives 20, the post-cooldown speed) and a vertical speed of 0, so the djinn
    /// starts level.
    /// </summary>
    public override void Activate(float inStartHeight, float inAng, Direction inDirection, ColorID inColor, float inLifespan, int inNumLives, int inHealth, float inHSpeed, float inVSpeed)
    {
        myId = EnemyID.SWORDDJINN;
        trailDeactivate();
        myUpdate = SwordDjinnMoveUpdate;
        if (inHealth == 0)
        {
            inHealth = 10;
        }
        if (inNumLives == 0)
        {
            inNumLives = 4;
        }
        atkDelay = false;
        atkDrop = true;
        base.Activate(inStartHeight, inAng, inDirection, inColor, inLifespan, inNumLives, inHealth, inHSpeed*20f, 0);
        // Runs after the base activation, so the layer and particles follow the type that is
        // current once activation is done.
        SetDjinnLayer();
    }
    /// <summary>
    /// Catch-up movement for network latency. The angle advances by one frame's deltaTime, but
    /// height is extrapolated by the ping in milliseconds times 0.001: a 120 ms ping at vSpeed 35
    /// moves it 4.2 units. The djinn re-seeks its focus only when their angles differ by more than
    /// 20 degrees.
    /// </summary>
    protected override void updateForPing()
    {
        angle += (int)dir * hSpeed * Time.deltaTime;
        angle = Math.clampAngle(angle);
        if (Mathf.Abs(angle - focus.angle) > 20f)
        {
            SeekDirection();
        }
        transform.position = Math.anglePosition(angle, transform.position.y + vSpeed * PhotonNetwork.GetPing() * 0.001f);
        rotUpdate();
    }
    /// <summary>
    /// Shows the lunge trail with one second of history, tinted to the djinn's colour; other
    /// colours keep the previous tint.
    /// </summary>
    private void trailActivate()
    {
        trail.time = 1f;
        if (type == ColorID.RED)
        {
            trail.material.SetColor("_TintColor", new Color(1f, 0.2f, 0.2f));
        }
        else if (type == ColorID.BLUE)
        {
            trail.material.SetColor("_TintColor", new Color(0.2f, 0.2f, 1.0f));
        }
        trail.enabled = true;
    }
    private void trailDeactivate()
    {
        trail.enabled = false;
    }

    /// <summary>
    /// Gives all seven renderers the colour's full material set; a colour other than red or blue
    /// leaves them unchanged.
    /// </summary>
    protected override void SetMaterial(ColorID color)
    {
        if(color == ColorID.BLUE)
        {
            body.materials = MaterialManager.instance.sword_b;
            gem1.materials = MaterialManager.instance.sword_b;
            gem2.materials = MaterialManager.instance.sword_b;
            face1.materials = MaterialManager.instance.sword_b;
            face2.materials = MaterialManager.instance.sword_b;
            face3.materials = MaterialManager.instance.sword_b;
            sword.materials = MaterialManager.instance.sword_b;
        }
        else if (color == ColorID.RED)
        {
            body.materials = MaterialManager.instance.sword_r;
            gem1.materials = MaterialManager.instance.sword_r;
            gem2.materials = MaterialManager.instance.sword_r;
            face1.materials = MaterialManager.instance.sword_r;
            face2.materials = MaterialManager.instance.sword_r;
            face3.materials = MaterialManager.instance.sword_r;
            sword.materials = MaterialManager.instance.sword_r;
        }
    }

    protected override void SetFadeMaterial(ColorID color)
    {
        if (color == ColorID.BLUE)
        {
            body.materials = MaterialManager.instance.swordFade_b;
            gem1.materials = MaterialManager.instance.swordFade_b;
            gem2.materials = MaterialManager.instance.swordFade_b;
            face1.materials = MaterialManager.instance.swordFade_b;
            face2.materials = MaterialManager.instance.swordFade_b;
            face3.materials = MaterialManager.instance.swordFade_b;
            sword.materials = MaterialManager.instance.swordFade_b;
        }
        else if (color == ColorID.RED)
        {
            body.materials = MaterialManager.instance.swordFade_r;
            gem1.materials = MaterialManager.instance.swordFade_r;
            gem2.materials = MaterialManager.instance.swordFade_r;
            face1.materials = MaterialManager.instance.swordFade_r;
            face2.materials = MaterialManager.instance.swordFade_r;
            face3.materials = MaterialManager.instance.swordFade_r;
            sword.materials = MaterialManager.instance.swordFade_r;
        }
    }
    /// <summary>
    /// Switches to fade materials and replaces fadeProtocol, so whichever update state is running
    /// starts fading on the next frame.
    /// </summary>
    protected override void StartFading()
    {
        SetFadeMaterial(type);
        fadeProtocol = IsFading_Sword;
    }
    /// <summary>
    /// Moves each renderer's first material colour toward transparent white at 1.5 per second per
    /// channel, so an alpha of 1 reaches 0 in about 0.67 s. Only the body material is checked for a
    /// _Color property; when it has one, all seven parts fade.
    /// </summary>
    private void IsFading_Sword()
    {
        if(body.material.HasProperty("_Color"))
        {
            body.materials[0].color = Vector4.MoveTowards(body.materials[0].color, new Vector4(1f, 1f, 1f, 0f), Time.deltaTime * 1.5f);
            gem1.materials[0].color = Vector4.MoveTowards(gem1.materials[0].color, new Vector4(1f, 1f, 1f, 0f), Time.deltaTime * 1.5f);
            gem2.materials[0].color = Vector4.MoveTowards(gem2.materials[0].color, new Vector4(1f, 1f, 1f, 0f), Time.deltaTime * 1.5f);
            face1.materials[0].color = Vector4.MoveTowards(face1.materials[0].color, new Vector4(1f, 1f, 1f, 0f), Time.deltaTime * 1.5f);
            face2.materials[0].color = Vector4.MoveTowards(face2.materials[0].color, new Vector4(1f, 1f, 1f, 0f), Time.deltaTime * 1.5f);
            face3.materials[0].color = Vector4.MoveTowards(face3.materials[0].color, new Vector4(1f, 1f, 1f, 0f), Time.deltaTime * 1.5f);
            sword.materials[0].color = Vector4.MoveTowards(sword.materials[0].color, new Vector4(1f, 1f, 1f, 0f), Time.deltaTime * 1.5f);
        }
    }

    /// <summary>
    /// Hit feedback: all seven parts take the glow material of the djinn's colour.
    /// </summary>
    void HitStunColorSwordDjinn()
    {
        if (type == ColorID.BLUE)
        {
            body.material = MaterialManager.instance.GenericBlue_Glow;
            gem1.material = MaterialManager.instance.GenericBlue_Glow;
            gem2.material = MaterialManager.instance.GenericBlue_Glow;
            face1.material = MaterialManager.instance.GenericBlue_Glow;
            face2.material = MaterialManager.instance.GenericBlue_Glow;
            face3.material = MaterialManager.instance.GenericBlue_Glow;
            sword.material = MaterialManager.instance.GenericBlue_Glow;
        }
        else if (type == ColorID.RED)
        {
            body.material = MaterialManager.instance.GenericRed_Glow;
            gem1.material = MaterialManager.instance.GenericRed_Glow;
            gem2.material = MaterialManager.instance.GenericRed_Glow;
            face1.material = MaterialManager.instance.GenericRed_Glow;
            face2.material = MaterialManager.instance.GenericRed_Glow;
            face3.material = MaterialManager.instance.GenericRed_Glow;
            sword.material = MaterialManager.instance.GenericRed_Glow;
        }
    }
    /// <summary>
    /// Chooses the L or R helper by which way round the circle the focus lies, and a gap over 180
    /// degrees flips the choice. For example, angle 10 with focus at 350 gives a gap of 340, so the
    /// L helper is used. Equal angles match neither branch and keep the previous trajAngle.
    /// </summary>
    private void CalculateTrajectory()
    {
        if(angle < focus.angle)
        {
            if(focus.angle - angle > 180f)
            {
                trajAngle = Math.findRadianBetweenL(this.transform.position, angle, focus.transform.position);
            }
            else
            {
                trajAngle = Math.findRadianBetweenR(this.transform.position, angle, focus.transform.position);
            }
        }
        else if(angle > focus.angle)
        {
            if(angle - focus.angle > 180f)
            {
                trajAngle = Math.findRadianBetweenR(this.transform.position, angle, focus.transform.position);
            }
            else
            {
                trajAngle = Math.findRadianBetweenL(this.transform.position, angle, focus.transform.position);
            }
        }
        if (this.transform.position.y > focus.transform.position.y)
        {
            trajAngle *= -1;
        }
        // Adds up to 0.2 rad of random spread either way, scales the resulting direction by 35 and
        // applies the facing sign to the horizontal part.
        speeds = Math.projAtRadian(trajAngle + Random.Range(-0.2f, 0.2f));
        speeds *= 35f;
        speeds.x *= (int)dir;
        hSpeed = speeds.x;
        vSpeed = speeds.y;
        // The owner sends the start position and the exact speeds, so other clients can replay
        // this lunge, random spread included, instead of computing their own.
        if (isMine())
        {
            eController_photonView.RPC("NetworkSetPosition", PhotonTargets.All, GetObjectId(), angle, transform.position.y);
            eController_photonView.RPC("NetSwordStartAtk", PhotonTargets.All, GetObjectId(), hSpeed, vSpeed);
        }
        atkDelay = true;
        animate.Play("swordAtk");
        StartCoroutine("AtkDuration");
        trailActivate();
        SoundManager.instance.PlaySwordAtk();
        myUpdate = SwordDjinnAtkUpdate;
    }
    /// <summary>
    /// Starts a lunge with caller-supplied speeds, repeating the local start-up steps of
    /// CalculateTrajectory without computing or sending anything.
    /// </summary>
    public void StartAtk(float _hSpeed, float _vSpeed)
    {
        hSpeed = _hSpeed;
        vSpeed = _vSpeed;
        atkDelay = true;
        animate.Play("swordAtk");
        StartCoroutine("AtkDuration");
        trailActivate();
        SoundManager.instance.PlaySwordAtk();
        myUpdate = SwordDjinnAtkUpdate;
    }
    /// <summary>
    /// After the base plane switch, the trail tint, layer and fire particles are refreshed, since
    /// all of them depend on type.
    /// </summary>
    private void SwordDjinnSwitchPlanes(Node n, ColorID color)
    {
        SwitchPlanes();
        if (type == ColorID.RED)
        {
            trail.material.SetColor("_TintColor", new Color(1f, 0.2f, 0.2f));
        }
        else if (type == ColorID.BLUE)
        {
            trail.material.SetColor("_TintColor", new Color(0.2f, 0.2f, 1.0f));
        }
        SetDjinnLayer();
    }
    /// <summary>
    /// Red djinns go on layer 20 with red fire, and blue ones on layer 21 with blue fire; any other
    /// type leaves both unchanged.
    /// </summary>
    public void SetDjinnLayer()
    {
        if (type == ColorID.RED)
        {
            gameObject.layer = 20;
            m_blueFireParticleObject.SetActive(false);
            m_redFireParticleObject.SetActive(true);
        }
        else if (type == ColorID.BLUE)
        {
            gameObject.layer = 21;
            m_blueFireParticleObject.SetActive(true);
            m_redFireParticleObject.SetActive(false);
        }
    }
}
