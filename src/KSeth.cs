/*
 * Sets up a playable character whose shot pattern grows with its level, and keeps its attack,
 * burst and colour in step across networked clients. Awake fixes the movement, fire-rate and
 * experience values, then binds the delegates so the first shot pattern is Level_0. When
 * LevelStatsKSeth runs, it swaps in the Level_N method for the current level. Each shot and burst
 * sends an RPC, so every client plays the same animation and sound. The burst turns off the
 * owner's collider for half a second while two mirrored burst objects spawn.
 */
using UnityEngine;
using System.Collections;

public class KSeth : _Player
{
	/// <summary>
	/// SetMaterial recolours these renderers: body and towel take whole material arrays, and each
	/// wing takes a single material.
	/// </summary>
	public SkinnedMeshRenderer body;
	public SkinnedMeshRenderer towel;
	public SkinnedMeshRenderer wing_1;
	public SkinnedMeshRenderer wing_2;

	private void Awake()
	{
		m_ID = PlayerID.KSETH;
		animate = transform.FindChild("body").GetComponent<Animation>();
		
		hSpeed = 45.0f;
		vSpeed = 14.3f;
		fireRate = 0.125f;

		expPerLevel = 8;
		// maxExp is one more than the cumulative total the helper returns for 3 and expPerLevel (8
		// here).
		maxExp = CalcPlayerLevelExpNextLevelCumulative(3, expPerLevel) + 1;

		DefaultStartValues();

		// These are bound after DefaultStartValues, so the values set here are the ones in place
		// once Awake finishes.
		personalProj = new PersonalProjectile(Level_0);
		personalBurst = new PersonalBurst(KSethBurst);
		checkLevel = new CheckLevel(LevelStatsKSeth);
		personalDeath = new PersonalDeath(KsethDeath);
	}

	/// <summary>
	/// Blends back to Idle 0.3 s after it starts. Callers stop it and restart it by name, so the
	/// blend only follows the most recent attack or burst.
	/// </summary>
	private IEnumerator Idle()
	{
		yield return new WaitForSeconds(0.3f);
		animate.Blend("Idle", 1.0f, 1.0f);
	}

	//Level Stats
	void Level_0(Direction inDirection)
	{
		//Set as a RPC
		m_photonView.RPC ("PlayAtkAnimation", PhotonTargets.All);
		
		// Two shots leave from the same height, at angle offsets of 3 and 1. Both the offset and
		// the x component are multiplied by the integer value of inDirection, so the pattern
		// follows the sign of the firing direction.
		ProjectileFactory.instance.SpawnPlayerProjectile(
			m_ID, true, transform.position.y, angle + (3f * (int)inDirection), GetXVel (), (1f*(int)inDirection), 0f, type);
		ProjectileFactory.instance.SpawnPlayerProjectile(
			m_ID, true, transform.position.y, angle + (1f * (int)inDirection), GetXVel (), (1f*(int)inDirection), 0f, type);

	}
	void Level_1(Direction inDirection)
	{
		//Set as a RPC
		m_photonView.RPC ("PlayAtkAnimation", PhotonTargets.All);
		
		// Two parallel shots leave 0.2 above and 0.2 below centre, both at an offset of 2.
		ProjectileFactory.instance.SpawnPlayerProjectile(
			m_ID, true, transform.position.y + 0.2f, angle + (2f*(int)inDirection), GetXVel(), (1f*(int)inDirection), 0f, type);
		ProjectileFactory.instance.SpawnPlayerProjectile(
			m_ID, true, transform.position.y - 0.2f, angle + (2f*(int)inDirection), GetXVel(), (1f*(int)inDirection), 0f, type);
	}
	void Level_2(Direction inDirection)
	{
		//Set as a RPC
		m_photonView.RPC ("PlayAtkAnimation", PhotonTargets.All);
		
		// This is Level_1's pair plus a centre shot at the wider offset of 3.5, for three shots.
		ProjectileFactory.instance.SpawnPlayerProjectile(
			m_ID, true, transform.position.y, angle + (3.5f*(int)inDirection), GetXVel(), (1f*(int)inDirection), 0f, type);
		ProjectileFactory.instance.SpawnPlayerProjectile(
			m_ID, true, transform.position.y + 0.2f, angle + (2f*(int)inDirection), GetXVel (), (1f*(int)inDirection), 0f, type);
		ProjectileFactory.instance.SpawnPlayerProjectile(
			m_ID, true, transform.position.y - 0.2f, angle + (2f*(int)inDirection), GetXVel (), (1f*(int)inDirection), 0f, type);
	}
	void Level_3(Direction inDirection)
	{
		//Set as a RPC
		m_photonView.RPC ("PlayAtkAnimation", PhotonTargets.All);
		
		// Four shots: the ±0.2 pair at offset 2 and an outer ±0.5 pair at a flatter offset of 0.5.
		ProjectileFactory.instance.SpawnPlayerProjectile(
			m_ID, true, transform.position.y + 0.2f, angle + (2f*(int)inDirection), GetXVel (), (1f*(int)inDirection), 0f, type);
		ProjectileFactory.instance.SpawnPlayerProjectile(
			m_ID, true, transform.position.y - 0.2f, angle + (2f*(int)inDirection), GetXVel (), (1f*(int)inDirection), 0f, type);
		ProjectileFactory.instance.SpawnPlayerProjectile(
			m_ID, true, transform.position.y + 0.5f, angle + (0.5f*(int)inDirection), GetXVel (), (1f*(int)inDirection), 0f, type);
		ProjectileFactory.instance.SpawnPlayerProjectile(
			m_ID, true, transform.position.y - 0.5f, angle + (0.5f*(int)inDirection), GetXVel (), (1f*(int)inDirection), 0f, type);
	}
	void Level_4(Direction inDirection)
	{
		//Set as a RPC
		m_photonView.RPC ("PlayAtkAnimation", PhotonTargets.All);
		
		// Five shots: Level_3's four plus the centre shot at offset 3.5 from Level_2.
		ProjectileFactory.instance.SpawnPlayerProjectile(
			m_ID, true, transform.position.y + 0.2f, angle + (2f*(int)inDirection), GetXVel (), (1f*(int)inDirection), 0f, type);
		ProjectileFactory.instance.SpawnPlayerProjectile(
			m_ID, true, transform.position.y - 0.2f, angle + (2f*(int)inDirection), GetXVel (), (1f*(int)inDirection), 0f, type);
		ProjectileFactory.instance.SpawnPlayerProjectile(
			m_ID, true, transform.position.y, angle + (3.5f*(int)inDirection), GetXVel (), (1f*(int)inDirection), 0f, type);
		ProjectileFactory.instance.SpawnPlayerProjectile(
			m_ID, true, transform.position.y + 0.5f, angle + (0.5f*(int)inDirection), GetXVel (), (1f*(int)inDirection), 0f, type);
		ProjectileFactory.instance.SpawnPlayerProjectile(
			m_ID, true, transform.position.y - 0.5f, angle + (0.5f*(int)inDirection), GetXVel (), (1f*(int)inDirection), 0f, type);
	}

	//Death Method
	public void KsethDeath()
	{
		SoundManager.instance.PlayPlayerDeath();
	}
	//RPC to play their animation on all clients
	[PunRPC]
	public void PlayAtkAnimation()
	{
		animate.Play("Atk");
		SoundManager.instance.PlayShotFire();
		
		// StopCoroutine with a string only stops coroutines started with that same string, so Idle
		// must keep being started by name for this reset to work.
		StopCoroutine("Idle");
		StartCoroutine("Idle");
	}
	void LevelStatsKSeth()
	{
		// A level outside 0 to 4 matches no case, so the previous personalProj stays bound.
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

	//Burst Stats
	void KSethBurst()
	{
		//Set as a RPC
		m_photonView.RPC ("BurstAnimation", PhotonTargets.All);
		
		// Only the owning client turns off its collider, and BurstImmunity turns it back on after
		// 0.5 s.
		if(m_photonView.isMine)
		{
			transform.GetComponent<BoxCollider>().enabled = false;
		}
		StartCoroutine(BurstImmunity());
		
		// The two bursts get the mirrored values 55 and -55. Only the first is kept in myBurst and
		// given this player as its owner.
		myBurst = ProjectileFactory.instance.SpawnPlayerBurst(m_ID, true, transform.position.y, angle, 55f, 0f, type, true);
		myBurst.GetComponent<KSethBurst>().SetOwner(this);
		ProjectileFactory.instance.SpawnPlayerBurst(m_ID, true, transform.position.y, angle, -55f, 0f, type, true);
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
	
	//Sets material to a RPC so it is syncronized
	[PunRPC]
	protected override void SetMaterial()
	{
		// Only BLUE and RED are handled. Any other type leaves the current materials unchanged.
		if(type == ColorID.BLUE)
		{
			body.materials = MaterialManager.instance.ksethBody_b;
			towel.materials = MaterialManager.instance.ksethTowel_b;
			wing_1.material = MaterialManager.instance.ksethWings_b;
			wing_2.material = MaterialManager.instance.ksethWings_b;
		}
		else if(type == ColorID.RED)
		{
			body.materials = MaterialManager.instance.ksethBody_r;
			towel.materials = MaterialManager.instance.ksethTowel_r;
			wing_1.material = MaterialManager.instance.ksethWings_r;
			wing_2.material = MaterialManager.instance.ksethWings_r;
		}
	}
}
