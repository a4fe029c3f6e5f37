/*
 * Sets up a player character that fires one to three projectiles from a point raised above its
 * position, and whose burst speeds it up and leaves a trail of spawned projectiles. Awake finds
 * the Animation on the child named body, sets base stats, and puts Level_0_b, ZolwaniBurst,
 * LevelStatsZolwani_b and ZolwaniDeath into the inherited delegate fields. It also caches unit
 * vectors for angles of ±2 and ±5, which the higher levels use as velocity components. The burst's
 * gameplay side runs on the owner through ZolwaniBurst and DropPoison. BurstAnimation runs on
 * every client, plays the effects and starts BurstTime, which ends the burst after 3 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Zolwani : _Player {

    #region Private Data Members

    /// <summary>
    /// Height added to the spawn y of every aimed shot; DropPoison spawns at the unraised y.
    /// </summary>
    private const float moveUp = 0.45f;
    public ParticleSystem burstInvul;           // The effect for Burst invulnerability
    /// <summary>
    /// Particle systems switched on in BurstAnimation and tinted to the team colour in SetMaterial.
    /// </summary>
    public ParticleSystem[] m_burstParticleEffects;
    private Vector2 projAtAngle;                // The new projectile angle
    /// <summary>
    /// Unit vectors for +2 and -2, used as x and y velocity by Level_2_b and Level_3_b.
    /// </summary>
    private Vector2 ang_1, nang_1;              // Projectiles at 2 degrees
    private Vector2 ang_2, nang_2;              // Projectiles at 5 degrees
    public SkinnedMeshRenderer body;            // The body
    public SkinnedMeshRenderer carpet;          // The carpet mesh
    public SkinnedMeshRenderer pipe;            // The pipe

    #endregion

    #region Unity Functions
    
    /*======================================================================================
     * Awake
     * 
     * Initializes member variables
    ======================================================================================*/
    void Awake() {
        m_ID = PlayerID.ZOLWANI;
        // The Animation is taken from the child named body; if that child is missing, FindChild
        // returns null and the GetComponent call throws.
        animate = transform.FindChild("body").GetComponent<Animation>();
        hSpeed = 49.5f;
        vSpeed = 16.0f;
        fireRate = 1.0f;
        expPerLevel = 8;
        maxExp = CalcPlayerLevelExpNextLevelCumulative(3, expPerLevel) + 1;

        DefaultStartValues();

        // Set personalProj to Level_0 because it is type 2 zolwani at the moment
        personalProj = Level_0_b;
        personalBurst = ZolwaniBurst;
        checkLevel = LevelStatsZolwani_b;
        personalDeath = ZolwaniDeath;
        
        // Precalculate projectile speeds
        ang_1 = Math.projAtAngle(2);
        ang_1.Normalize();
        nang_1 = Math.projAtAngle(-2);
        nang_1.Normalize();
        ang_2 = Math.projAtAngle(5);
        ang_2.Normalize();
        nang_2 = Math.projAtAngle(-5);
        nang_2.Normalize();
    }

    #endregion

    #region Custom Functions

    #region Overloaded Functions

    #region Special Functions

    /*======================================================================================
     * ZolwaniDeath
     * 
     * plays sound for death
    ======================================================================================*/
    public void ZolwaniDeath() {
        SoundManager.instance.PlayZolDeath();
    }

    #region RPC Functions

    /*======================================================================================
     * AtkAnimation
     * 
     * RPC that plays animation
    ======================================================================================*/
    [PunRPC]
    public void AtkAnimation() {
        animate.Play("Atk");
        SoundManager.instance.PlayZolShot();
        // Restarting Idle by name drops any earlier wait, so the pose blends back 0.3 s after the
        // last shot.
        StopCoroutine("Idle");
        StartCoroutine("Idle");
    }

    /*======================================================================================
     * Idle
     * 
     * coroutine returning to Idle pose after shooting stops
    ======================================================================================*/
    IEnumerator Idle() {
        yield return new WaitForSeconds(0.3f);
        // Blend moves Idle's weight to 1 over 1 second instead of cutting to it.
        animate.Blend("Idle", 1f, 1f);
    }

    #endregion

    #region Burst related

    /*======================================================================================
     * ZolwaniBurst
     * 
     * The burst ability for Zolwani
    ======================================================================================*/
    void ZolwaniBurst() {
        // The RPC reaches every client, but the poison trail, the 1.25 speed boost (to 61.875 and
        // 20) and the switch to layer 22 apply only to the owner's copy.
        m_photonView.RPC("BurstAnimation", PhotonTargets.All);
        if (m_photonView.isMine) {
            StartCoroutine(DropPoison());
            hSpeed = 49.5f * 1.25f;
            vSpeed = 16.0f * 1.25f;
            gameObject.layer = 22;
        }
    }

    /*======================================================================================
     * BurstAnimation
     * 
     * RPC that plays animation
    ======================================================================================*/
    [PunRPC]
    public void BurstAnimation() {
        animate.Play("Burst");
        SoundManager.instance.PlayZolBomb();
        for (int i = 0; i < m_burstParticleEffects.Length; i++) {
            // Emission is enabled before Play on each burst particle system.
            m_burstParticleEffects[i].enableEmission = true;
            m_burstParticleEffects[i].Play();
        }
        StopCoroutine("Idle");
        StartCoroutine("Idle");
        // BurstTime starts on every client that receives this RPC, so every copy waits 3 s and
        // calls BurstComplete.
        StartCoroutine("BurstTime");
    }

    /*======================================================================================
     * BurstTime
     * 
     * Ends the burst after three seconds and restores the normal speed
    ======================================================================================*/
    IEnumerator BurstTime() {
        yield return new WaitForSeconds(3f);
        // Only the owner restores base speed and calls SetColorID with the current colour, undoing
        // its side of ZolwaniBurst; BurstComplete runs on every copy.
        if (m_photonView.isMine) {
            hSpeed = 49.5f;
            vSpeed = 16.0f;
            SetColorID((int)type);
        }
        BurstComplete();
    }

    #endregion
    
    [PunRPC]
    protected override void SetMaterial() {
        // Body, pipe and carpet all get the same material array, and the burst particles take the
        // matching start colour; other ColorID values change nothing.
        if (type == ColorID.BLUE) {
            body.materials = MaterialManager.instance.zolwaniBody_b;
            pipe.materials = MaterialManager.instance.zolwaniBody_b;
            carpet.materials = MaterialManager.instance.zolwaniBody_b;
            for (int i = 0; i < m_burstParticleEffects.Length; i++) {
                m_burstParticleEffects[i].startColor = Color.blue;
            }
        }
        else if (type == ColorID.RED) {
            body.materials = MaterialManager.instance.zolwaniBody_r;
            pipe.materials = MaterialManager.instance.zolwaniBody_r;
            carpet.materials = MaterialManager.instance.zolwaniBody_r;
            for (int i = 0; i < m_burstParticleEffects.Length; i++) {
                m_burstParticleEffects[i].startColor = Color.red;
            }
        }
    }

    /*======================================================================================
     * DropPoison
     * 
     * Drops poison every quarter second as long as isBurst is not set
    ======================================================================================*/
    IEnumerator DropPoison() {
        // Each run waits 0.25 s, spawns one projectile at the player's own height with zero in
        // both velocity arguments, then starts a fresh copy of itself. The chain ends on the first
        // run that finds isBurst true. Example: if isBurst stays false for just over 1 s, four
        // drops occur.
        yield return new WaitForSeconds(0.25f);
        if (!isBurst) {
            ProjectileFactory.instance.SpawnPlayerProjectile(1f, 1.2f, true, transform.position.y, angle, 0f, 0f, 0, type); 
            StartCoroutine(DropPoison());
        }
    }

    /*======================================================================================
     * ChangeLevelType  
     * 
     * OVERLOADED FUNCTION
     * 
     * PARAM: int type - change between type 1 and 2 Zolwani
    ======================================================================================*/
    public override void ChangeLevelType(int type) {
        // Here the parameter type hides the colour field of the same name. Only 2 is handled: it
        // selects LevelStatsZolwani_b and applies it at once for the current level. Any other
        // value does nothing.
        switch (type) {
            case 2:
                checkLevel = LevelStatsZolwani_b;
                checkLevel();
                break;
        }
    }

    #endregion

    #region Type II - Fire

    #region Projectiles
    
    void Level_0_b(Direction inDirection) {
        m_photonView.RPC("AtkAnimation", PhotonTargets.All);
        // One straight shot. The first two factory arguments rise with level: 1 and 1 here, then 2
        // and 1.1, up to 5 and 1.4 at level 4.
        ProjectileFactory.instance.SpawnPlayerProjectile(1f, 1f, true, transform.position.y + moveUp, angle, GetXVel(), 1.0f * (int)inDirection, 0, type);
    }

    void Level_1_b(Direction inDirection) {
        m_photonView.RPC("AtkAnimation", PhotonTargets.All);
        ProjectileFactory.instance.SpawnPlayerProjectile(2f, 1.1f, true, transform.position.y + moveUp, angle, GetXVel(), 1.0f * (int)inDirection, 0, type);
    }

    void Level_2_b(Direction inDirection) {
        m_photonView.RPC("AtkAnimation", PhotonTargets.All);
        // Two shots at +2 and -2: x velocity is the cached unit vector's x times inDirection, and
        // y velocity is its y unchanged.
        ProjectileFactory.instance.SpawnPlayerProjectile(3f, 1.2f, true, transform.position.y + moveUp, angle, GetXVel(), ang_1.x * (int)inDirection, ang_1.y, type);
        ProjectileFactory.instance.SpawnPlayerProjectile(3f, 1.2f, true, transform.position.y + moveUp, angle, GetXVel(), nang_1.x * (int)inDirection,  nang_1.y, type);
    }

    void Level_3_b(Direction inDirection) {
        m_photonView.RPC("AtkAnimation", PhotonTargets.All);
        ProjectileFactory.instance.SpawnPlayerProjectile(4f, 1.3f, true, transform.position.y + moveUp, angle, GetXVel(), nang_1.x * (int)inDirection, nang_1.y, type);
        ProjectileFactory.instance.SpawnPlayerProjectile(4f, 1.3f, true, transform.position.y + moveUp, angle, GetXVel(), ang_1.x * (int)inDirection, ang_1.y, type);
    }

    void Level_4_b(Direction inDirection) {
        m_photonView.RPC("AtkAnimation", PhotonTargets.All);
        // Three shots: one straight with the angle argument offset by 3 times inDirection, and two
        // at +5 and -5.
        ProjectileFactory.instance.SpawnPlayerProjectile(5f, 1.4f, true, transform.position.y + moveUp, angle + 3 * (int)inDirection, GetXVel(), 1.0f * (int)inDirection, 0, type);
        ProjectileFactory.instance.SpawnPlayerProjectile(5f, 1.4f, true, transform.position.y + moveUp, angle, GetXVel(), ang_2.x * (int)inDirection, ang_2.y, type);
        ProjectileFactory.instance.SpawnPlayerProjectile(5f, 1.4f, true, transform.position.y + moveUp, angle, GetXVel(), nang_2.x * (int)inDirection, nang_2.y, type);
    }

    #endregion

    /*======================================================================================
     * LevelStatsZolwani_b
     * 
     * changes Zolwanis stats depending upon his/her level
    ======================================================================================*/
    void LevelStatsZolwani_b() {
        // Level 0 sets only the firing method and keeps the current fireRate; levels 1 to 4 give
        // 1.0, 0.9, 0.8 and 0.7. Movement speed never changes with level.
        switch (level) {
            case 0:
                personalProj = Level_0_b;
                break;
            case 1:
                personalProj = Level_1_b;
                fireRate = 1.0f;
                break;
            case 2:
                personalProj = Level_2_b;
                fireRate = 1.0f * 0.9f;
                break;
            case 3:
                personalProj = Level_3_b;
                fireRate = 1.0f * 0.8f;
                break;
            case 4:
                personalProj = Level_4_b;
                fireRate = 1.0f * 0.7f;
                break;
        }
    }

    #endregion

    #endregion

    #endregion
}
