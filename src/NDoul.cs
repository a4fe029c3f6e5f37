/*
 * Defines a playable character that fires a spread of shots in short volleys and keeps its
 * animation, burst and colour in sync over the network. Awake precomputes unit direction vectors
 * at ±2.5, ±5, ±7.5 and ±10 degrees, which the Level_N methods use to fan their shots.
 * LevelStatsNDoul (also re-run through ChangeLevelType) picks which Level_N method personalProj
 * points at. Each Level_N stores its direction in fireDir, and the ShootDelay override uses that
 * to repeat the pattern after 0.02 s until three firings have passed, then waits fireRate before
 * setting isShoot. The burst disables the owner's collider for 0.5 s, and only the owner spawns
 * the burst objects.
 */
using UnityEngine;
using System.Collections;

public class NDoul : _Player
{
	private float shotOffset;

	/// <summary>
	/// Unit vectors built in Awake. Their x component is multiplied by the firing direction and
	/// their y component is passed as is, so a fan mirrors horizontally but keeps its up and down
	/// spread.
	/// </summary>
	private Vector2 ang_1, ang_2, ang_3, ang_4,
					nang_1, nang_2, nang_3, nang_4;
	public SkinnedMeshRenderer body;
	public SkinnedMeshRenderer towel;
	public SkinnedMeshRenderer wing_1;
	public SkinnedMeshRenderer wing_2;

	/// <summary>
	/// Counts firings in the current volley. ShootDelay resets it to 0 once it reaches burstMax.
	/// </summary>
	private float burstCount;
	private float burstMax = 3f;
	private float burstDelay = 0.02f;
	/// <summary>
	/// The direction of the last Level_N call, so that burstDelayTimer can repeat the same pattern.
	/// </summary>
	private Direction fireDir;

	private void Awake()
	{
		m_ID = PlayerID.NDOUL;
		animate = transform.FindChild("body").GetComponent<Animation>();
		
		hSpeed = 45.0f;
		vSpeed = 14.3f;
		fireRate = 0.15f;
		
		expPerLevel = 8;
		maxExp = CalcPlayerLevelExpNextLevelCumulative(3, expPerLevel) + 1;
		
		DefaultStartValues();
		
		personalProj = new PersonalProjectile(Level_0);
		personalBurst = new PersonalBurst(NDoulBurst);
		checkLevel = new CheckLevel(LevelStatsNDoul);
		personalDeath = new PersonalDeath(NDoulDeath);

		shotOffset = 4f;
		// Each result is normalized so that only its direction feeds the x and y pair of a shot.
		ang_1 = Math.projAtAngle(2.5f);	 ang_1.Normalize();
		ang_2 = Math.projAtAngle(5);	 ang_2.Normalize();
		ang_3 = Math.projAtAngle(7.5f);  ang_3.Normalize();
		ang_4 = Math.projAtAngle(10);    ang_4.Normalize();

		nang_1 = Math.projAtAngle(-2.5f);  nang_1.Normalize();
		nang_2 = Math.projAtAngle(-5);	   nang_2.Normalize();
		nang_3 = Math.projAtAngle(-7.5f);  nang_3.Normalize();
		nang_4 = Math.projAtAngle(-10);	   nang_4.Normalize();
	}

	public override void ChangeLevelType (int type)
	{
		// Only the value 1 does anything. It rebinds checkLevel and calls it at once, so
		// personalProj is rebuilt for the current level. Inside this method, the parameter named
		// type hides the colour field of the same name.
		switch(type)
		{
		case 1:
			checkLevel = new CheckLevel(LevelStatsNDoul);
			checkLevel.Invoke();
			break;
		}
	}

	/// <summary>
	/// Blends to Idle 0.3 s after it starts. It is stopped and restarted by name on each attack or
	/// burst, so only the latest one schedules the blend.
	/// </summary>
	private IEnumerator Idle()
	{
		yield return new WaitForSeconds(0.3f);
		animate.Blend("Idle", 1.0f, 1.0f);
	}
	
	//Death Method
	public void NDoulDeath()
	{
		SoundManager.instance.PlayPlayerDeath();
	}
	//RPC to play their animation on all clients
	[PunRPC]
	public void PlayAtkAnimation()
	{
		animate.Play("Atk");
		SoundManager.instance.PlayShotFire();
		
		StopCoroutine("Idle");
		StartCoroutine("Idle");
	}

	//Burst Stats===============
	void NDoulBurst()
	{
		//Shoot
		m_photonView.RPC ("BurstAnimation", PhotonTargets.All);
		
		//Timer
		if(m_photonView.isMine)
		{
			// The collider is disabled only on the owning client. BurstImmunity turns it back on
			// after 0.5 s.
			transform.GetComponent<BoxCollider>().enabled = false;
		}
		StartCoroutine(BurstImmunity());

		StartCoroutine(CreateBurst());
	}
	//RPC to make it so this plays on all clients
	[PunRPC]
	public void BurstAnimation()
	{
		animate.Play("Burst");
		SoundManager.instance.PlayBomb();
		
		StopCoroutine("Idle");
		StartCoroutine("Idle");   
	}
	private IEnumerator BurstImmunity()
	{
		yield return new WaitForSeconds(0.5f);
		if(m_photonView.isMine)
		{
			transform.GetComponent<BoxCollider>().enabled = true;
		}
	}
	private IEnumerator CreateBurst()
	{
		// The burst spawns 0.02 s after the animation RPC, and only on the owning client. The
		// first spawned object is kept in myBurst and given this player as its owner.
		yield return new WaitForSeconds(0.02f);

		if(m_photonView.isMine)
		{
			myBurst = ProjectileFactory.instance.SpawnPlayerBurst(m_ID, true, transform.position.y, angle, type, true);
			myBurst.GetComponent<NDoulBurst>().SetOwner(this);
			ParticleFactory.instance.SpawnBurstParticleEffect(m_ID, true, transform.position.y, angle, type, 2.5f, false, true);
		}
	}
	//===========================

	//Sets material to a RPC so it is syncronized
	[PunRPC]
	protected override void SetMaterial()
	{
		// Only BLUE and RED are handled. Any other type keeps the current materials.
		if(type == ColorID.BLUE)
		{
			body.materials = MaterialManager.instance.ndoulBody_b;
			towel.materials = MaterialManager.instance.ndoulTowel_b;
			wing_1.material = MaterialManager.instance.ndoulWings_b;
			wing_2.material = MaterialManager.instance.ndoulWings_b;
		}
		else if(type == ColorID.RED)
		{
			body.materials = MaterialManager.instance.ndoulBody_r;
			towel.materials = MaterialManager.instance.ndoulTowel_r;
			wing_1.material = MaterialManager.instance.ndoulWings_r;
			wing_2.material = MaterialManager.instance.ndoulWings_r;
		}
	}

	//Level Stats
	void LevelStatsNDoul()
	{
		// A level outside 0 to 4 matches no case, so the previous pattern stays bound.
		switch(level)
		{
		case 0:
			personalProj = new PersonalProjectile(Level_0);	
			break;
		case 1:
			personalProj = new PersonalProjectile(Level_1);	
			break;
		case 2:
			personalProj = new PersonalProjectile(Level_2);	
			break;
		case 3:
			personalProj = new PersonalProjectile(Level_3);
			break;
		case 4:
			personalProj = new PersonalProjectile(Level_4);
			break;
		}
	}
	//Level 0===============
	void Level_0(Direction inDirection)
	{
		//Set as a RPC
		m_photonView.RPC ("PlayAtkAnimation", PhotonTargets.All);

		// One straight shot 0.5 below centre. The angle is offset by shotOffset (4) times the
		// integer value of inDirection, and the x component is that same value, so the shot
		// follows the firing direction.
		ProjectileFactory.instance.SpawnPlayerProjectile(
			m_ID, true, transform.position.y - 0.5f, angle + (shotOffset* (int)inDirection), GetXVel(), (1f * (int)inDirection), 0f, type);
		
		fireDir = inDirection;
	}
	//Level 1===============
	void Level_1(Direction inDirection)
	{
		//Set as a RPC
		m_photonView.RPC ("PlayAtkAnimation", PhotonTargets.All);

		// The straight shot plus one on each side at ±2.5 degrees.
		ProjectileFactory.instance.SpawnPlayerProjectile(
			m_ID, true, transform.position.y - 0.5f, angle + (shotOffset* (int)inDirection), GetXVel(), (1f * (int)inDirection), 0f, type);
		ProjectileFactory.instance.SpawnPlayerProjectile(
			m_ID, true, transform.position.y - 0.5f, angle + (shotOffset* (int)inDirection), GetXVel(), (ang_1.x * (int)inDirection), ang_1.y, type);
		ProjectileFactory.instance.SpawnPlayerProjectile(
			m_ID, true, transform.position.y - 0.5f, angle + (shotOffset* (int)inDirection), GetXVel(), (nang_1.x * (int)inDirection), nang_1.y, type);	
		
		fireDir = inDirection;
	}
	//Level 2===============
	void Level_2(Direction inDirection)
	{
		//Set as a RPC
		m_photonView.RPC ("PlayAtkAnimation", PhotonTargets.All);

		// The same three-shot fan as Level_1, widened to ±5 degrees.
		ProjectileFactory.instance.SpawnPlayerProjectile(
			m_ID, true, transform.position.y - 0.5f, angle + (shotOffset* (int)inDirection), GetXVel(), (1f * (int)inDirection), 0f, type);
		ProjectileFactory.instance.SpawnPlayerProjectile(
			m_ID, true, transform.position.y - 0.5f, angle + (shotOffset* (int)inDirection), GetXVel(), (ang_2.x * (int)inDirection), ang_2.y, type);
		ProjectileFactory.instance.SpawnPlayerProjectile(
			m_ID, true, transform.position.y - 0.5f, angle + (shotOffset* (int)inDirection), GetXVel(), (nang_2.x * (int)inDirection), nang_2.y, type);

		fireDir = inDirection;
	}
	//Level 3===============
	void Level_3(Direction inDirection)
	{
		//Set as a RPC
		m_photonView.RPC ("PlayAtkAnimation", PhotonTargets.All);

		// Five shots: the straight shot plus pairs at ±2.5 and ±5 degrees.
		ProjectileFactory.instance.SpawnPlayerProjectile(
			m_ID, true, transform.position.y - 0.5f, angle + (shotOffset* (int)inDirection), GetXVel(), (ang_1.x * (int)inDirection), ang_1.y, type);
		ProjectileFactory.instance.SpawnPlayerProjectile(
			m_ID, true, transform.position.y - 0.5f, angle + (shotOffset* (int)inDirection), GetXVel(), (ang_2.x * (int)inDirection), ang_2.y, type);
		ProjectileFactory.instance.SpawnPlayerProjectile(
			m_ID, true, transform.position.y - 0.5f, angle + (shotOffset* (int)inDirection), GetXVel(), (nang_1.x * (int)inDirection), nang_1.y, type);
		ProjectileFactory.instance.SpawnPlayerProjectile(
			m_ID, true, transform.position.y - 0.5f, angle + (shotOffset* (int)inDirection), GetXVel(), (nang_2.x * (int)inDirection), nang_2.y, type);
		ProjectileFactory.instance.SpawnPlayerProjectile(
			m_ID, true, transform.position.y - 0.5f, angle + (shotOffset* (int)inDirection), GetXVel(), (1f *(int)inDirection), 0f, type);
		
		fireDir = inDirection;
	}
	//Level 4===============
	void Level_4(Direction inDirection)
	{
		//Set as a RPC
		m_photonView.RPC ("PlayAtkAnimation", PhotonTargets.All);

		// Five shots spread wider than Level_3: the straight shot plus pairs at ±5 and ±10
		// degrees.
		ProjectileFactory.instance.SpawnPlayerProjectile(
			m_ID, true, transform.position.y - 0.5f, angle + (shotOffset * (int)inDirection), GetXVel(), (1f *(int)inDirection), 0f, type);
		ProjectileFactory.instance.SpawnPlayerProjectile(
			m_ID, true, transform.position.y - 0.5f, angle + (shotOffset * (int)inDirection), GetXVel(), (ang_2.x*(int)inDirection), ang_2.y, type);
		ProjectileFactory.instance.SpawnPlayerProjectile(
			m_ID, true, transform.position.y - 0.5f, angle + (shotOffset * (int)inDirection), GetXVel(), (ang_4.x*(int)inDirection), ang_4.y, type);
		ProjectileFactory.instance.SpawnPlayerProjectile(
			m_ID, true, transform.position.y - 0.5f, angle + (shotOffset * (int)inDirection), GetXVel(), (nang_2.x*(int)inDirection), nang_2.y, type);
		ProjectileFactory.instance.SpawnPlayerProjectile(
			m_ID, true, transform.position.y - 0.5f, angle + (shotOffset * (int)inDirection), GetXVel(), (nang_4.x*(int)inDirection), nang_4.y, type);

		fireDir = inDirection;
	}

	/// <summary>
	/// Suppose a shot is followed by one call here. burstCount goes to 1 and the pattern repeats
	/// after 0.02 s. That repeat calls here again, so the count goes to 2 and the pattern fires
	/// once more. On the next call the count reaches 3, which is not below burstMax, so it resets
	/// to 0 and the fireRate cooldown starts. Each repeat also sends the attack animation RPC
	/// again.
	/// </summary>
	public override void ShootDelay()
	{
		burstCount++;
		if(burstCount < burstMax)
		{
			StartCoroutine(burstDelayTimer());
		}
		else
		{
			burstCount = 0;
			StartCoroutine(shootDelay());
		}
	}
	
	private IEnumerator burstDelayTimer()
	{
		yield return new WaitForSeconds(burstDelay);
		// This reuses whatever pattern personalProj points to at the moment, in the direction
		// stored in fireDir. Calling ShootDelay afterwards keeps the count moving toward burstMax.
		personalProj(fireDir);
		ShootDelay ();
	}
	private IEnumerator shootDelay()
	{
		yield return new WaitForSeconds(fireRate);
		// Setting isShoot allows the next volley only after the last repeat plus fireRate (0.15
		// s).
		isShoot = true;
	}
}
