using UnityEngine;
using System.Collections.Generic;

/**
 * This class is responsible for keeping the enemies the same across the network. An enemy's
 * object id is its index in m_enemies: player 1's EnemyFactory builds enemies in order and
 * the other client builds its copies in the same order from RPCNetworkSpawnEnemy.
 */
public class EnemyNetworkController : MonoBehaviour {

	private List<_Enemy> m_enemies;

	private PhotonView m_photonView;

	private bool m_isInitialized;

	private static EnemyNetworkController m_instance;
	public static EnemyNetworkController instance {
		get {
			if (m_instance == null) {
				m_instance = GameObject.FindObjectOfType<EnemyNetworkController>();
				// The getter can run before this object's Awake.
				if(m_instance.m_isInitialized == false) {
					m_instance.Initialize();
				}
			}

			return m_instance;
		}
	}

	private void Initialize() {
		m_enemies = new List<_Enemy>();
		m_photonView = gameObject.GetComponent<PhotonView>();

		m_isInitialized = true;
	}

	void Awake() {
		if(m_isInitialized == false) {
			Initialize();
		}
	}

	public PhotonView GetPhotonView() {
		if(m_photonView == null) {
			m_photonView = gameObject.GetComponent<PhotonView>();
		}
		return m_photonView;
	}

	/**
	 * The enemy's id must be the count before it is added.
	 */
	public void AddEnemy(_Enemy inEnemy) {
		m_enemies.Add(inEnemy);
	}

	public int GetEnemyCount() {
		return m_enemies.Count;
	}

	public _Enemy GetEnemy(int inId) {
		return m_enemies[inId];
	}

	#region RPCs

	/**
	 * Player 1's EnemySpawner sends this to the others for every enemy it spawns.
	 */
	[PunRPC]
	public void RPCNetworkSpawnEnemy(int inEnemyEnum, int inId, float inHeight, float inAngle, int inDirection, int inColor, float inLifespan, int inNumLives, int inHealth, float inHSpeed, float inVSpeed) {
		_Enemy enemy = EnemyFactory.instance.SpawnEnemy((EnemyID)inEnemyEnum, inId);
		enemy.Activate(inHeight, inAngle, (Direction)inDirection, (ColorID)inColor, inLifespan, inNumLives, inHealth, inHSpeed, inVSpeed);
	}

	[PunRPC]
	public void NetworkHit(int inId, int inDamage) {
		m_enemies[inId].Hit(inDamage);
	}

	[PunRPC]
	public void Poison(int inId) {
		m_enemies[inId].isPoisoned(true);
	}

	[PunRPC]
	public void PoisonReset(int inId) {
		m_enemies[inId].poisonReset();
	}

	[PunRPC]
	public void KsethBurstHit(int inId) {
		m_enemies[inId].RPC_KsethBurstEffect();
	}

	[PunRPC]
	public void NdoulBurstHit(int inId) {
		m_enemies[inId].RPC_NDoulBurstEffect();
	}

	[PunRPC]
	public void UnchainedBurstHit(int inId) {
		m_enemies[inId].RPC_UnchainedBurstEffect();
	}

	[PunRPC]
	public void NetworkSetPosition(int inId, float inAngle, float inHeight) {
		m_enemies[inId].SetPosition(inAngle, inHeight);
	}

	[PunRPC]
	public void GolerResumeMovement(int inId, float inAngle, float inHeight, int inDirection) {
		goler enemy = (goler)m_enemies[inId];
		enemy.SetPosition(inAngle, inHeight);
		enemy.SetDirection((Direction)inDirection);
		enemy.NetResumeMovement();
	}

	[PunRPC]
	public void CGolerResumeMovement(int inId, float inAngle, float inHeight, int inDirection) {
		cloudGoler enemy = (cloudGoler)m_enemies[inId];
		enemy.SetPosition(inAngle, inHeight);
		enemy.SetDirection((Direction)inDirection);
		enemy.NetResumeMovement();
	}

	[PunRPC]
	public void GolerBounce(int inId, float inOtherAngle) {
		((goler)m_enemies[inId]).GolerFlipCheck(inOtherAngle);
	}

	[PunRPC]
	public void CloudGolerBounce(int inId, float inOtherAngle) {
		((cloudGoler)m_enemies[inId]).CloudGolerFlipCheck(inOtherAngle);
	}

	[PunRPC]
	public void GobblerSpitFire(int inId) {
		((gobbler)m_enemies[inId]).SpitFire();
	}

	/**
	 * Sent to All by the owner, which has already started the attack itself.
	 */
	[PunRPC]
	public void NetSwordStartAtk(int inId, float inHSpeed, float inVSpeed) {
		if(!m_enemies[inId].isMine()) {
			((swordDjinn)m_enemies[inId]).StartAtk(inHSpeed, inVSpeed);
		}
	}

	[PunRPC]
	public void RPCVaseSetPattern(int inId, int inPattern) {
		((vase)m_enemies[inId]).OnlineSetPattern((VasePatterns)inPattern);
	}

	/**
	 * Sent to Others by head.SetPattern; OnlineSetPattern applies it without sending it back.
	 */
	[PunRPC]
	public void SyncHeadPattern(int inId, int inPattern) {
		((head)m_enemies[inId]).OnlineSetPattern((HeadShotPatterns)inPattern);
	}

	#endregion

}
