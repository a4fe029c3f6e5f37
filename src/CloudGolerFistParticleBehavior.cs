/*
 * Hands this effect's node back to the factory pool, then runs base recycling.
 */
using UnityEngine;

public class CloudGolerFistParticleBehavior : ParticleBehavior {

	public override void RecycleEffect()
	{
		ParticleFactory.instance.RecycleCloudGolerFistEffect(m_node);
		base.RecycleEffect();
	}
}
