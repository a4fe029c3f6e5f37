/*
 * Unchained's burst, which stays at its spawn point for three seconds. Its two particle systems
 * are tinted red or blue. It passes each enemy, enemy projectile or fist it touches to that
 * object's Unchained-specific hit handler. On recycle it notifies its owner and destroys itself.
 */
using UnityEngine;

public class UnchainedBurst : Player_Projectile
{
	public ParticleSystem a;
	public ParticleSystem b;
	private _Player owner;
	
	/// <summary>
	/// Start colors for the particle systems, chosen by the burst's color in Activate.
	/// </summary>
	Color red = new Color(0.7f, 0.1f, 0.1f);
	Color blue = new Color(0.0f, 0.2f, 0.7f);
	float shrinkRate = 4.286f;

	void Awake()
	{
		m_ID = PlayerID.UNCHAINED;
		lifespan = 3.0f;
	}
	
	void Update()
	{
	}

	public override void Activate(float inHeight, float inAngle, float inHSpeed, float inVSpeed, ColorID inColor)
	{
		// Any other color leaves both systems with their previous start color.
		if (inColor == ColorID.RED)
		{
			a.startColor = red;
			b.startColor = red;
		}
		else if (inColor == ColorID.BLUE)
		{
			a.startColor = blue;
			b.startColor = blue;
		}
		// Speeds are forced to zero, and the particles start only after base activation has placed
		// the burst.
		base.Activate(inHeight, inAngle, 0, 0, inColor);
		a.Play();
		b.Play();
	}


	public void SetOwner( _Player _owner)
	{
		owner = _owner;
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Enemy")
		{
			other.GetComponent<_Enemy>().HitUnchainedBurst();
		}
		else if (other.tag == "eProj")
		{
			other.GetComponent<Enemy_Projectile>().HitUnchainedBurst();
		}
		else if(other.tag == "Fist")
		{
			other.GetComponent<Enemy_Projectile>().HitUnchainedBurst();
		}
	}

    public override void SetColor(ColorID color)
    {
        // Both colors use the shared layer 17, and the color type is not stored.
        gameObject.layer = 17;
    }

	protected override void RecycleSelf()
	{
		StopAllCoroutines();
		if (owner != null)
			owner.BurstComplete();
		Object.Destroy(gameObject);
	}
}
