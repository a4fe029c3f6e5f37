/*
 * Drives a ground enemy that circles at height 1.0 by angle and throws a fist at the player when
 * in range. GolerMoveUpdate calls GolerAtk, which swaps myUpdate to GolerAtkUpdate. The owner's
 * atkWait then broadcasts GolerResumeMovement, and NetResumeMovement restores the move update.
 * Touching another enemy broadcasts GolerBounce, and GolerFlipCheck turns the goler away at three
 * quarters speed for a second.
 */
using UnityEngine;
using System.Collections;

public class goler : _Enemy
{
    //Use for initialization
	override protected void Awake()
	{
		// Starts in the move update here rather than idle.
		myUpdate = GolerMoveUpdate;
		animate = transform.GetChild(0).GetComponent<Animation>();
		hitStunColor = HitStunColorGoler;
		switchPlanes = GolerSwitchPlanes;
		rotUpdate = normalRotation;
        dir = Direction.LEFT;
		expValue = 5;
		m_weight = 6;
	}
	
	void GolerMoveUpdate()
	{
		//Attack nearby player every once in a while.
		GolerAtk();
		
		//If nothing nearby, keep moving and bobbing.
		angle += ((int)dir * hSpeed * Time.deltaTime);
		angle = Math.clampAngle(angle);
		
		// Re-seeks only once the goler is more than 10 away from the player's angle.
		if(Mathf.Abs(angle - focus.angle) > 10)
		{
			SeekDirection();
		}
		
		// Height stays at 1.0, the same height Activate passes to the base.
		transform.position = Math.anglePosition(angle, 1.0f);
		rotUpdate();
		fadeProtocol();
	}

    /// <summary>
    /// Used after a bounce, with no attack or seeking, so the flipped direction holds until the
    /// resume call.
    /// </summary>
    void SimpleMoveUpdate()
    {
        //If nothing nearby, keep moving and bobbing.
        angle += ((int)dir * (hSpeed * 0.75f) * Time.deltaTime);
        angle = Math.clampAngle(angle);

        transform.position = Math.anglePosition(angle, 1.0f);
        rotUpdate();
        fadeProtocol();
    }

    void GolerDirectionUpdate()
	{
		GolerAtk();
		
		//If nothing nearby, keep moving and bobbing.
		angle += ((int)dir * hSpeed * Time.deltaTime);
		
		transform.position = Math.anglePosition(angle, transform.position.y);
		rotUpdate();
		fadeProtocol();
	}
	
	void GolerAtkUpdate()
	{
		rotUpdate();
		fadeProtocol();
	}
	
	void GolerAtk()
	{
		// Attacks only when the distance measure is between 20 and 80.
		if(Math.isBetween(Math.nonSqrtMag(transform.position, focus.transform.position), 20, 80))
		{
			//Aims towards player.
			float fWiggle = focus.angle + Random.Range(-5, 5);
			
			//Make the goler face the correct direction.
			if(focus.angle < angle)
				SetDirection(Direction.LEFT);
			else 
				SetDirection(Direction.RIGHT);
			
			animate.Play("golerAtk");
			
			// Only the owner syncs position, spawns the fist and particles, and schedules the
			// resume; other copies only animate and play sound.
			if (isMine())
			{
				eController_photonView.RPC("NetworkSetPosition", PhotonTargets.All, 
				                           GetObjectId(), angle, transform.position.y);
				// The fist spawns at the player's height and the jittered angle, and the particles
				// at height 0.
				GameObject fist = ProjectileFactory.instance.SpawnEnemyProjectile(myId, true, focus.transform.position.y, fWiggle, 0.0f, 1, type, false, true);
				ParticleFactory.instance.SpawnGolerFistParticleEffect(true, 0.0f, fWiggle, type, 2, false, true);
				StartCoroutine(atkWait());
			}
            SoundManager.instance.PlayGolerAtk();
            SoundManager.instance.PlayPillarAtk();

			// Every copy freezes until the resume call arrives.
			myUpdate = GolerAtkUpdate;
		}
	}
	
	IEnumerator atkWait()
	{
		// After 3.5 seconds the owner shares its angle, height and direction, so all copies resume
		// together.
		yield return new WaitForSeconds(3.5f);
		eController_photonView.RPC("GolerResumeMovement", PhotonTargets.All, 
		                           GetObjectId(), angle, transform.position.y, ((int)dir));
	}
	
	public void ResumeMovement()
	{
		if (isMine())
		{
			eController_photonView.RPC("GolerResumeMovement", PhotonTargets.All, 
			                           GetObjectId(), angle, transform.position.y, ((int)dir));
		}
	}
	
	public void NetResumeMovement()
	{
        animate.Play("golerMov");
		myUpdate = GolerMoveUpdate;
	}
	
	//When activated by the EnemySpawner.
	public override void Activate(float inStartHeight,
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
		myId = EnemyID.SANDGOLER;
		myUpdate = GolerMoveUpdate;
        // properUpdate is also kept as the move update.
        properUpdate = GolerMoveUpdate;
		myMeshRender = transform.GetChild(0).GetChild(0).GetComponent<SkinnedMeshRenderer>();
		
		//Checks for proper defaulted values.
		if(inHealth == 0)
			inHealth = 10;
		// A zero value counts as unset and falls back to 10 health and 4 lives.
		if(inNumLives == 0)
			inNumLives = 4;
		
		//Scaled for Sandgoler (1.0f)
		base.Activate(1.0f, inAng, inDirection, inColor, inLifespan, inNumLives, inHealth, inHSpeed * 15, 0.0f);

        SetGolerLayer();
	}
	
	protected override void updateForPing()
	{
		// Treats the ping in milliseconds as elapsed time. For example, 100 ms at hSpeed 15 moves
		// the angle by 1.5.
		angle += ((int)dir * hSpeed * PhotonNetwork.GetPing() * 0.001f);
		angle = Math.clampAngle(angle);
		
		if(Mathf.Abs(angle - focus.angle) > 10)
		{
			SeekDirection();
		}
		
		transform.position = Math.anglePosition(angle, 1.0f);
		rotUpdate();
	}
	
	protected override void SetMaterial(ColorID color)
	{
		if(color == ColorID.BLUE)
		{
			myMeshRender.materials = MaterialManager.instance.goler_b;
		}
		else if(color == ColorID.RED)
		{
			myMeshRender.materials = MaterialManager.instance.goler_r;
		}
	}
	
	protected override void SetFadeMaterial(ColorID color)
	{
		if(color == ColorID.BLUE)
		{myMeshRender.materials = MaterialManager.instance.golerFade_b;}
		else if(color == ColorID.RED)
		{myMeshRender.materials = MaterialManager.instance.golerFade_r;}
	}
	
	void HitStunColorGoler()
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
	
	void GolerSwitchPlanes(Node n, ColorID color)
	{
		SwitchPlanes();
        // The layer is reapplied after the switch so it matches the current type.
        SetGolerLayer();
	}

    /// <summary>
    /// Red maps to layer 24 and blue to 25; any other colour keeps the current layer.
    /// </summary>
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
			// Reads the angle from the other object's goler component and broadcasts it with this
			// goler's id.
			float otherAngle = other.GetComponent<goler>().angle;
			eController_photonView.RPC("GolerBounce", PhotonTargets.All, GetObjectId(), otherAngle);
		}
	}

    IEnumerator Bounce()
    {
        yield return new WaitForSeconds(1);
        eController_photonView.RPC("GolerResumeMovement", PhotonTargets.All,
                                 GetObjectId(), angle, transform.position.y, ((int)dir));

    }

    public void GolerFlipCheck(float otherAngle)
    {
        // Collisions during an attack are ignored. With the other goler at 120 and this one at
        // 100, 480 is greater than 460, so it heads LEFT; equal angles keep the current direction.
        if (myUpdate != GolerAtkUpdate)
        {
            if (otherAngle + 360 > angle + 360)
                SetDirection(Direction.LEFT);
            else if (otherAngle + 360 < angle + 360)
                SetDirection(Direction.RIGHT);

            myUpdate = SimpleMoveUpdate;

            // Only the owner broadcasts the resume, one second later.
            if (isMine())
                StartCoroutine(Bounce());
        }
    }
}
