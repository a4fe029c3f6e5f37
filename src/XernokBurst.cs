/*
 * Xernok's burst, which sits at its spawn point for its lifespan and then fires nine player
 * projectiles in a fan from its current height and angle. The fan is fired only on the client that
 * owns the burst's color, or whenever the game is offline. Afterwards it plays the bomb sound and
 * destroys itself.
 */
using UnityEngine;
using System.Collections;

public class XernokBurst : Player_Projectile
{
	private _Player owner;
	private Vector2 tempProjection;
	void Awake()
	{
		m_ID = PlayerID.NDOUL;
		lifespan = 0.75f;
	}
	
	public override void Activate(float inHeight, float inAngle, float inHSpeed, float inVSpeed, ColorID inColor)
	{
		base.Activate(inHeight, inAngle, 0, 0, inColor);
        // SetColor here only stores the type and layer, so the material is applied separately.
        SetColor(inColor);
		SetMaterial(inColor);
	}

    public override void SetColor(ColorID color)
    {
		type = color;

		if (type == ColorID.RED)
		{
			gameObject.layer = 10;
		}
		else if (type == ColorID.BLUE)
		{
			gameObject.layer = 11;
		}
    }
	
	public void SetOwner(_Player _owner)
	{
		owner = _owner;
	}

	IEnumerator destroy()
	{
		float projAngle = 5.0f;
		yield return new WaitForSeconds(lifespan);
		// Red bursts are fired by player 1 and blue by player 2, so online only one client spawns
		// the fan.
		if ((type == ColorID.RED && GameplayController.instance.IsPlayer1()) ||
			(type == ColorID.BLUE && GameplayController.instance.IsPlayer2()) || 
			GameplayController.instance.GetNetworkMode() == Network.Offline) 
		{
			// The angles run from 5 upward in steps of 21.25: 5, 26.25, 47.5 and so on up to 175.
			for (int i = 0; i < 9; projAngle+=21.25f, ++i)
			{
				// The direction is normalized, so each spawned shot gets unit-length horizontal
				// and vertical components.
				tempProjection = Math.projAtAngle(projAngle).normalized;
				ProjectileFactory.instance.SpawnPlayerProjectile(true, 8.0f, 5.0f, true,
				        transform.position.y,
				        angle, 
				        0.0f,
				        tempProjection.x,
				        tempProjection.y,
				        type,
				        false,
						true);
			}
		}
		SoundManager.instance.PlayXernokBomb();
		// RecycleSelf stops all coroutines, including this one, before destroying the object.
		RecycleSelf();
	}

	protected override void RecycleSelf()
	{
		StopAllCoroutines();
		Object.Destroy(gameObject);
	}

	void OnTriggerEnter(Collider other)
	{
	}
	
}
