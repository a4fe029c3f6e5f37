/*
 * The shared base for player shots. It reports enemy and fist hits to every client through Photon
 * RPCs, which are keyed by object ids. It returns finished shots to ProjectileFactory's pool keyed
 * by color. SetColor maps a color to a layer and a material. Activate enables or disables the
 * collider depending on network mode and which player owns the shot's color.
 */
using UnityEngine;

public class Player_Projectile : Projectile
{
	protected PlayerID m_ID;
	
	void OnTriggerEnter(Collider inOther)
	{
		// isCollision stops a shot from reporting an enemy or fist hit more than once before the
		// recycle RPC arrives.
		if(!isCollision)
		{
			if (inOther.tag == "Enemy")
			{
				isCollision = true;
                // The collision goes to every client by this shot's object id and color, so each
                // client can remove its own copy.
                ProjectileNetworkController.m_instance.GetPhotonView().RPC("RPCNetworkCollideWithOther", PhotonTargets.All, m_objectId, (int)type);
			
				//tell the enemy it have been hit
				int id = inOther.GetComponent<_Enemy>().GetObjectId();
				// Damage is applied to the enemy through its network object id, not by touching
				// the local component directly.
				EnemyNetworkController.instance.GetPhotonView().RPC("NetworkHit", PhotonTargets.All, id, damage);

			}
			else if(inOther.tag =="Fist")
			{
				isCollision = true;
				//tell the fist it has been hit
				ProjectileNetworkController.m_instance.GetPhotonView().RPC("RPCNetworkCollideWithOther", PhotonTargets.All, m_objectId, (int)type);
				
				int id = inOther.GetComponent<Enemy_Projectile>().GetObjectId();
				int netSide = inOther.GetComponent<Enemy_Projectile>().GetNetSide();
				// A fist is identified by both its object id and its net side, and both are sent
				// with the damage.
				ProjectileNetworkController.m_instance.GetPhotonView().RPC("Enemy_RPCCollidWithFist", PhotonTargets.All, id, netSide, damage);
			}
		}
	
	}

	public override void CollideWithOther()
	{
		// Setting the flag here as well blocks any trigger that arrives before the shot is
		// disabled.
		isCollision = true;
		SoundManager.instance.PlayShotHit();
		RecycleSelf();
	}

    protected override void RecycleSelf()
    {
        StopAllCoroutines();

        // The z scale is forced positive because subclasses such as the Xernok missile can flip it
        // to a negative value while steering.
        transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, Mathf.Abs(transform.localScale.z));

        foreach (ParticleSystem ps in m_particleTrails)
        {
            ps.Stop();
            // Emission is turned off and the particles cleared, so a reused shot does not start
            // with an old trail.
            ps.enableEmission = false;
            ps.Clear();
        }

        // The position is reset before the shot goes back to the pool, keyed by its color type and
        // node.
        transform.position = Vector3.zero;
        ProjectileFactory.instance.RecyclePlayerProjectile(type, myNode);
        gameObject.SetActive(false);
    }

	public override void SetColor(ColorID color)
	{
		type = color;

		if (color == ColorID.RED)
		{
			// Red maps to layer 10 and blue to 11. Other colors keep their layer but still go
			// through SetMaterial.
			gameObject.layer = 10;
		}
		else if (color == ColorID.BLUE)
		{
			gameObject.layer = 11;
		}

		SetMaterial(color);
	}

    public override void Activate(float inHeight, float inAngle, float inHSpeed, float inVSpeed, ColorID inColor)
    {
        base.Activate(inHeight, inAngle, inHSpeed, inVSpeed, inColor);

        // Offline, the shot's collider is always enabled.
        if (GameplayController.instance.GetNetworkMode() == Network.Offline)
        {
            if (GetComponent<BoxCollider>())
                GetComponent<BoxCollider>().enabled = true;
            else if (GetComponent<SphereCollider>())
                GetComponent<SphereCollider>().enabled = true;
        }
        else
        {
            // Online, player 1 disables blue shots' colliders and player 2 disables red ones, so
            // each client runs trigger checks only for one color. The BoxCollider is checked
            // first, and a SphereCollider is toggled only when no box exists.
            if ((GameplayController.instance.IsPlayer1() && type == ColorID.BLUE) ||
       (GameplayController.instance.IsPlayer2() && type == ColorID.RED))
            {
                if (GetComponent<BoxCollider>())
                    GetComponent<BoxCollider>().enabled = false;
                else if (GetComponent<SphereCollider>())
                    GetComponent<SphereCollider>().enabled = false;
            }

            else
            {
                if (GetComponent<BoxCollider>())
                    GetComponent<BoxCollider>().enabled = true;
                else if (GetComponent<SphereCollider>())
                    GetComponent<SphereCollider>().enabled = true;
            }
        }
    }
}
