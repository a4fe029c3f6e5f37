/*
 * Plays a burst effect in a red or a blue variant by switching the matching child object on and
 * starting its particle systems. When it is recycled, it empties both variants and returns its
 * node to the factory's player burst pool under NDOUL.
 */
using UnityEngine;

public class NdoulBurstParticleBehavior : ParticleBehavior {
	
	private Vector3 sourceScatterMax;
	private Vector3 sourceScatterMin;
	
	public ParticleSystem[] m_particleSystemsRed;
	public ParticleSystem[] m_particleSystemsBlue;
	
	public GameObject m_particleObjectRed;
	public GameObject m_particleObjectBlue;
	
	/// <summary>
	/// Only RED and BLUE switch objects and start systems; any other color leaves both objects as
	/// they were and goes straight to base.Activate.
	/// </summary>
	public override void Activate(float inHeight, float inAngle, ColorID inColor, float inLifetime)
	{
		if (inColor == ColorID.RED)
		{
			m_particleObjectRed.SetActive(true);
			m_particleObjectBlue.SetActive(false);
			
			for (int i = 0; i < m_particleSystemsRed.Length; i++)
		    {
			   // Simulate advances each system by 0.1 seconds before Play, so the burst appears
			   // already under way rather than starting from nothing.
			   m_particleSystemsRed[i].Simulate(0.1f);
			   m_particleSystemsRed[i].Play();
		    }
		}
		else if (inColor == ColorID.BLUE)
		{
			m_particleObjectRed.SetActive(false);
			m_particleObjectBlue.SetActive(true);
			
			for (int i = 0; i < m_particleSystemsBlue.Length; i++)
		    {
			   m_particleSystemsBlue[i].Simulate(0.1f);
			   m_particleSystemsBlue[i].Play();
		    }
		}
		
		base.Activate(inHeight, inAngle, inColor, inLifetime);
	}
	
	public override void RecycleEffect()
	{
		// Both color sets are stopped and cleared whatever color was active, so a reused effect
		// starts with no leftover particles.
		for (int i = 0; i < m_particleSystemsRed.Length; i++)
		{
			m_particleSystemsRed[i].Stop();
			m_particleSystemsRed[i].Clear();
		}
		
		for (int i = 0; i < m_particleSystemsBlue.Length; i++)
		{
			m_particleSystemsBlue[i].Stop();
			m_particleSystemsBlue[i].Clear();
		}
		
		ParticleFactory.instance.RecyclePlayerBurstEffect(PlayerID.NDOUL,m_node);
		base.RecycleEffect();
	}
	
}
