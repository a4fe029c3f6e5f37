using UnityEngine;

/// <summary>
/// Fist that rises from below the arena, turns at the top, falls and returns to the pool. The goler
/// that threw it is told to resume when it goes.
/// </summary>
public class golerFist : Enemy_Projectile
{

	private goler owner;
	private int health;
	
	void Awake()
	{

	}

	//------------------------------------OVERRIDES--------------------------------------------//

	//Update functions
	void GolerFistAccend(float inTime = -1.0f)
	{
		// A negative time means no time was passed, so this frame's delta time is used.
		if (inTime < 0)
			inTime = Time.deltaTime;
		transform.position = new Vector3(transform.position.x, transform.position.y + vSpeed * inTime, transform.position.z);

		
		// At height 4 the fist switches to descending. Descending carries it back down on the same
		// column.
		if (transform.position.y >= 4.0f)
		{
			
			projUpdate = GolerFistDescend;
		}
	}
	void GolerFistDescend(float inTime = -1.0f)
	{
		if (inTime < 0)
			inTime = Time.deltaTime;
		transform.position = new Vector3(transform.position.x, transform.position.y - vSpeed * inTime, transform.position.z);

		// Falling past -4 is the normal end. It recycles the fist and frees the goler.
		if (transform.position.y <= -4.0f)
		{
			Destroy();
		}

	}
	
	private void Destroy()
	{
		RecycleSelf();
	}
	
	//override the _Enemy.RecycleSelf
	protected override void RecycleSelf()
	{
		
		StopAllCoroutines();
		
		//Triggers the enemy to take another action
		if (owner != null)
			owner.ResumeMovement();
		
		ProjectileFactory.instance.RecycleEnemyProjectile(m_ID,myNode,type);
		
		// Cleared after ResumeMovement so a pooled fist never calls back into a goler it no longer
		// belongs to.
		owner = null;
		gameObject.SetActive(false);
	}
	
	//override the nullification when a bomb goes off
	public override void BurstDestroy()
	{
		// A burst can reach a fist that is already pooled. This guard keeps it from being recycled
		// twice.
		if (gameObject.GetActive() == true)
		{
			RecycleSelf();
		}
	}
	
	public override void Activate(float inHeight, float inAngle, float inHSpeed, float inVSpeed, ColorID inColor)
	{
		
		//set custom enemy id
		m_ID = EnemyID.SANDGOLER;
	
		//set fist health
		health = 10;
		
		//fist lasts for 5 seconds
		lifespan = 5.0f;
		
		//set vectical rotation for fist
		transform.rotation = Quaternion.AngleAxis(-inAngle, Vector3.up);
		
		//activate the update for fist
		projUpdate = GolerFistAccend;
		
		// Always starts at height -4 whatever inHeight is, with no horizontal speed and six times
		// the vertical speed.
		base.Activate(-4.0f, inAngle, 0.0f, inVSpeed * 6.0f, inColor);
		

		
	}
	
	//goler class calls this function to set owner
	public void SetOwner(goler g)
	{
		owner = g;
	}
	//override function to set material
	protected override void SetMaterial(ColorID color)
	{
		m_MeshRenderer = transform.GetChild(0).GetComponent<MeshRenderer>();

		if (color == ColorID.RED)
		{
			m_MeshRenderer.materials =  MaterialManager.instance.fist_r;
		}
		else if (color == ColorID.BLUE)
		{
			m_MeshRenderer.materials = MaterialManager.instance.fist_b;
		}
	}

	void OnTriggerEnter(Collider inOther)
	{
		// TheUnchained is only hit while the fist is not frozen. Any other player is hit
		// regardless.
		if (inOther.tag == "Player")
		{
			//if player is not unchained
			if (!inOther.GetComponent<TheUnchained>())
			{
				inOther.GetComponent<_Player>().RPCPlayerHit();
			}
			//if player is unchained and the fist is active
			else if (!frozen)
			{
				inOther.GetComponent<_Player>().RPCPlayerHit();
			}
		}
	}

	//function called when golerFist takes damage
	public override void TakeDamage(int damage)
	{
		health -= damage;

		// Running out of health does not recycle the fist at once. It falls and is recycled below
		// -4. Further hits only set descent again.
		if(health <=0)
		{
			//make the golerFist descend
			projUpdate = GolerFistDescend;
		}
	}

	public override void CollideWithOther()
	{
		RecycleSelf();
	}
}
