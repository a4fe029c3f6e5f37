/*
 * Sets up a slow, heavy-hitting player character that fires one projectile per shot and gains
 * movement speed and fire rate with level. Awake fixes the base stats and puts Level_0,
 * XernokBurst, LevelStatsXernok and XernokDeath into the inherited delegate fields. Each firing
 * method has every client play the attack animation, then spawns a single projectile whose second
 * factory argument grows with level. The burst locks controls, turns off the owner's BoxCollider
 * and spawns a burst object; BurstImmunity turns the collider back on after 0.5 s and then calls
 * BurstComplete.
 */
using UnityEngine;
using System.Collections;

public class Xernok : _Player {

    #region Private Data Members

    public SkinnedMeshRenderer body;        // The body mesh

    #endregion

    #region Unity Functions

    /*======================================================================================
     * Awake
     * 
     * Initializes member variables
    ======================================================================================*/
    void Awake() {
        m_ID = PlayerID.XERNOK;
        hSpeed = 33.75f;
        vSpeed = 12.0f;
        fireRate = 0.6f;
        expPerLevel = 8;
        maxExp = CalcPlayerLevelExpNextLevelCumulative(3, expPerLevel) + 1;

        DefaultStartValues();

        personalProj = Level_0;
        // Atk plays at 2.5 times normal speed.
        animate["Atk"].speed = 2.5f;
        personalBurst = XernokBurst;
        checkLevel = LevelStatsXernok;
        personalDeath = XernokDeath;
    }

    IEnumerator Idle() {
        yield return new WaitForSeconds(0.3f);
        // Queues Idle after the clip currently playing; BurstAnimation restarts this coroutine by
        // name, so only the latest 0.3 s wait completes.
        animate.PlayQueued("Idle", QueueMode.CompleteOthers);
    }

    [PunRPC]
    public void PlayAtkAnimation() {
        // Stop clears every running clip, so Atk starts from its first frame on each shot.
        animate.Stop();
        animate.Play("Atk");
        SoundManager.instance.PlayXernokShot();
        animate.PlayQueued("Idle", QueueMode.CompleteOthers);
    }

    [PunRPC]
    public void BurstAnimation() {
        animate.Play("Burst");
        StopCoroutine("Idle");
        StartCoroutine("Idle");
    }

    IEnumerator BurstImmunity() {
        yield return new WaitForSeconds(0.5f);
        // The collider re-enable and BurstComplete happen only on the owner's copy.
        if (m_photonView.isMine) {
            GetComponent<BoxCollider>().enabled = true;
            BurstComplete();
        }
    }

    [PunRPC]
    protected override void SetMaterial() {
        if (type == ColorID.BLUE) {
            body.materials = MaterialManager.instance.xernokBody_b;
        } else if (type == ColorID.RED) {
            body.materials = MaterialManager.instance.xernokBody_r;
        }
    }

    #endregion

    #region CustomFunctions

    #region Projectile Shooting
    
    void Level_0(Direction inDirection) {
        m_photonView.RPC("PlayAtkAnimation", PhotonTargets.All);
		// The angle offset is always 4 times the integer value of inDirection, which also sets the
		// velocity argument. Only the second argument changes between levels: 5, 7, 9, 12, 15.
		ProjectileFactory.instance.SpawnPlayerProjectile(false, 5f, 1f, true, transform.position.y, angle + 4.0f * (int)inDirection, GetXVel(), (int)inDirection, 0, type); 
    }

    void Level_1(Direction inDirection) {
        m_photonView.RPC("PlayAtkAnimation", PhotonTargets.All);
		ProjectileFactory.instance.SpawnPlayerProjectile(false, 7f, 1f, true, transform.position.y, angle + 4.0f * (int)inDirection, GetXVel(), (int)inDirection, 0, type); 
    }

    void Level_2(Direction inDirection) {
        m_photonView.RPC("PlayAtkAnimation", PhotonTargets.All);
		ProjectileFactory.instance.SpawnPlayerProjectile(false, 9f, 1f, true, transform.position.y, angle + 4.0f * (int)inDirection, GetXVel(), (int)inDirection, 0, type); 
    }

    void Level_3(Direction inDirection) {
        m_photonView.RPC("PlayAtkAnimation", PhotonTargets.All);
		ProjectileFactory.instance.SpawnPlayerProjectile(false, 12f, 1f, true, transform.position.y, angle + 4.0f * (int)inDirection, GetXVel(), (int)inDirection, 0, type); 
    }

    void Level_4(Direction inDirection) {
        m_photonView.RPC("PlayAtkAnimation", PhotonTargets.All);
		ProjectileFactory.instance.SpawnPlayerProjectile(false, 15f, 1f, true, transform.position.y, angle + 4.0f * (int)inDirection, GetXVel(), (int)inDirection, 0, type); 
    }

    #endregion
    
    #region Special Functions

    /*======================================================================================
     * LevelStatsXernok
     * 
     * Change Xernok's stats depending upon his/her level
    ======================================================================================*/
    void LevelStatsXernok() {
        // Worked values: level 2 gives fireRate 0.6 × 0.875 = 0.525, hSpeed 37.97 and vSpeed 13.5;
        // level 4 gives about 0.325, 44.72 and 15.9. Levels outside 0 to 4 change nothing.
        switch (level) {
            case 0:
                personalProj = Level_0;
                fireRate = 0.6f;
                hSpeed = 33.75f;
                vSpeed = 12.0f;
                break;
            case 1:
                personalProj = Level_1;
                fireRate = 0.6f;
                hSpeed = 33.75f * 1.025f;
                vSpeed = 12.0f * 1.025f;
                break;
            case 2:
                personalProj = Level_2;
                fireRate = 0.6f * 0.875f;
                hSpeed = 33.75f * 1.125f;
                vSpeed = 12.0f * 1.125f;
                break;
            case 3:
                personalProj = Level_3;
                fireRate = 0.6f * 0.7083333333f;
                hSpeed = 33.75f * 1.225f;
                vSpeed = 12.0f * 1.225f;
                break;
            case 4:
                personalProj = Level_4;
                fireRate = 0.6f * 0.5416666635f;
                hSpeed = 33.75f * 1.325f;
                vSpeed = 12.0f * 1.325f;
                break;
        }
    }

    void XernokDeath() {
        SoundManager.instance.PlayXernokDeath();
    }

    void XernokBurst() {
        m_photonView.RPC("BurstAnimation", PhotonTargets.All);
        // Nothing in this class undoes LockControls; on the owner, BurstImmunity calls
        // BurstComplete 0.5 s later.
        LockControls();
        if (m_photonView.isMine) {
            GetComponent<BoxCollider>().enabled = false;
        }
        StartCoroutine(BurstImmunity());
        // The spawned burst is stored in myBurst with no further setup.
        myBurst = ProjectileFactory.instance.SpawnPlayerBurst(m_ID, true, transform.position.y, angle, type, true);
    }

    #endregion

    #endregion
}
