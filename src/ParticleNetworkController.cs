using UnityEngine;
using System.Collections.Generic;

/**
 * This class is responsible for controlling the behavior of the particle system across the network.
 */
public class ParticleNetworkController : MonoBehaviour {

	private int m_nextParticleID;
	private List<ParticleBehavior> m_particles;

	private PhotonView m_photonView;

	private bool m_isInitialized;

	private static ParticleNetworkController m_instance;
	public static ParticleNetworkController instance {
		get {
			if (m_instance == null) {
                m_instance = GameObject.FindObjectOfType<ParticleNetworkController>();
				// Assumes a ParticleNetworkController exists in the scene, because the result is
				// dereferenced without a check. The getter can run before this object's Awake, so
				// it initializes here, and m_isInitialized stops Awake from clearing the list and
				// counter afterwards.
				if(m_instance.m_isInitialized == false) {
					m_instance.Initialize();
				}
			}
			
			return m_instance;
		}
	}

	private void Initialize() {
		m_nextParticleID = 0;
		m_particles = new List<ParticleBehavior>();
		m_photonView = gameObject.GetComponent<PhotonView>();

		m_isInitialized = true;
    }

    void Awake() {
		if(m_isInitialized == false) {
			Initialize();
		}
    }//End of Awake()

    public void CleanUp() {
		if(m_photonView.isMine) {
			// Removes the RPCs buffered for this view. Only the client that owns the view does
			// this.
			PhotonNetwork.RemoveRPCs(m_photonView);
		}
	}

	/**
     * This is to be called when the ParticleBehavior script does
     * its own awake instance. It is added into the master list of
     * particle effects. If we don't do this the RPC calls would fail
     * since the lists would be different on each client.
     */
	public void AddParticleEffect(ParticleBehavior inParticles) {
        // The position in this list is the ID that the activation RPCs index by, so effects must
        // be added in the same order on every client.
        m_particles.Add(inParticles);	
	}//End of AddParticleEffect()

	/**
     * Incremental counter to make sure we have a unique ID for each of the particle effects in the scene.
     */
	public int GetNextIdForAssignment() {
        // IDs start at 0 and rise by one per call, matching list indexes only if every ID handed
        // out is followed by exactly one AddParticleEffect in the same order.
        return m_nextParticleID++;
    }//End of GetNextIdForAssignment()


	public PhotonView GetPhotonView() {
		// Re-fetched in case this is called before Initialize has cached the view.
		if(m_photonView == null) {
			m_photonView = gameObject.GetComponent<PhotonView>();
        }
		return m_photonView;
	}

	#region RPCs

	[PunRPC]
	public void RPCNetworkActivate(int inParticleID, float inHeight, float inAngle, int inColor, float inLifetime) {
		// ColorID travels over the network as an int and is cast back here.
		NetworkActivate(inParticleID, inHeight, inAngle, (ColorID)inColor, inLifetime);
	}

	[PunRPC]
	public void RPCNetworkActivateXYZ(int inParticleID, float inX, float inY, float inZ, int inColor, float inLifetime) {
		// The effect is switched on before it is activated. An ID with no registered effect throws
		// ArgumentOutOfRangeException.
		m_particles[inParticleID].gameObject.SetActive(true);
		m_particles[inParticleID].ActivateXYZ(inX, inY, inZ, (ColorID)inColor, inLifetime);
	}

	public void NetworkActivate(int inParticleID, float inHeight, float inAngle, ColorID inColor, float inLifetime) {
        m_particles[inParticleID].gameObject.SetActive(true);
        m_particles[inParticleID].Activate (inHeight, inAngle, inColor, inLifetime);
    }



	[PunRPC]
	public void RPCNetworkInstantiatePortalParticle(bool inActive, float inHeight, float inAngle, int inColor, float inLifetime) {
		ParticleFactory.instance.SpawnPortalParticleEffect(inActive, inHeight, inAngle, (ColorID)inColor, inLifetime, true, false);
	}

	[PunRPC]
	public void RPCNetworkInstantiateBurstParticleEffect(int inPlayerEnum, bool inActive, float inHeight, float inAngle, int inColor, float inLifetime) {
		ParticleFactory.instance.SpawnBurstParticleEffect((PlayerID)inPlayerEnum, inActive, inHeight, inAngle, (ColorID)inColor, inLifetime, true, false);
	}

	[PunRPC]
	public void RPCNetworkInstantiateEnemyDeathParticle(bool inActive, float inHeight, float inAngle, int inColor, float inLifetime) {
		ParticleFactory.instance.SpawnEnemyDeathParticleEffect(inActive, inHeight, inAngle, (ColorID)inColor, inLifetime, true, false);
	}

	[PunRPC]
	public void RPCNetworkInstantiateEnemyDeathParticleXYZ(bool inActive, float inX, float inY, float inZ, int inColor, float inLifetime) {
		ParticleFactory.instance.SpawnEnemyDeathParticleEffect(inActive, inX, inY, inZ, (ColorID)inColor, inLifetime, true, false);
	}

	[PunRPC]
	public void RPCNetworkInstantiateZolwaniDebrisParticle(bool inActive, float inHeight, float inAngle, int inColor, float inLifetime) {
		ParticleFactory.instance.SpawnZolwaniDebrisParticleEffect(inActive, inHeight, inAngle, (ColorID)inColor, inLifetime, true, false);
	}

	[PunRPC]
	public void RPCNetworkInstantiateGolerFistParticle(bool inActive, float inHeight, float inAngle, int inColor, float inLifetime) {
		ParticleFactory.instance.SpawnGolerFistParticleEffect(inActive, inHeight, inAngle, (ColorID)inColor, inLifetime, true, false);
	}

	[PunRPC]
	public void RPCNetworkInstantiateCloudGolerFistParticle(bool inActive, float inHeight, float inAngle, int inColor, float inLifetime) {
		ParticleFactory.instance.SpawnCloudGolerFistParticleEffect(inActive, inHeight, inAngle, (ColorID)inColor, inLifetime, true, false);
	}

    #endregion

}
