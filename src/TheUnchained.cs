/*
 * Defines a fast-firing player character whose shot spread grows with level. Start sets fixed
 * movement and experience stats, then puts Level_0, UnchainedBurst, LevelStatsUnchained and
 * UnchainDeath into the inherited delegate fields. LevelStatsUnchained later swaps personalProj to
 * Level_1 through Level_4 and lowers fireRate as level rises. Each firing method has every client
 * play the attack animation over Photon, then spawns projectiles through ProjectileFactory with
 * random vertical and angular jitter. The burst turns off the owner's BoxCollider for half a
 * second while a burst object is spawned and linked back to this player.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Unity component for one player character; its stats and behaviour slots come from _Player and
/// are filled in Start and LevelStatsUnchained.
/// </summary>
public class TheUnchained : _Player {
    
    #region Private Data Members
    /// <summary>
    /// Renderer whose material array SetMaterial replaces to show the team colour; nothing in this
    /// class assigns it, so it has to be set before SetMaterial runs.
    /// </summary>
    public SkinnedMeshRenderer body;        // The body skin
    /// <summary>
    /// Scales the velocity argument of every projectile; each level in LevelStatsUnchained sets it
    /// to 1, so shots use the plain integer value of the direction.
    /// </summary>
    private float projMulti = 1;            // Multiplier to apply to shot velocity
    
    #endregion

    #region Unity Functions

    /*======================================================================================
     * Start
     * 
     * Initializes member variables
    ======================================================================================*/
    void Start() {
        m_ID = PlayerID.UNCHAINED;
        // Base movement speeds; LevelStatsUnchained changes fireRate with level but never these
        // two speeds.
        hSpeed = 54.0f;
        vSpeed = 17.1f;
        fireRate = 0.1f;
        expPerLevel = 8;
        // The experience cap is one above the cumulative total that
        // CalcPlayerLevelExpNextLevelCumulative returns for level 3 at 8 exp per level.
        maxExp = CalcPlayerLevelExpNextLevelCumulative(3, expPerLevel) + 1;

        DefaultStartValues();

        // Firing starts with the level 0 pattern; LevelStatsUnchained replaces it when the level
        // changes.
        personalProj = Level_0;
        personalBurst = UnchainedBurst;
        checkLevel = LevelStatsUnchained;
        personalDeath = UnchainDeath;
        // Atk plays at double speed; every branch of LevelStatsUnchained sets this same value
        // again.
        animate["Atk"].speed = 2.0f;
    }

    #endregion

    #region Custom Functions

    #region OverLoaded Functions

    #region Firing Events

    /*======================================================================================
     * Level_0
     * 
     * O O O X O
     * 
    ======================================================================================*/
    void Level_0(Direction inDirection) {
        // Every client, the sender included, plays the attack animation and sound, while the spawn
        // calls below run only on the client that calls this method.
        m_photonView.RPC("PlayAtkAnimation", PhotonTargets.All);
        // Two shots, each starting up to 0.5 above or below the player: the first at angle plus 0
        // to 1, the second at angle plus 1 to 2. The angle offset and the velocity argument are
        // both scaled by the integer value of inDirection, so the pattern mirrors when that value
        // changes sign. Example: y 10, direction 1, angle 0 gives shots between y 9.5 and 10.5 at
        // angles such as 0.4 and 1.7.
        ProjectileFactory.instance.SpawnPlayerProjectile(m_ID, true, transform.position.y + Random.Range(-0.5f, 0.5f), angle + Random.Range(0, 1.0f) * (int)inDirection, GetXVel(), (int)inDirection * projMulti, 0, type);
        ProjectileFactory.instance.SpawnPlayerProjectile(m_ID, true, transform.position.y + Random.Range(-0.5f, 0.5f), angle + Random.Range(1.0f, 2.0f) * (int)inDirection, GetXVel(), (int)inDirection * projMulti, 0, type);
    }

    /*======================================================================================
     * Level_1
     * 
     * O O O X O
     * O O O
     *
    ======================================================================================*/
    void Level_1(Direction inDirection) {
        m_photonView.RPC("PlayAtkAnimation", PhotonTargets.All);
        // Four shots: one above the player (y to y+1) and one below (y-1 to y) in the 0-to-1 angle
        // band, then the same two heights in the 1-to-2 angle band.
        ProjectileFactory.instance.SpawnPlayerProjectile(m_ID, true, transform.position.y + Random.Range(0, 1f), angle + Random.Range(0, 1.0f) * (int)inDirection, GetXVel(), (int)inDirection * projMulti, 0, type);
        ProjectileFactory.instance.SpawnPlayerProjectile(m_ID, true, transform.position.y + Random.Range(-1f, 0), angle + Random.Range(0, 1.0f) * (int)inDirection, GetXVel(), (int)inDirection * projMulti, 0, type);
        ProjectileFactory.instance.SpawnPlayerProjectile(m_ID, true, transform.position.y + Random.Range(0, 1f), angle + Random.Range(1.0f, 2.0f) * (int)inDirection, GetXVel(), (int)inDirection * projMulti, 0, type);
        ProjectileFactory.instance.SpawnPlayerProjectile(m_ID, true, transform.position.y + Random.Range(-1f, 0), angle + Random.Range(1.0f, 2.0f) * (int)inDirection, GetXVel(), (int)inDirection * projMulti, 0, type);
    }

    /*======================================================================================
     * Level_2
     * 
     * O O O X O
     * O O O
     * O O O
     * 
    ======================================================================================*/
    void Level_2(Direction inDirection) {
        m_photonView.RPC("PlayAtkAnimation", PhotonTargets.All);
        // Six shots in three height bands of width 1, centred on y+1, y-1 and y. Each band is
        // fired once at angle plus 0 to 1 and once at angle plus 1 to 2.
        ProjectileFactory.instance.SpawnPlayerProjectile(m_ID, true, transform.position.y + Random.Range(0.5f, 1.5f), angle + Random.Range(0, 1.0f) * (int)inDirection, GetXVel(), (int)inDirection * projMulti, 0, type);
        ProjectileFactory.instance.SpawnPlayerProjectile(m_ID, true, transform.position.y + Random.Range(-1.5f, -0.5f), angle + Random.Range(0, 1.0f) * (int)inDirection, GetXVel(), (int)inDirection * projMulti, 0, type);
        ProjectileFactory.instance.SpawnPlayerProjectile(m_ID, true, transform.position.y + Random.Range(-0.5f, 0.5f), angle + Random.Range(0, 1.0f) * (int)inDirection, GetXVel(), (int)inDirection * projMulti, 0, type);
        ProjectileFactory.instance.SpawnPlayerProjectile(m_ID, true, transform.position.y + Random.Range(0.5f, 1.5f), angle + Random.Range(1.0f, 2.0f) * (int)inDirection, GetXVel(), (int)inDirection * projMulti, 0, type);
        ProjectileFactory.instance.SpawnPlayerProjectile(m_ID, true, transform.position.y + Random.Range(-1.5f, -0.5f), angle + Random.Range(1.0f, 2.0f) * (int)inDirection, GetXVel(), (int)inDirection * projMulti, 0, type);
        ProjectileFactory.instance.SpawnPlayerProjectile(m_ID, true, transform.position.y + Random.Range(-0.5f, 0.5f), angle + Random.Range(1.0f, 2.0f) * (int)inDirection, GetXVel(), (int)inDirection * projMulti, 0, type);
    }

    /*======================================================================================
     * Level_3
     * 
     * O O O O O
     * O O O X O
     * O O O O O
     * O O O O
     * 
    ======================================================================================*/
    void Level_3(Direction inDirection) {
        m_photonView.RPC("PlayAtkAnimation", PhotonTargets.All);
        // Uses the same three height bands and two angle bands as Level_2, for six shots in all.
        ProjectileFactory.instance.SpawnPlayerProjectile(m_ID, true, transform.position.y + Random.Range(-1.5f, -0.5f), angle + Random.Range(0, 1.0f) * (int)inDirection, GetXVel(), (int)inDirection * projMulti, 0, type);
        ProjectileFactory.instance.SpawnPlayerProjectile(m_ID, true, transform.position.y + Random.Range(0.5f, 1.5f), angle + Random.Range(0, 1.0f) * (int)inDirection, GetXVel(), (int)inDirection * projMulti, 0, type);
        ProjectileFactory.instance.SpawnPlayerProjectile(m_ID, true, transform.position.y + Random.Range(-0.5f, 0.5f), angle + Random.Range(0, 1.0f) * (int)inDirection, GetXVel(), (int)inDirection * projMulti, 0, type);
        ProjectileFactory.instance.SpawnPlayerProjectile(m_ID, true, transform.position.y + Random.Range(-1.5f, -0.5f), angle + Random.Range(1.0f, 2.0f) * (int)inDirection, GetXVel(), (int)inDirection * projMulti, 0, type);
        ProjectileFactory.instance.SpawnPlayerProjectile(m_ID, true, transform.position.y + Random.Range(0.5f, 1.5f), angle + Random.Range(1.0f, 2.0f) * (int)inDirection, GetXVel(), (int)inDirection * projMulti, 0, type);
        ProjectileFactory.instance.SpawnPlayerProjectile(m_ID, true, transform.position.y + Random.Range(-0.5f, 0.5f), angle + Random.Range(1.0f, 2.0f) * (int)inDirection, GetXVel(), (int)inDirection * projMulti, 0, type);
    }

    /*======================================================================================
     * Level_4
     * 
     * O O O O O
     * O O O X O
     * O O O O O
     * O O O O
     * O O O O
    ======================================================================================*/
    void Level_4(Direction inDirection) {
        m_photonView.RPC("PlayAtkAnimation", PhotonTargets.All);
        // Eight shots: four adjoining height bands from y-2 to y+2, each fired in both angle
        // bands, so the spread covers about 4 units vertically and 2 units of angle times
        // direction.
        ProjectileFactory.instance.SpawnPlayerProjectile(m_ID, true, transform.position.y + Random.Range(-2.0f, -1.0f), angle + Random.Range(0, 1.0f) * (int)inDirection, GetXVel(), (int)inDirection * projMulti, 0, type);
        ProjectileFactory.instance.SpawnPlayerProjectile(m_ID, true, transform.position.y + Random.Range(-1.0f, 0f), angle + Random.Range(0, 1.0f) * (int)inDirection, GetXVel(), (int)inDirection * projMulti, 0, type);
        ProjectileFactory.instance.SpawnPlayerProjectile(m_ID, true, transform.position.y + Random.Range(0f, 1f), angle + Random.Range(0, 1.0f) * (int)inDirection, GetXVel(), (int)inDirection * projMulti, 0, type);
        ProjectileFactory.instance.SpawnPlayerProjectile(m_ID, true, transform.position.y + Random.Range(1.0f, 2.0f), angle + Random.Range(0, 1.0f) * (int)inDirection, GetXVel(), (int)inDirection * projMulti, 0, type);
        ProjectileFactory.instance.SpawnPlayerProjectile(m_ID, true, transform.position.y + Random.Range(-2.0f, -1.0f), angle + Random.Range(1.0f, 2.0f) * (int)inDirection, GetXVel(), (int)inDirection * projMulti, 0, type);
        ProjectileFactory.instance.SpawnPlayerProjectile(m_ID, true, transform.position.y + Random.Range(-1.0f, 0f), angle + Random.Range(1.0f, 2.0f) * (int)inDirection, GetXVel(), (int)inDirection * projMulti, 0, type);
        ProjectileFactory.instance.SpawnPlayerProjectile(m_ID, true, transform.position.y + Random.Range(0f, 1f), angle + Random.Range(1.0f, 2.0f) * (int)inDirection, GetXVel(), (int)inDirection * projMulti, 0, type);
        ProjectileFactory.instance.SpawnPlayerProjectile(m_ID, true, transform.position.y + Random.Range(1.0f, 2.0f), angle + Random.Range(1.0f, 2.0f) * (int)inDirection, GetXVel(), (int)inDirection * projMulti, 0, type);
    }

    #endregion

    #region Special Events

    /*======================================================================================
     * Idle
     * 
     * coroutine returning to Idle pose after shooting stops
    ======================================================================================*/
    IEnumerator Idle() {
        // Waits 0.2 s, then queues Idle behind whatever is playing. BurstAnimation restarts this
        // coroutine by name, so only one wait is pending at a time.
        yield return new WaitForSeconds(0.2f);
        animate.PlayQueued("Idle");
    }

    /*======================================================================================
     * PlayAtkAnimation
     * 
     * RPC that plays animation
    ======================================================================================*/
    [PunRPC]
    public void PlayAtkAnimation() {
        // RPC target of every firing method: Play restarts Atk, and PlayQueued makes Idle follow
        // once Atk finishes.
        animate.Play("Atk");
        SoundManager.instance.PlayShotFire();
        animate.PlayQueued("Idle");
    }

    /*======================================================================================
     * LevelStatsUnchained
     * 
     * Change Unchained's stats depending upon his/her level
    ======================================================================================*/
    void LevelStatsUnchained() {
        // Each case swaps the firing method and sets fireRate, projMulti and attack speed; a level
        // outside 0 to 4 leaves every value unchanged.
        switch (level) {
            case 0:
                personalProj = Level_0;
                fireRate = 0.1f;
                projMulti = 1f;
                animate["Atk"].speed = 2.0f;
                break;
            case 1:
                personalProj = Level_1;
                // fireRate falls by about 0.02 per level, from 0.1 at level 0 to roughly 0.02 at
                // level 4.
                fireRate = 0.08f;
                projMulti = 1f;
                animate["Atk"].speed = 2.0f;
                break;
            case 2:
                personalProj = Level_2;
                fireRate = 0.060000002f;
                projMulti = 1f;
                animate["Atk"].speed = 2.0f;
                break;
            case 3:
                personalProj = Level_3;
                fireRate = 0.040000003f;
                projMulti = 1f;
                animate["Atk"].speed = 2.0f;
                break;
            case 4:
                personalProj = Level_4;
                fireRate = 0.020000003f;
                projMulti = 1f;
                animate["Atk"].speed = 2.0f;
                break;
        }
    }

    /*======================================================================================
     * UnchainedBurst
     * 
     * The burst ability for Unchained
    ======================================================================================*/
    void UnchainedBurst() {
        // The animation and sound play on every client, but only the owner's copy turns off its
        // BoxCollider, so OnTriggerEnter gets no contacts from that collider during the burst.
        m_photonView.RPC("BurstAnimation", PhotonTargets.All);
        if (m_photonView.isMine) {
            GetComponent<BoxCollider>().enabled = false;
        }
        // Turns the collider back on after 0.5 s; it is started after the disable, so the two
        // changes always happen in that order.
        StartCoroutine(BurstImmunity());
        // The spawned burst is kept in myBurst and given this player as owner through its
        // UnchainedBurst component, so the spawned object has to carry that component.
        myBurst = ProjectileFactory.instance.SpawnPlayerBurst(m_ID, true, transform.position.y, angle, type, true);
        myBurst.GetComponent<UnchainedBurst>().SetOwner(this);
    }

    /*======================================================================================
     * BurstAnimation
     * 
     * RPC that plays animation
    ======================================================================================*/
    [PunRPC]
    public void BurstAnimation() {
        // Restarting Idle by name cancels any pending wait, so the idle pose returns 0.2 s after
        // the latest burst.
        animate.Play("Burst");
        SoundManager.instance.PlayBomb();
        StopCoroutine("Idle");
        StartCoroutine("Idle");
    }

    /*======================================================================================
     * BurstImmunity
     * 
     * coroutine re-enabling the collider shortly after the burst starts
    ======================================================================================*/
    IEnumerator BurstImmunity() {
        yield return new WaitForSeconds(0.5f);
        // Only the owner turns the collider back on, matching the owner-only disable in
        // UnchainedBurst.
        if (m_photonView.isMine) {
            GetComponent<BoxCollider>().enabled = true;
        }
    }

    /*======================================================================================
     * OnTriggerEnter
     * 
     * PARAM: Collider - collision has occured with 
    ======================================================================================*/
    void OnTriggerEnter(Collider other) {
        // Two independent checks. A coin is consumed locally and the collection is sent to every
        // client. An enemy whose frozen flag is false hits this player through a direct local call
        // rather than an RPC.
        if (other.tag == "coin") {
            other.GetComponent<_Coin>().Collision();
            m_photonView.RPC("RPCCollectCoin", PhotonTargets.All);
        }
        // Frozen enemies do no damage; an object tagged Enemy has to carry _Enemy, or the lookup
        // yields null before frozen is read.
        if (other.tag == "Enemy" && other.gameObject.GetComponent<_Enemy>().frozen == false) {
            RPCPlayerHit();
        }
    }

    /*======================================================================================
     * UnchainDeath
     * 
     * called on death, does nothing
    ======================================================================================*/
    void UnchainDeath() {
    }

    #region RPC Functions

    /*======================================================================================
     * SetMaterial
     * 
     * sets the color of the player and armor
    ======================================================================================*/
    [PunRPC]
    protected override void SetMaterial() {
        // Picks the body material array for BLUE or RED; any other ColorID leaves the current
        // materials in place.
        if (type == ColorID.BLUE) {
            body.materials = MaterialManager.instance.unchainedBody_b;
        } else if (type == ColorID.RED) {
            body.materials = MaterialManager.instance.unchainedBody_r;
        }
    }

    #endregion
    
    #endregion

    #endregion

    #endregion
}
