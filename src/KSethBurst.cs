/*
 * KSeth's burst attack, which circles the axis at its spawn height and passes every enemy, enemy
 * projectile or fist it touches to that object's KSeth-specific hit handler. It does not return to
 * a pool when recycled. Instead it stops its coroutines, tells the owning player the burst has
 * finished and destroys its GameObject.
 */
using UnityEngine;

public class KSethBurst : Player_Projectile
{
	private _Player owner;

	void Awake()
	{
		m_ID = PlayerID.KSETH;
		lifespan = 2.0f;
	}

	void Update()
	{
		// Angle moves by hSpeed degrees-per-second scaled by frame time, so the burst keeps
		// circling at a constant rate for its whole lifespan.
		angle = angle + hSpeed * Time.deltaTime;
		transform.position = Math.anglePosition(angle, transform.position.y); //angle position updates y as well
		transform.rotation = Quaternion.AngleAxis(-angle,Vector3.up);
	}

	public override void Activate(float inHeight, float inAngle, float inHSpeed, float inVSpeed, ColorID inColor)
	{
		// Vertical speed is forced to zero, so the burst never leaves the height it was activated
		// at.
		base.Activate(inHeight, inAngle, inHSpeed, 0.0f, inColor);
	}

	protected override void SetMaterial(ColorID color)
	{
		switch(color)
		{
			case ColorID.RED:
				m_MeshRenderer.material = MaterialManager.instance.KsethBurst_r;
				break;
			case ColorID.BLUE:
				m_MeshRenderer.material = MaterialManager.instance.KsethBurst_b;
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
			other.GetComponent<_Enemy>().HitKSethBurst();
		}
		else if (other.tag == "eProj")
		{
			other.GetComponent<Enemy_Projectile>().HitKsethBurst();
		}
		else if(other.tag == "Fist")
		{
			other.GetComponent<Enemy_Projectile>().HitKsethBurst();
		}

	}

	public void SetOwner(_Player _owner)
	{
		owner = _owner;
	}

	protected override void RecycleSelf()
	{
		StopAllCoroutines();
		// The owner is only notified if SetOwner was called first. A burst without an owner is
		// destroyed silently.
		if (owner != null)
			owner.BurstComplete();
		Object.Destroy(gameObject);
	}
}
