/*
 * Hands this effect's node back to the factory pool, then runs base recycling.
 */
using UnityEngine;

public class GolerFistParticleBehavior : ParticleBehavior {
	
	public override void RecycleEffect()
	{
		ParticleFactory.instance.RecycleGolerFistEffect(m_node);
		base.RecycleEffect();
	}
}
