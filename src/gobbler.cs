/*
 * Drives a ranged enemy that moves around by angle with vertical drift, stops when the first
 * player comes within range, and fires aimed projectiles until the player leaves.
 * GobblerMoveUpdate swaps myUpdate to GobblerAtkUpdate when the player is near, and
 * GobblerMoveCheck swaps it back. The atkDelay flag gates each fire cycle: the attack update sets
 * it and the owner broadcasts GobblerSpitFire. SpitFire then starts PreAtkDelay, which fires and
 * starts PostAtkDelay, and PostAtkDelay clears the flag. Activate picks at random between a
 * three-shot spread and a faster single-shot style.
 */
using UnityEngine;
using System.Collections;

public class gobbler : _Enemy
{
    /// <summary>
    /// Shotgun fires three jittered shots per cycle. Machinegun fires one shot on a shorter cycle.
    /// </summary>
    private enum FireType
    {
        Shotgun,
        Machinegun
    }
	
	/// <summary>
	/// True from the start of a fire cycle until PostAtkDelay ends, and blocks any new cycle in
	/// that time.
	/// </summary>
	bool atkDelay;
	/// <summary>
	/// Aim in radians from CalculateProj, negated when the gobbler is above the player.
	/// </summary>
	float sAngle;
	/// <summary>
	/// Projectile speed per axis from projAtRadian, with x multiplied by the facing direction.
	/// </summary>
	Vector2 projSpeeds;
	float tmpHSpeed;
	
	/// <summary>
	/// Every material change writes all six renderers, so a new part must be added to SetMaterial,
	/// SetFadeMaterial, IsFading_Gobbler and HitStunColorGobbler.
	/// </summary>
	public SkinnedMeshRenderer fez;
	public SkinnedMeshRenderer body;
	public SkinnedMeshRenderer eyes;
	public SkinnedMeshRenderer gems;
	public SkinnedMeshRenderer zipper1;
	public SkinnedMeshRenderer zipper2;

    private FireType shootingStyle;
    /// <summary>
    /// The wind-up before a shot and the recovery after it, in seconds, both chosen in Activate.
    /// </summary>
    private float preAtkDelay;
    private float postAtkDelay;
	
	//Use for initialization
	override protected void Awake()
	{
		animate = transform.GetChild(0).GetComponent<Animation>();
		myUpdate = Null;
		hitStunColor = HitStunColorGobbler;
		switchPlanes = GobblerSwitchPlanes;
		rotUpdate = normalRotation;
        dir = Direction.LEFT;
		expValue = 5;
		m_weight = 6;
        focus = GameplayController.instance.GetP1();
	}
	
	void Null()
	{
		
	}
	
	void GobblerMoveUpdate()
	{
		//Attack nearby player every once in a while.
		GobblerAtk();
		
		//If nothing nearby, keep moving and bobbing.
		angle += ((int)dir * hSpeed * Time.deltaTime);
		angle = Math.clampAngle(angle);
		
		// Re-seeks only when more than 20 away from the player's angle.
		if(Mathf.Abs(angle - focus.angle) > 20)
		{
			SeekDirection();
		}
		
		// Height changes by vSpeed per second. GobblerMoveCheck zeroes vSpeed when the gobbler
		// leaves the attack state.
		transform.position = Math.anglePosition(angle, transform.position.y + (vSpeed * Time.deltaTime));
		rotUpdate();
		fadeProtocol();
	}
	
	void GobblerAtk()
	{
		// Any distance measure up to 80 starts an attack; there is no minimum distance.
		if(Math.nonSqrtMag(transform.position, focus.transform.position) <= 80)
		{
			myUpdate = GobblerAtkUpdate;

			if (isMine())
            {
				eController_photonView.RPC("NetworkSetPosition", PhotonTargets.All, GetObjectId(), angle, transform.position.y);
            }
		}
	}
	
	void GobblerAtkUpdate()
	{
        // Keeps facing the player while standing, so the direction sign applied in CalculateProj
        // points toward them.
        StationaryDirectionCheck();
		// May switch back to moving, but the rest of this frame still runs.
		GobblerMoveCheck();
		
		if(atkDelay == false)
		{
			atkDelay = true;

            // Every copy sets atkDelay, but only the owner broadcasts, so one fire cycle starts
            // per broadcast.
            if (isMine())
            {
				eController_photonView.RPC("GobblerSpitFire", PhotonTargets.All, GetObjectId());
            }
		}
		fadeProtocol();
	}
	
	public void SpitFire()
	{
		animate.Play("gobblerAtk");

        // Unity cannot start coroutines on an inactive object, so the cycle is only started while
        // it is active.
        if (gameObject.GetActive())
		    StartCoroutine("PreAtkDelay");
	}

    IEnumerator PreAtkDelay()
    {
        yield return new WaitForSeconds(preAtkDelay);
        // Aim is computed after the wind-up, so it targets the player's position at firing time.
        CalculateProj();

        if (isMine())
        {
            if (shootingStyle == FireType.Machinegun)
            {
                ProjectileFactory.instance.SpawnEnemyProjectile(myId, true, transform.position.y, angle, projSpeeds.x, projSpeeds.y, type, false, true);
            }
            else if (shootingStyle == FireType.Shotgun)
            {
                // Three shots, with each speed component shifted by up to 0.25 either way.
                for (int i = 0; i < 3; ++i)
                {
                    ProjectileFactory.instance.SpawnEnemyProjectile(myId, true, transform.position.y,
                                                                angle, projSpeeds.x + Random.Range(-0.25f, 0.25f), projSpeeds.y + Random.Range(-0.25f, 0.25f), type, false, true);
                }
            }
        }
        SoundManager.instance.PlayGobblerShot();

        StartCoroutine("PostAtkDelay");
    }

    IEnumerator PostAtkDelay()
    {
        yield return new WaitForSeconds(postAtkDelay);

        animate.Play("gobblerIdle");
        // Clearing the flag lets the next GobblerAtkUpdate start another cycle.
        atkDelay = false;
    }
	
	void GobblerMoveCheck()
	{
		if(Math.nonSqrtMag(transform.position, focus.transform.position) > 80)
		{
			// Vertical drift stops when the chase resumes.
			vSpeed = 0;
			myUpdate = GobblerMoveUpdate;

            if (isMine())
            {
                eController_photonView.RPC("NetworkSetPosition", PhotonTargets.All, GetObjectId(), angle, transform.position.y);
            }
		}
	}
	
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
		myId = EnemyID.GOBBLER;
		myUpdate = GobblerMoveUpdate;
		atkDelay = false;
		
		//Checks for proper defaulted values.
		if(inHealth == 0)
			inHealth = 10;
		if(inNumLives == 0)
			inNumLives = 4;

        // Integer Random.Range(0, 2) returns 0 or 1, so each style has even odds. A shotgun cycle
        // lasts 1.2 + 0.4 = 1.6 s; a machinegun cycle lasts 0.433 + 0.133 = 0.566 s.
        if (Random.Range(0, 2) == 0)
        {
            shootingStyle = FireType.Shotgun;
            animate["gobblerAtk"].speed = 1.3f;
            preAtkDelay = 1.2f;
            postAtkDelay = 0.4f;
        }
        else
        {
            shootingStyle = FireType.Machinegun;
            animate["gobblerAtk"].speed = 3.9f;
            preAtkDelay = 0.433f;
            postAtkDelay = 0.133f;
        }
		
		// The start height is passed through, horizontal speed is scaled by 15, and vertical speed
		// is always 0 whatever inVSpeed is.
		base.Activate(inStartHeight, inAng, inDirection, inColor, inLifespan, inNumLives, inHealth, inHSpeed * 15, 0.0f);
	}

    protected override void updateForPing()
    {
        // Extrapolates both angle and height over the ping, in milliseconds times 0.001.
        angle += ((int)dir * hSpeed * PhotonNetwork.GetPing() * 0.001f);
        angle = Math.clampAngle(angle);

        if (Mathf.Abs(angle - focus.angle) > 20)
        {
            SeekDirection();
        }

        transform.position = Math.anglePosition(angle, transform.position.y + (vSpeed * PhotonNetwork.GetPing() * 0.001f));
        rotUpdate();
    }
	
	protected override void SetMaterial(ColorID color)
	{
		if(color == ColorID.BLUE)
		{
			fez.materials = MaterialManager.instance.gobbler_b;
			body.materials = MaterialManager.instance.gobbler_b;
			eyes.materials = MaterialManager.instance.gobbler_b;
			gems.materials = MaterialManager.instance.gobbler_b;
			zipper1.materials = MaterialManager.instance.gobbler_b;
			zipper2.materials = MaterialManager.instance.gobbler_b;
		}
		else if(color == ColorID.RED)
		{
			fez.materials = MaterialManager.instance.gobbler_r;
			body.materials = MaterialManager.instance.gobbler_r;
			eyes.materials = MaterialManager.instance.gobbler_r;
			gems.materials = MaterialManager.instance.gobbler_r;
			zipper1.materials = MaterialManager.instance.gobbler_r;
			zipper2.materials = MaterialManager.instance.gobbler_r;
		}
	}
	
	protected override void SetFadeMaterial(ColorID color)
	{
		if(color == ColorID.BLUE)
		{
			fez.materials = MaterialManager.instance.gobblerFade_b;
			body.materials = MaterialManager.instance.gobblerFade_b;
			eyes.materials = MaterialManager.instance.gobblerFade_b;
			gems.materials = MaterialManager.instance.gobblerFade_b;
			zipper1.materials = MaterialManager.instance.gobblerFade_b;
			zipper2.materials = MaterialManager.instance.gobblerFade_b;
		}
		else if(color == ColorID.RED)
		{
			fez.materials = MaterialManager.instance.gobblerFade_r;
			body.materials = MaterialManager.instance.gobblerFade_r;
			eyes.materials = MaterialManager.instance.gobblerFade_r;
			gems.materials = MaterialManager.instance.gobblerFade_r;
			zipper1.materials = MaterialManager.instance.gobblerFade_r;
			zipper2.materials = MaterialManager.instance.gobblerFade_r;
		}
	}

	protected override void StartFading()
	{
		// Replacing fadeProtocol makes every later update run IsFading_Gobbler.
		SetFadeMaterial(type);
		fadeProtocol = IsFading_Gobbler;
	}
	
	void IsFading_Gobbler()
	{
		// Moves each renderer's first colour toward white at zero alpha, by at most 1.5 per second
		// of distance. If the colour is already white, alpha goes from 1 to 0 in about 0.67 s.
		// Skipped when the body material has no _Color.
		if(body.material.HasProperty("_Color"))
		{
			fez.materials[0].color = Vector4.MoveTowards(fez.materials[0].color, new Vector4(1, 1, 1, 0), Time.deltaTime * 1.5f);
			body.materials[0].color = Vector4.MoveTowards(body.materials[0].color, new Vector4(1, 1, 1, 0), Time.deltaTime * 1.5f);
			eyes.materials[0].color = Vector4.MoveTowards(eyes.materials[0].color, new Vector4(1, 1, 1, 0), Time.deltaTime * 1.5f);
			gems.materials[0].color = Vector4.MoveTowards(gems.materials[0].color, new Vector4(1, 1, 1, 0), Time.deltaTime * 1.5f);
			zipper1.materials[0].color = Vector4.MoveTowards(zipper1.materials[0].color, new Vector4(1, 1, 1, 0), Time.deltaTime * 1.5f);
			zipper2.materials[0].color = Vector4.MoveTowards(zipper2.materials[0].color, new Vector4(1, 1, 1, 0), Time.deltaTime * 1.5f);
		}
	}
	
	void HitStunColorGobbler()
	{
		if(type == ColorID.BLUE)
		{
			fez.material = MaterialManager.instance.GenericBlue_Glow;
			body.material = MaterialManager.instance.GenericBlue_Glow;
			eyes.material = MaterialManager.instance.GenericBlue_Glow;
			gems.material = MaterialManager.instance.GenericBlue_Glow;
			zipper1.material = MaterialManager.instance.GenericBlue_Glow;
			zipper2.material = MaterialManager.instance.GenericBlue_Glow;
		}
		else if(type == ColorID.RED)
		{
			fez.material = MaterialManager.instance.GenericRed_Glow;
			body.material = MaterialManager.instance.GenericRed_Glow;
			eyes.material = MaterialManager.instance.GenericRed_Glow;
			gems.material = MaterialManager.instance.GenericRed_Glow;
			zipper1.material = MaterialManager.instance.GenericRed_Glow;
			zipper2.material = MaterialManager.instance.GenericRed_Glow;
		}
	}
	
	void StationaryDirectionCheck()
	{
		// Takes the shorter way around. At angle 10 with the player at 350, the gap of 340 is over
		// 180, so it faces LEFT; with the player at 50 it faces RIGHT. Equal angles keep the
		// current direction.
		if(angle < focus.angle)
		{
			//Left
			if(focus.angle - angle > 180)
			{
				SetDirection(Direction.LEFT);
			}
			//Right
			else
			{
				SetDirection(Direction.RIGHT);
			}
		}
		else if(angle > focus.angle)
		{
			//Left
			if(angle - focus.angle > 180)
			{
				SetDirection(Direction.RIGHT);
			}
			//Right
			else
			{
				SetDirection(Direction.LEFT);
			}
		}
	}
	
	void CalculateProj()
	{
		// Uses the same four-way split to choose between findRadianBetweenL and
		// findRadianBetweenR. When the angles are equal, sAngle keeps its previous value.
		if(angle < focus.angle)
		{
			//Left
			if(focus.angle - angle > 180)
			{
				sAngle = Math.findRadianBetweenL(transform.position, angle, focus.transform.position);
			}
			//Right
			else
			{
				sAngle = Math.findRadianBetweenR(transform.position, angle, focus.transform.position);
			}
		}
		else if(angle > focus.angle)
		{
			//Left
			if(angle - focus.angle > 180)
			{
				sAngle = Math.findRadianBetweenR(transform.position, angle, focus.transform.position);
			}
			//Right
			else
			{
				sAngle = Math.findRadianBetweenL(transform.position, angle, focus.transform.position);
			}
		}
		
		if(transform.position.y > focus.transform.position.y)
		{
			sAngle *= -1;
		}
		
		// Adds up to 0.2 radians of jitter either way before converting the aim to speeds.
		projSpeeds = Math.projAtRadian(sAngle + Random.Range(-0.2f, 0.2f));
		projSpeeds.x *= (int)dir;
	}

	void GobblerSwitchPlanes(Node n, ColorID color)
	{
		SwitchPlanes();
	}
}
