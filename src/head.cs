/*
 * An enemy that is activated with zero speeds and fires projectile patterns in timed bursts, with
 * its look spread over four skinned mesh renderers. Activate starts a coroutine chain that turns
 * isBursting on and off each second. myUpdate stays DontShoot until SetPattern or OnlineSetPattern
 * installs the X, cross or spiral update. Each pattern update fires a volley whenever a burst is
 * on and the 0.2 second atkDelay has cleared, playing the sound on every instance but spawning
 * projectiles only where isMine() is true. Colour, fade and hit-flash materials go on all four
 * renderers together, and StartFading hands fadeProtocol to IsFading_Head, which the pattern
 * updates call each frame.
 */
using UnityEngine;
using System.Collections;

public class head : _Enemy 
{
    private bool atkDelay; //To control shoot ROF.

    private bool isBursting; //To control whether or not the head is firing a burst at player

    private float projAngle; //The starting angle for a projectile pattern

    private SkinnedMeshRenderer[] myMeshRenders; //We have more than one mesh renderer in the head prefab, so the abstract _Enemy class cannot be used.


    private EnemyUpdate prevUpdate; //Keeps track of the chosen shooting update.

    /// <summary>
    /// These four are not assigned in this class, yet the material, fade and hit-flash methods all
    /// write to them, so each must be set before those methods run.
    /// </summary>
    public SkinnedMeshRenderer eyes;
    public SkinnedMeshRenderer hat;
    public SkinnedMeshRenderer face;
    public SkinnedMeshRenderer stash;

    private Vector2 tempProjection; //Temporary projection point vector

    /// <summary>
    /// Installs DontShoot so the head does nothing each frame until a pattern is set, and hooks the
    /// head's own plane switch and four-renderer hit flash into the base class delegates.
    /// </summary>
    protected override void Awake() 
    {
        myUpdate = DontShoot;
        switchPlanes = HeadSwitchPlanes;
        hitStunColor = HitStunColorHead;
        expValue = 4;
        m_weight = 4;
    }

    void HeadSpiralUpdate() 
    {
        fadeProtocol();
        // The spiral angle grows by 45 each second whether or not a burst is on; with volleys
        // about 0.2 seconds apart, each new pair is turned roughly 9 from the last.
        projAngle += Time.deltaTime * 45.0f;
        // A volley needs both an open burst window from BurstActive and a cleared atkDelay;
        // setting atkDelay before the coroutine starts keeps later frames from firing again inside
        // the 0.2 second gap.
        if (isBursting && !atkDelay) 
        {
            SoundManager.instance.PlayHeadShot();
            atkDelay = true;
            // The sound plays on every instance, but only the instance where isMine() is true
            // spawns the projectiles.
            if (isMine())
                TwinSpiralPattern();
            
            StartCoroutine(AtkDelay());
        }
    }


    void HeadXUpdate() 
    {
        fadeProtocol();
        if (isBursting && !atkDelay) 
        {
            SoundManager.instance.PlayHeadShot();
            atkDelay = true;
            if (isMine())
                XPattern();

            StartCoroutine(AtkDelay());
        }
    }

    void HeadCrossUpdate() 
    {
        fadeProtocol();
        if (isBursting && !atkDelay) 
        {
            SoundManager.instance.PlayHeadShot();
            atkDelay = true;
            if (isMine())
                CrossPattern();

            StartCoroutine(AtkDelay());
        }
    }

    /// <summary>
    /// Installed by Awake and Activate; unlike the pattern updates it does not call fadeProtocol,
    /// so a fade started before a pattern is set does not advance.
    /// </summary>
    void DontShoot() 
    {
    }
    //Fires four brights at odd angles
    void XPattern() 
    {
        // Each shot reuses tempProjection and is spawned from the head's current height and angle,
        // so the four shots differ only in the projection returned by Math.projAtAngle.
        tempProjection = Math.projAtAngle(45.0f);
        ProjectileFactory.instance.SpawnEnemyProjectile(myId, true, transform.position.y, angle, tempProjection.x, tempProjection.y, type);
        tempProjection = Math.projAtAngle(135.0f);
        ProjectileFactory.instance.SpawnEnemyProjectile(myId, true, transform.position.y, angle, tempProjection.x, tempProjection.y, type);
        tempProjection = Math.projAtAngle(225.0f);
        ProjectileFactory.instance.SpawnEnemyProjectile(myId, true, transform.position.y, angle, tempProjection.x, tempProjection.y, type);
        tempProjection = Math.projAtAngle(315.0f);
        ProjectileFactory.instance.SpawnEnemyProjectile(myId, true, transform.position.y, angle, tempProjection.x, tempProjection.y, type);
    }
    //Fires four brights at at even angles, in a cross shape
    void CrossPattern() 
    { 
        tempProjection = Math.projAtAngle(0.0f);
        ProjectileFactory.instance.SpawnEnemyProjectile(myId, true, transform.position.y, angle, tempProjection.x, tempProjection.y, type);
        tempProjection = Math.projAtAngle(90.0f);
        ProjectileFactory.instance.SpawnEnemyProjectile(myId, true, transform.position.y, angle, tempProjection.x, tempProjection.y, type);
        tempProjection = Math.projAtAngle(180.0f);
        ProjectileFactory.instance.SpawnEnemyProjectile(myId, true, transform.position.y, angle, tempProjection.x, tempProjection.y, type);
        tempProjection = Math.projAtAngle(270.0f);
        ProjectileFactory.instance.SpawnEnemyProjectile(myId, true, transform.position.y, angle, tempProjection.x, tempProjection.y, type);
    }
    //Spawn two projectiles opposite each other, offset by increasing angle
    void TwinSpiralPattern()
    { 
        // The second shot is the first plus 180, so the pair always points opposite ways; as
        // projAngle climbs between volleys the pairs trace two interleaved arms.
        tempProjection = Math.projAtAngle(projAngle);
        ProjectileFactory.instance.SpawnEnemyProjectile(myId, true, transform.position.y, angle, tempProjection.x, tempProjection.y, type);
        tempProjection = Math.projAtAngle(projAngle + 180.0f);
        ProjectileFactory.instance.SpawnEnemyProjectile(myId, true, transform.position.y, angle, tempProjection.x, tempProjection.y, type);
    }

    IEnumerator AtkDelay() 
    {
        // Caps firing at one volley per 0.2 seconds plus the wait for the next frame that checks
        // the flag, so a one-second burst gives about five volleys.
        yield return new WaitForSeconds(0.2f);
        atkDelay = false;
    }

    /// <summary>
    /// BurstActive and BurstDeactivate start each other, giving an endless cycle of one second
    /// firing and one second idle, with the Atk animation replayed at each burst start.
    /// </summary>
    IEnumerator BurstActive() 
    {
        isBursting = true;
        animate.Play("Atk");
        yield return new WaitForSeconds(1.0f);
        StartCoroutine(BurstDeactivate());
    }

    IEnumerator BurstDeactivate() 
    {
        isBursting = false;
        yield return new WaitForSeconds(1.0f);
        StartCoroutine(BurstActive());
    }
    
    /// <summary>
    /// Health and lives of zero are read as the defaults 10 and 4. Both speeds passed to the base
    /// are zero whatever the inputs, and the update is reset to DontShoot, so a reused head needs
    /// SetPattern again after each activation.
    /// </summary>
    public override void Activate (float inStartHeight, float inAng, Direction inDirection, ColorID inColor, float inLifespan, int inNumLives, int inHealth, float inHSpeed, float inVSpeed)
    {
        myId = EnemyID.HEAD;
        myUpdate = DontShoot;
        projAngle = 0.0f;
        atkDelay = false;
        if (inHealth == 0)
            inHealth =10;
        if (inNumLives == 0)
            inNumLives = 4;
        base.Activate(inStartHeight,inAng, inDirection, inColor, inLifespan, inNumLives, inHealth, 0.0f, 0.0f);
        // Runs after base.Activate so it turns the model about the vertical axis by the negative
        // of the angle as the base left it.
        transform.eulerAngles = new Vector3(0.0f, -angle,0.0f);
        transform.localScale = new Vector3(1.0f,1.0f,1.0f);
        // The burst cycle begins at once, though shots wait until a pattern update is installed.
        StartCoroutine(BurstActive());
    }

    protected override void updateForPing()
    {

    }

    public void headRotation() 
    {
    }

    public void SetPattern(HeadShotPatterns p)
    {
        if (p == HeadShotPatterns.RANDOM)
        {
            // Integer Random.Range excludes the upper bound, so this picks enum value 0, 1 or
            // 2. The roll is made here once, so the other clients get the rolled pattern.
            p = (HeadShotPatterns)Random.Range(0, 3);
        }
        // Applies the pattern to this instance before sending it, so the sender and the other
        // clients end up on the same update.
        OnlineSetPattern(p);

        // Tells the other clients which pattern was set, keyed by this object's id. They apply it
        // with OnlineSetPattern, which sends nothing back.
        EnemyNetworkController.instance.GetPhotonView().RPC("SyncHeadPattern", PhotonTargets.Others, GetObjectId(), (int)p);
    }

    /// <summary>
    /// Values other than X, CROSS and SPIRAL, including RANDOM, fall through the switch and leave
    /// the current update in place; prevUpdate then copies whatever myUpdate holds.
    /// </summary>
    public void OnlineSetPattern(HeadShotPatterns p)
    {
        switch (p)
        {
            case HeadShotPatterns.X:
                myUpdate = HeadXUpdate;
                break;
            case HeadShotPatterns.CROSS:
                myUpdate = HeadCrossUpdate;
                break;
            case HeadShotPatterns.SPIRAL:
                myUpdate = HeadSpiralUpdate;
                break;
        }
        prevUpdate = myUpdate;
    }
        
    /// <summary>
    /// The node and colour arguments are ignored; only the base SwitchPlanes runs.
    /// </summary>
    void HeadSwitchPlanes(Node n = null, ColorID color = ColorID.RED)
    {
        SwitchPlanes();
    }

    /// <summary>
    /// All four renderers get the same material array; colours other than BLUE and RED leave the
    /// current materials unchanged.
    /// </summary>
    protected override void SetMaterial(ColorID color) 
    {
        if (color == ColorID.BLUE) 
        {
            eyes.materials = MaterialManager.instance.head_b;
            hat.materials = MaterialManager.instance.head_b;
            face.materials = MaterialManager.instance.head_b;
            stash.materials = MaterialManager.instance.head_b;
        }
        else if (color == ColorID.RED) 
        {
            eyes.materials = MaterialManager.instance.head_r;
            hat.materials = MaterialManager.instance.head_r;
            face.materials = MaterialManager.instance.head_r;
            stash.materials = MaterialManager.instance.head_r;
        }
    }
    protected override void SetFadeMaterial(ColorID color) 
    {
        if (color == ColorID.BLUE) 
        {
            eyes.materials = MaterialManager.instance.headFade_b;
            hat.materials = MaterialManager.instance.headFade_b;
            face.materials = MaterialManager.instance.headFade_b;
            stash.materials = MaterialManager.instance.headFade_b;
        }
        else if (color == ColorID.RED) 
        {
            eyes.materials = MaterialManager.instance.headFade_r;
            hat.materials = MaterialManager.instance.headFade_r;
            face.materials = MaterialManager.instance.headFade_r;
            stash.materials = MaterialManager.instance.headFade_r;
        }
    }
    /// <summary>
    /// The fade materials go on before the fade delegate is swapped, and the fade then advances
    /// only through the pattern updates, which call fadeProtocol each frame.
    /// </summary>
    protected override void StartFading() 
    {
        SetFadeMaterial(type);
        fadeProtocol = IsFading_Head;
    }
    void IsFading_Head() 
    {
        // Only the eyes material is tested for _Color; the other three were given the same array
        // by SetFadeMaterial.
        if (eyes.material.HasProperty ("_Color")) 
        {
            // Vector4.MoveTowards moves at most 1.5 per second along the straight line toward
            // transparent white; a colour already white with alpha 1 reaches alpha 0 in about 0.67
            // seconds, and other colours take longer.
            eyes.materials[0].color = Vector4.MoveTowards(eyes.materials[0].color, new Vector4(1.0f, 1.0f, 1.0f, 0.0f), Time.deltaTime * 1.5f);
            hat.materials[0].color = Vector4.MoveTowards(hat.materials[0].color, new Vector4(1.0f, 1.0f, 1.0f, 0.0f), Time.deltaTime * 1.5f);
            face.materials[0].color = Vector4.MoveTowards(face.materials[0].color, new Vector4(1.0f, 1.0f, 1.0f, 0.0f), Time.deltaTime * 1.5f);
            stash.materials[0].color = Vector4.MoveTowards(stash.materials[0].color, new Vector4(1.0f, 1.0f, 1.0f, 0.0f), Time.deltaTime * 1.5f);
        }	
    }

    /// <summary>
    /// Uses the stored type rather than a parameter, and replaces only each renderer's single
    /// material with the glow material.
    /// </summary>
    void HitStunColorHead()
    {
        if (type == ColorID.BLUE) 
        {
            eyes.material = MaterialManager.instance.GenericBlue_Glow;
            hat.material = MaterialManager.instance.GenericBlue_Glow;
            face.material = MaterialManager.instance.GenericBlue_Glow;
            stash.material = MaterialManager.instance.GenericBlue_Glow;
        }
        else if (type == ColorID.RED) 
        {
            eyes.material = MaterialManager.instance.GenericRed_Glow;
            hat.material = MaterialManager.instance.GenericRed_Glow;
            face.material = MaterialManager.instance.GenericRed_Glow;
            stash.material = MaterialManager.instance.GenericRed_Glow;
        }
    }

    




}
