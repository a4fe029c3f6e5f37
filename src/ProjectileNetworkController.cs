/*
 * Four lists hold the shots this client has built: red and blue player shots, and enemy shots of
 * net side 1 and 2, each list with its own counter. A shot's id comes from a counter and its slot
 * from a separate Add call, so the two line up only when each id taken is followed by one Add to
 * the matching list, in the same order. The RPCs find a shot by id and colour or side and act on
 * it. The Instantiate RPCs hand the work to ProjectileFactory, and Enemy_RPCNetworkActivate takes
 * shots from the factory's pools without any id.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * This class is responsible for keeping the projectiles the same across the network.
 * Player shots are kept by colour (P1 = red, P2 = blue) and enemy shots by net side
 * (1 = red, 2 = blue). In each list the id of a shot is its creation index, so every
 * client must build the shots of a list in the same order.
 */
public class ProjectileNetworkController : MonoBehaviour {

	/// <summary>
	/// Next id to hand out for each list; each starts at 0 and rises by one per call.
	/// </summary>
	private int m_nextP1ID;
	private int m_nextP2ID;
	private int m_nextEnemy1ID;
	private int m_nextEnemy2ID;

	private List<Projectile> m_P1Projectiles;
	private List<Projectile> m_P2Projectiles;
	private List<Enemy_Projectile> m_Enemy1Projectiles;
	private List<Enemy_Projectile> m_Enemy2Projectiles;

	private PhotonView m_photonView;

	private bool m_isInitialized;

	private static ProjectileNetworkController _instance;
	public static ProjectileNetworkController m_instance {
		get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<ProjectileNetworkController>();
				// The factories can ask for ids before this object's Awake has run.
				if(_instance.m_isInitialized == false) {
					_instance.Initialize();
				}
			}

			return _instance;
		}
	}

	/// <summary>
	/// Zeroes the counters and makes new empty lists, so a second run would drop every shot; the
	/// flag keeps it to one run, from either the getter or Awake.
	/// </summary>
	private void Initialize() {
		m_nextP1ID = 0;
		m_nextP2ID = 0;
		m_nextEnemy1ID = 0;
		m_nextEnemy2ID = 0;
		m_P1Projectiles = new List<Projectile>();
		m_P2Projectiles = new List<Projectile>();
		m_Enemy1Projectiles = new List<Enemy_Projectile>();
		m_Enemy2Projectiles = new List<Enemy_Projectile>();
		m_photonView = gameObject.GetComponent<PhotonView>();

		m_isInitialized = true;
	}

	void Awake() {
		if(m_isInitialized == false) {
			Initialize();
		}
	}

	public PhotonView GetPhotonView() {
		// Looked up again when the cached view is null, as when this is called before Initialize
		// has run.
		if(m_photonView == null) {
			m_photonView = gameObject.GetComponent<PhotonView>();
		}
		return m_photonView;
	}

	public int P1_GetNextIdForAssignment() {
		// Post-increment: the first call returns 0 and leaves the counter at 1, and the next call
		// returns 1.
		return m_nextP1ID++;
	}

	public int P2_GetNextIdForAssignment() {
		return m_nextP2ID++;
	}

	public void AddProjectile_P1(Projectile inProjectile) {
		m_P1Projectiles.Add(inProjectile);
	}

	public void AddProjectile_P2(Projectile inProjectile) {
		m_P2Projectiles.Add(inProjectile);
	}

	public int Enemy1_GetNextIdForAssignment() {
		return m_nextEnemy1ID++;
	}

	public int Enemy2_GetNextIdForAssignment() {
		return m_nextEnemy2ID++;
	}

	public void Enemy_AddProjectile_1(Enemy_Projectile inProjectile) {
		m_Enemy1Projectiles.Add(inProjectile);
	}

	public void Enemy_AddProjectile_2(Enemy_Projectile inProjectile) {
		m_Enemy2Projectiles.Add(inProjectile);
	}

	// Player shots: red ones come from the P1 list, blue ones from the P2 list.
	private Projectile GetProjectile(int inId, int inColor) {
		// Any colour other than RED, not only BLUE, reads the P2 list.
		if((ColorID)inColor == ColorID.RED) {
			return m_P1Projectiles[inId];
		}
		return m_P2Projectiles[inId];
	}

	// Enemy shots: net side 1 is the Enemy1 list, net side 2 the Enemy2 list.
	private Enemy_Projectile GetEnemyProjectile(int inId, int inNetSide) {
		// Any side other than 1 reads the Enemy2 list.
		if(inNetSide == 1) {
			return m_Enemy1Projectiles[inId];
		}
		return m_Enemy2Projectiles[inId];
	}

	#region RPCs

	[PunRPC]
	public void RPCNetworkActivate(int inId, float inHeight, float inAngle, float inRelativeHVel, float inHSpeed, float inVSpeed, int inColor) {
		Projectile projectile = GetProjectile(inId, inColor);
		// The listed copy may be switched off, so it is switched on before Activate gives it
		// position, speeds and colour.
		projectile.gameObject.SetActive(true);
		projectile.Activate(inHeight, inAngle, inRelativeHVel, inHSpeed, inVSpeed, (ColorID)inColor);
	}

	[PunRPC]
	public void RPCZolNetworkActivate(int inId, float inHeight, float inAngle, float inRelativeHVel, float inHSpeed, float inVSpeed, int inColor, float inGrowthRate, float inDuration) {
		// Same as RPCNetworkActivate, plus the growth rate and duration taken by this Activate
		// overload.
		Projectile projectile = GetProjectile(inId, inColor);
		projectile.gameObject.SetActive(true);
		projectile.Activate(inHeight, inAngle, inRelativeHVel, inHSpeed, inVSpeed, (ColorID)inColor, inGrowthRate, inDuration);
	}

	[PunRPC]
	public void RPCXernokNetworkActivate(int inId, float inHeight, float inAngle, float inRelativeHVel, float inHSpeed, float inVSpeed, int inColor, bool isBurst, float inExplosiveScale, float inDuration) {
		// Passes the burst flag, explosive scale and duration on to the matching Activate
		// overload.
		Projectile projectile = GetProjectile(inId, inColor);
		projectile.gameObject.SetActive(true);
		projectile.Activate(inHeight, inAngle, inRelativeHVel, inHSpeed, inVSpeed, (ColorID)inColor, isBurst, inExplosiveScale, inDuration);
	}

	[PunRPC]
	public void RPCNetworkInstantiatePlayerProjectile(int inPlayerEnum, bool inActive, float inHeight, float inAngle, float inRelativeHVel, float inHSpeed, float inVSpeed, int inColor) {
		// Enums travel as ints and are cast back here before the factory builds this client's
		// copy.
		ProjectileFactory.instance.SpawnPlayerProjectile((PlayerID)inPlayerEnum, inActive, inHeight, inAngle, inRelativeHVel, inHSpeed, inVSpeed, (ColorID)inColor, true, false);
	}

	[PunRPC]
	public void RPCNetworkInstantiateZolProjectile(bool inActive, float inHeight, float inAngle, float inRelativeHVel, float inHSpeed, float inVSpeed, int inColor, float inGrowthRate, float inDuration) {
		ProjectileFactory.instance.SpawnPlayerProjectile(inGrowthRate, inDuration, inActive, inHeight, inAngle, inRelativeHVel, inHSpeed, inVSpeed, (ColorID)inColor, true, false);
	}

	[PunRPC]
	public void RPCNetworkInstantiateXernokProjectile(bool inActive, float inHeight, float inAngle, float inRelativeHVel, float inHSpeed, float inVSpeed, int inColor, bool isBurst, float inExplosiveScale, float inDuration) {
		ProjectileFactory.instance.SpawnPlayerProjectile(isBurst, inExplosiveScale, inDuration, inActive, inHeight, inAngle, inRelativeHVel, inHSpeed, inVSpeed, (ColorID)inColor, true, false);
	}

	[PunRPC]
	public void RPCNetworkInstantiateEnemyProjectile(int inEnemyEnum, bool inActive, float inHeight, float inAngle, float inHSpeed, float inVSpeed, int inColor) {
		ProjectileFactory.instance.SpawnEnemyProjectile((EnemyID)inEnemyEnum, inActive, inHeight, inAngle, inHSpeed, inVSpeed, (ColorID)inColor, true, false);
	}

	[PunRPC]
	public void RPCNetworkInstantiatePlayerBurst(int inPlayerEnum, bool inActive, float inHeight, float inAngle, int inColor) {
		// Uses the SpawnPlayerBurst overload without speeds; the next RPC uses the one that takes
		// them.
		ProjectileFactory.instance.SpawnPlayerBurst((PlayerID)inPlayerEnum, inActive, inHeight, inAngle, (ColorID)inColor, false);
	}

	[PunRPC]
	public void RPCNetworkInstantiatePlayerBurstSpeeds(int inPlayerEnum, bool inActive, float inHeight, float inAngle, float inHSpeed, float inVSpeed, int inColor) {
		ProjectileFactory.instance.SpawnPlayerBurst((PlayerID)inPlayerEnum, inActive, inHeight, inAngle, inHSpeed, inVSpeed, (ColorID)inColor, false);
	}

	/**
	 * The sender activated its own shot from the same side's pool, so this client pops
	 * the front of its copy of that pool.
	 */
	[PunRPC]
	public void Enemy_RPCNetworkActivate(int inEnemyEnum, int inSide, float inHeight, float inAngle, float inHSpeed, float inVSpeed, int inColor) {
		GameObject projectile;
		// Side 1 pops from the factory's P1 list, and any other side from the P2 list.
		if(inSide == 1) {
			projectile = ProjectileFactory.instance.P1List_PopFront(inEnemyEnum);
		}
		else {
			projectile = ProjectileFactory.instance.P2List_PopFront(inEnemyEnum);
		}
		// The pooled shot is switched on before Activate, as in RPCNetworkActivate.
		projectile.SetActive(true);
		projectile.GetComponent<Enemy_Projectile>().Activate(inHeight, inAngle, inHSpeed, inVSpeed, (ColorID)inColor);
	}

	[PunRPC]
	public void RPCNetworkCollideWithOther(int inId, int inColor) {
		// Found by id and colour, the same way the player shot lists are kept.
		GetProjectile(inId, inColor).CollideWithOther();
	}

	[PunRPC]
	public void Enemy_RPCCollidWithFist(int inId, int inNetSide, int inDamage) {
		// Enemy shots are found by id and net side; the damage value is passed through unchanged.
		GetEnemyProjectile(inId, inNetSide).TakeDamage(inDamage);
	}

	/// <summary>
	/// Each burst RPC finds the enemy shot the same way and applies that fighter's burst effect to
	/// it.
	/// </summary>
	[PunRPC]
	public void Enemy_KSethBurst(int inId, int inNetSide) {
		GetEnemyProjectile(inId, inNetSide).BurstSwitchColor();
	}

	[PunRPC]
	public void Enemy_NdoulBurst(int inId, int inNetSide) {
		GetEnemyProjectile(inId, inNetSide).BurstDestroy();
	}

	[PunRPC]
	public void Enemy_UnchainedBurst(int inId, int inNetSide) {
		GetEnemyProjectile(inId, inNetSide).BurstFreeze();
	}

	#endregion

}
