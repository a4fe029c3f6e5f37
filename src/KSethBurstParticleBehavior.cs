/*
 * A pooled particle effect for the KSeth burst. Activate, which can also be reached over the
 * network through the RPC wrappers, places it by angle and height and plays every child particle
 * system. Update then counts the lifetime down each frame, and once it drops below zero the
 * systems are cleared and stopped and the node is handed back to ParticleFactory.
 */
using UnityEngine;

public class KSethBurstParticleBehavior : ParticleBehavior 
{
	//array of particle systems located on each of the children
	public ParticleSystem[] m_particleSystems;

	private float m_lifeTime;
	private ColorID m_color;
	private PlayerID m_playerId;


	void Start()
	{
	}

	[PunRPC]
	public void RPCSetActive(bool inActive)
	{
	    gameObject.SetActive(inActive);
	}
	
	[PunRPC]
	public void RPCActivate(float inHeight, float inAngle, int inColor, float inLifetime)
	{
		// Color travels over the network as an int and is cast back to ColorID here.
		Activate(inHeight, inAngle, (ColorID)inColor, inLifetime);
	}

	public override void Activate(float inHeight, float inAngle, ColorID inColor, float inLifetime)
	{
		for (int i = 0; i < m_particleSystems.Length; ++i)
		{
			m_particleSystems[i].Play();
		}

		transform.position = Math.anglePosition(inAngle, inHeight);
		m_color = inColor;
		m_lifeTime = inLifetime;
	}

	void Update()
	{
		m_lifeTime -= Time.deltaTime;

		// The strict comparison means a lifetime of 0 still recycles on the first Update, because
		// any positive frame time makes it negative.
		if (m_lifeTime < 0)
			RecycleEffect();
	}

	private void SetPlayerId(PlayerID inPlayerId)
	{
		m_playerId = inPlayerId;
	}

	public override void RecycleEffect()
	{
		base.RecycleEffect();

		for (int i = 0; i < m_particleSystems.Length; ++i)
		{
			// Clearing as well as stopping removes live particles, so a reused effect does not
			// show leftovers from its last run.
			m_particleSystems[i].Clear();
			m_particleSystems[i].Stop();
		}

		ParticleFactory.instance.RecyclePlayerBurstEffect(PlayerID.KSETH, m_node);
	}
}
