/*
 * NDoul's burst, which lives for 0.3 seconds at the point where it was spawned and spins slowly.
 * It passes each enemy, enemy projectile or fist it touches to that object's NDoul-specific hit
 * handler. On recycle it tells its owner the burst is done and destroys itself.
 */
using UnityEngine;

public class NDoulBurst : Player_Projectile
{
	private _Player owner;
	
	void Awake()
	{
		m_ID = PlayerID.NDOUL;
		lifespan = 0.3f;
	}

	void Update()
	{
		// Rotate takes degrees, so this spins the burst one degree per second.
		transform.Rotate(Vector3.up, Time.deltaTime);
	}
	
	public override void Activate(float inHeight, float inAngle, float inHSpeed, float inVSpeed, ColorID inColor)
	{
        // Both speeds are ignored and set to zero, so the burst stays where it appeared.
        base.Activate(inHeight, inAngle, 0, 0, inColor);
		// The SetColor override below does not call SetMaterial, so the material is applied here
		// explicitly.
		SetMaterial(inColor);
	}

    public override void SetColor(ColorID color)
    {
        // Both colors share layer 17, and type is not updated, unlike the shot version of
        // SetColor.
        gameObject.layer = 17;
    }

	protected override void SetMaterial(ColorID color)
	{
		switch(color)
		{
			case ColorID.RED:
				m_MeshRenderer.material = MaterialManager.instance.NdoulBurst_r;
				break;
			case ColorID.BLUE:
				m_MeshRenderer.material = MaterialManager.instance.NdouBurst_b;
				break;
			default:
				Debug.Log("Invalid color passed to NDoulburst.SetMaterial: " + (int)color);
				break;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Enemy")
		{
			other.GetComponent<_Enemy>().HitNDoulBurst();
		}
		else if (other.tag == "eProj")
		{
			other.GetComponent<Enemy_Projectile>().HitNdoulBurst();
		}
		else if(other.tag == "Fist")
		{
			other.GetComponent<Enemy_Projectile>().HitNdoulBurst();
		}
	}
	
	public void SetOwner(_Player _owner)
	{
		owner = _owner;
	}
	
	protected override void RecycleSelf()
	{
		StopAllCoroutines();
		if (owner != null)
			owner.BurstComplete();
		Object.Destroy(gameObject);
	}
	
}
