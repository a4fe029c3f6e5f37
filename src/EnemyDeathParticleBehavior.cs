/*
 * Hands this effect's node back to the factory pool, then runs base recycling.
 */
using UnityEngine;

public class EnemyDeathParticleBehavior : ParticleBehavior {
	
    public override void RecycleEffect()
	{
		ParticleFactory.instance.RecycleEnemyDeathEffect(m_node);
		base.RecycleEffect();
	}
}
