/*
 * The head enemy's fireball. Activate sets a one-second lifespan and a custom update that moves
 * the fireball around the axis and vertically. Speeds are multiplied by 10 before reaching the
 * base. The material override chooses the layer, the translucent material and which of the two
 * particle objects is shown. Recycling hides both particle objects before the fireball is disabled
 * and pooled.
 */
using UnityEngine;

public class headFireBall : Enemy_Projectile
{
	public GameObject m_redParticle;
	public GameObject m_blueParticle;

	void Awake()
	{

	}
	
	//------------------------------------OVERRIDES--------------------------------------------//
	

	
	//Update functions
	void headFireBallUpdate(float inTime = -1.0f)
	{
		// A negative inTime, which is the default, means the frame's own delta time is used.
		if (inTime < 0)
			inTime = Time.deltaTime;
		// The angular step multiplies hSpeed by an extra fixed factor on top of the tenfold
		// scaling applied in Activate.
		angle = angle + hSpeed * inTime * 2.864789f;
		transform.position = Math.anglePosition(angle, transform.position.y + vSpeed * inTime);
			
	}
	
	//override the _Enemy.RecycleSelf
	protected override void RecycleSelf()
	{
		
		StopAllCoroutines();
		ProjectileFactory.instance.RecycleEnemyProjectile(m_ID,myNode,type);
		DeactivateParticles();
		gameObject.SetActive(false);
	}
	
	public override void Activate(float inHeight, float inAngle, float inHSpeed, float inVSpeed, ColorID inColor)
	{
		
		//set custom enemy id
		m_ID = EnemyID.HEAD; 
		
		//choose update function
		projUpdate = headFireBallUpdate;
		
		//lifespan of the head fire ball
		lifespan = 1.0f;
		

		
		// Example: inHSpeed 1 and inVSpeed -0.5 reach the base as 10 and -5.
		base.Activate(inHeight, inAngle, inHSpeed*10, inVSpeed*10, inColor);
		
	}
	
	//override function to set material
	protected override void SetMaterial(ColorID color)
	{
		// The mesh renderer is read from the first child on every call.
		m_MeshRenderer = gameObject.transform.GetChild(0).GetComponent<MeshRenderer>();

		if (color == ColorID.RED)
		{
			// Red uses layer 14 and blue uses 15. Any other color changes nothing, not even the
			// particles.
			gameObject.layer = 14;
			m_MeshRenderer.material = MaterialManager.instance.GenericRed_Trans;
			// Only the particle object matching the color is left active.
			m_redParticle.SetActive(true);
			m_blueParticle.SetActive(false);
		}
		else if (color == ColorID.BLUE)
		{
			gameObject.layer = 15;
			m_MeshRenderer.material = MaterialManager.instance.GenericBlue_Trans;
			m_blueParticle.SetActive(true);
			m_redParticle.SetActive(false);
		}
	}
	private void DeactivateParticles()
	{
		m_blueParticle.SetActive(false);
		m_redParticle.SetActive(false);
	}
}
