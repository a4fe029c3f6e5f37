/*
 * Returns its node to ParticleFactory before the base class deactivates the GameObject.
 */
using UnityEngine;

public class SpawnParticleBehavior : ParticleBehavior 
{
	public override void RecycleEffect()
	{
		ParticleFactory.instance.RecyclePortalEffect( m_node );
		base.RecycleEffect();
	}
}
