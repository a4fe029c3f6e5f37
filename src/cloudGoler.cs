/*
 * Drives an enemy that circles at a fixed height of 9.5 by angle, turns toward the first player,
 * and punches when that player is in range. Its behaviour is whichever method myUpdate holds.
 * Activate installs the move update, SpawnFist swaps in the attack update, and NetResumeMovement
 * restores movement. Only the owning copy (isMine) syncs position, spawns projectiles and
 * schedules the resume, while every copy animates and plays sound. Touching another enemy
 * broadcasts a bounce, and CloudGolerFlipCheck then turns it away for a second at reduced speed.
 */
using UnityEngine;
using System.Collections;

public class cloudGoler : _Enemy
{
	//Use for initialization
	override protected void Awake()
	{
		// Stays idle until Activate installs the move update. Focus is fixed here on the first
		// player, and every later angle comparison uses it.
		myUpdate = Null;
		hitStunColor = HitStunColorCloudGoler;
		switchPlanes = CloudGolerSwitchPlanes;
		rotUpdate = normalRotation;
		dir = Direction.LEFT;
		expValue = 5;
		m_weight = 6;
        focus = GameplayController.instance.GetP1();
	}
	
	void Null()
	{
		
	}
	
	void CloudGolerMoveUpdate()
	{
		//Attack nearby player every once in a while.
		CloudGolerAtk();
		
		//If nothing nearby, keep moving and bobbing.
		angle += ((int)dir * hSpeed * Time.deltaTime);
		angle = Math.clampAngle(angle);
		
		// Re-seeks only once the goler is more than 10 away from the player's angle, so it does
		// not keep flipping while close to them.
		if(Mathf.Abs(angle - focus.angle) > 10)
		{
			SeekDirection();
		}
		
		// Height stays at 9.5, the same height Activate passes to the base.
		transform.position = Math.anglePosition(angle, 9.5f);
		rotUpdate();
		fadeProtocol();
	}

    /// <summary>
    /// Runs after a bounce at three quarters speed, with no attack or seeking, so the direction
    /// chosen in CloudGolerFlipCheck holds until the resume call.
    /// </summary>
    void SimpleMoveUpdate()
    {
        //If nothing nearby, keep moving and bobbing.
        angle += ((int)dir * (hSpeed * 0.75f) * Time.deltaTime);
        angle = Math.clampAngle(angle);

        transform.position = Math.anglePosition(angle, 9.5f);
        rotUpdate();
        fadeProtocol();
    }

    void CloudGolerDirectionUpdate()
	{
		CloudGolerAtk();
		
		//If nothing nearby, keep moving and bobbing.
		angle += ((int)dir * hSpeed * Time.deltaTime);
		
		transform.position = Math.anglePosition(angle, transform.position.y);
		rotUpdate();
		fadeProtocol();
	}
	
	/// <summary>
	/// While attacking, the goler holds its position and only rotation and fading continue.
	/// </summary>
	void CloudGolerAtkUpdate()
	{
		rotUpdate();
		fadeProtocol();
	}
	
	void CloudGolerAtk()
	{
		// Attacks only when the distance measure is between 20 and 80, so a player that is too
		// close or too far is ignored.
		if(Math.isBetween(Math.nonSqrtMag(transform.position, focus.transform.position), 20, 80))
		{
			//Aims towards player.
			SpawnFist();
		}
	}
	
	public void SpawnFist()
	{
        // The integer overload of Random.Range excludes its upper bound, so the offset runs from 5
        // below to 4 above the player's angle.
        float fWiggle = focus.angle + Random.Range(-5, 5);
		
		//Make the goler face the correct direction.
		if(focus.angle < angle)
			SetDirection(Direction.LEFT);
		else 
			SetDirection(Direction.RIGHT);
		
		animate.Play("golerAtk");
		
		if (isMine())
		{
			eController_photonView.RPC("NetworkSetPosition", PhotonTargets.All, 
			                           GetObjectId(), angle, transform.position.y);
			// The fist spawns at the player's current height and the jittered angle. The particle
			// effect uses the same angle at height 10.5.
			GameObject fist = ProjectileFactory.instance.SpawnEnemyProjectile(myId, true, focus.transform.position.y, fWiggle, 0.0f, 1, type, false, true);
			ParticleFactory.instance.SpawnCloudGolerFistParticleEffect(true, 10.5f, fWiggle, type, 3, false, true);
			StartCoroutine(atkWait());
		}
        SoundManager.instance.PlayGolerAtk();
        SoundManager.instance.PlayPillarAtk();

        // Set on every copy, so non-owners also freeze until the resume call arrives.
        myUpdate = CloudGolerAtkUpdate;
	}
	
	IEnumerator atkWait()
	{
		// After 3.5 seconds the owner broadcasts its angle, height and direction, so all copies
		// resume from the same state.
		yield return new WaitForSeconds(3.5f);
		eController_photonView.RPC("CGolerResumeMovement", PhotonTargets.All, 
		                           GetObjectId(), angle, transform.position.y, ((int)dir));
	}
	
	public void ResumeMovement()
	{
		if (isMine())
		{
			eController_photonView.RPC("CGolerResumeMovement", PhotonTargets.All, 
			                           GetObjectId(), angle, transform.position.y, ((int)dir));
		}
	}
	
	public void NetResumeMovement()
	{
        animate.Play("golerMov");
		myUpdate = CloudGolerMoveUpdate;
	}
	
	//When activated by the EnemySpawner.
	public override void Activate(
		float inStartHeight,
		float inAng,
		Direction inDirection, 
		ColorID inColor,
		float inLifespan, 
		int inNumLives, 
		int inHealth,
		float inHSpeed, 
		float inVSpeed)
	{
		SetColor(inColor);
		myId = EnemyID.CLOUDGOLER;
		myUpdate = CloudGolerMoveUpdate;
		myMeshRender = transform.GetChild(0).GetChild(0).GetComponent<SkinnedMeshRenderer>();
		
		//Checks for proper defaulted values.
		if(inHealth == 0)
			inHealth = 10;
		// A zero value counts as unset and falls back to 10 health and 4 lives.
		if(inNumLives == 0)
			inNumLives = 4;
		
		//9.5f is the cloudgoler height.
		base.Activate(9.5f, inAng, inDirection, inColor, inLifespan, inNumLives, inHealth, inHSpeed * 15, 0.0f);

        SetGolerLayer();
	}
	
	protected override void updateForPing()
	{
		// Treats the ping in milliseconds as elapsed time. For example, a 100 ms ping at hSpeed 15
		// advances the angle by 1.5.
		angle += ((int)dir * hSpeed * PhotonNetwork.GetPing() * 0.001f);
		angle = Math.clampAngle(angle);
		
		if(Mathf.Abs(angle - focus.angle) > 10)
		{
			SeekDirection();
		}
		
		transform.position = Math.anglePosition(angle, 9.5f);
		rotUpdate();
	}
	
	protected override void SetMaterial(ColorID color)
	{
		// Colours other than blue and red leave the materials unchanged.
		if(color == ColorID.BLUE)
		{
			myMeshRender.materials = MaterialManager.instance.cloud_b;
		}
		else if(color == ColorID.RED)
		{
			myMeshRender.materials = MaterialManager.instance.cloud_r;
		}
	}
	
	protected override void SetFadeMaterial(ColorID color)
	{
		if(color == ColorID.BLUE)
		{	myMeshRender.materials = MaterialManager.instance.cloudFade_b;	}
		else if(color == ColorID.RED)
		{	myMeshRender.materials = MaterialManager.instance.cloudFade_r;	}
	}
	
	void HitStunColorCloudGoler()
	{
		if(type == ColorID.BLUE)
		{
			myMeshRender.material = MaterialManager.instance.GenericBlue_Glow;
		}
		else if(type == ColorID.RED)
		{
			myMeshRender.material = MaterialManager.instance.GenericRed_Glow;
		}
	}
	
	void CloudGolerSwitchPlanes(Node n, ColorID color)
	{
		SwitchPlanes();
	}

    public void SetGolerLayer()
    {
        if (type == ColorID.RED)
            gameObject.layer = 24;
        else if (type == ColorID.BLUE)
            gameObject.layer = 25;
    }
	
	void OnTriggerEnter(Collider other) 
	{
		if(other.tag == "Enemy")
		{
			// Reads the angle from the other object's cloudGoler component and broadcasts it, so
			// every copy runs the same bounce.
			float otherAngle = other.GetComponent<cloudGoler>().angle;
			eController_photonView.RPC("CloudGolerBounce", PhotonTargets.All, GetObjectId(), otherAngle);
		}
	}

    IEnumerator Bounce()
    {
        yield return new WaitForSeconds(1);
        eController_photonView.RPC("CGolerResumeMovement", PhotonTargets.All,
                                 GetObjectId(), angle, transform.position.y, ((int)dir));

    }

    public void CloudGolerFlipCheck(float otherAngle)
    {
        // Collisions during an attack are ignored. If the other goler's angle is larger, this one
        // heads left; if smaller, it heads right; if equal, it keeps its direction. Adding 360 to
        // both sides does not change the outcome.
        if (myUpdate != CloudGolerAtkUpdate)
        {
            if (otherAngle + 360 > angle + 360)
                SetDirection(Direction.LEFT);
            else if (otherAngle + 360 < angle + 360)
                SetDirection(Direction.RIGHT);

            myUpdate = SimpleMoveUpdate;

            // Only the owner schedules the resume broadcast one second later.
            if (isMine())
                StartCoroutine(Bounce());
        }
    }
}
