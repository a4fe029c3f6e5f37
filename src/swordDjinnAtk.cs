/*
 * The sword Djinn's stationary attack. Activate disables the collider and starts a one-second
 * delay instead of the usual countdown. When the delay ends, the named "destroy" coroutine starts,
 * the collider comes back and the color's particle object appears. The attack therefore can't hit
 * during its wind-up, and its 0.75-second lifespan counts from the end of the delay.
 */
using UnityEngine;
using System.Collections;

public class swordDjinnAtk : Enemy_Projectile
{
	private GameObject particleGameObject;

	private GameObject m_redParticle;
	private GameObject m_blueParticle;

	void Awake()
	{
		// Child 0 is taken as the red particle object and child 1 as the blue one.
		m_redParticle = transform.GetChild(0).gameObject;
		m_blueParticle = transform.GetChild(1).gameObject;
	}

	//---------------------------------OVERRIDES------------------------------//

	//Update functions
	void SwordDjinnAtkUpdate(float inTime = -1.0f)
	{
		
	}
	
	public override void Activate(float inHeight, float inAngle, float inHSpeed, float inVSpeed, ColorID inColor)
	{
		//set custom enemy id
		m_ID = EnemyID.SWORDDJINN;
		
		//choose update function
		projUpdate = SwordDjinnAtkUpdate;
		
		//lifespan of the sword attack
		lifespan = 0.75f;

		// The collider stays off during the wind-up, so nothing can touch the attack before it
		// appears.
		GetComponent<SphereCollider>().GetComponent<Collider>().enabled = false;

		base.Activate(inHeight, inAngle, 0.0f, 0.0f, inColor);

		// Stopping by name only cancels a "destroy" coroutine that was started by name. The
		// countdown is restarted after the delay, making about 1.75 seconds in all.
		StopCoroutine("destroy");
		StartCoroutine("ActivationDelay");
	}

	IEnumerator ActivationDelay()
	{
		yield return new WaitForSeconds(1.0f);
		StartCoroutine("destroy");
		GetComponent<SphereCollider>().GetComponent<Collider>().enabled = true;
		// particleGameObject is assigned in SetMaterial, so this relies on a red or blue color
		// having been set.
		particleGameObject.SetActive(true);
	}
	
	//override function to set material
	protected override void SetMaterial(ColorID color)
	{
		if (color == ColorID.RED)
		{
			gameObject.layer = 14;
			m_MeshRenderer.material = MaterialManager.instance.GenericRed_Trans;
			particleGameObject = m_redParticle;
			m_blueParticle.SetActive(false);
			// The chosen particle object stays hidden until ActivationDelay turns it on.
			particleGameObject.SetActive(false);
		}
		else if (color == ColorID.BLUE)
		{
			gameObject.layer = 15;
			m_MeshRenderer.material = MaterialManager.instance.GenericBlue_Trans;
			particleGameObject = m_blueParticle;
			m_redParticle.SetActive(false);
			particleGameObject.SetActive(false);
		}
	}
	
	//override the _Enemy.RecycleSelf
	protected override void RecycleSelf()
	{
		
		// Stopping all coroutines also cancels a pending ActivationDelay, so a recycled attack
		// never turns its collider back on.
		StopAllCoroutines();
		ProjectileFactory.instance.RecycleEnemyProjectile(m_ID,myNode,type);
		DeactivateParticles();
		gameObject.SetActive(false);
	}
	private void DeactivateParticles()
	{
		m_blueParticle.SetActive(false);
		m_redParticle.SetActive(false);
	}
}
