/*
 * Player projectile with two modes chosen in Activate. A normal shot flies with DefaultUpdate and
 * explodes on its first hit. A burst shot also moves vertically, reverses on hits and at the edges
 * of the 1 to 10 height band, and spawns an exploding copy at each bounce. Behaviour is switched
 * through three delegates: projUpdate for movement, collisionType for trigger handling and
 * collisionOccured for the hit callback. Hits reach all clients through Photon RPCs.
 * SwitchToExplosion halts and enlarges the shot, and 0.25 s later RecycleSelf restores it and
 * returns it to the ProjectileFactory pool.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class XernokProj : Player_Projectile {

	public float normalScale;
	private float explosionScale;
	/// <summary>
	/// Reset to zero only by a burst Activate; reaching maxBounces makes the shot itself explode.
	/// </summary>
	private int bounces = 0;
	private int maxBounces = 4;
	private CollisionType collisionType;
	private delegate void CollisionType(Collider inOther);
	private CollisionOccured collisionOccured;
	private delegate void CollisionOccured();

	// GAME OBJECTS!!!
	public GameObject auraEffect;
	public GameObject explosionEffect;

	/// <summary>
	/// Left empty; the movement delegate is assigned in Activate instead.
	/// </summary>
	private void Awake()
	{
	}

	private void BurstProjUpdate(float inTime) {  //Updates burst shot properties
		LimitsCheck();
		// The angle advances at a scaled multiple of hSpeed, so hSpeed 15 over 0.02 s adds about
		// 0.859.
		angle += 2.864789f * (hSpeed * inTime);
		// LimitsCheck runs first so a reversed vSpeed takes effect in the same frame.
		transform.position = Math.anglePosition(angle, transform.position.y + (vSpeed * inTime));
		transform.rotation = Quaternion.AngleAxis(-angle, Vector3.up);
	}

	private void LimitsCheck() {
		// A bounce is counted on every frame the shot is outside the band, not only on the frame
		// it crosses the edge.
		if (transform.position.y > 10f) {
			vSpeed = -Mathf.Abs(vSpeed);
			incrementBounces();
		}
		 
		if (transform.position.y < 1f) {
			vSpeed = Mathf.Abs(vSpeed);
			incrementBounces();
		}
	}

	private void incrementBounces() {
		bounces += 1;

		// At exactly maxBounces the shot explodes itself; counts above it trigger neither branch.
		if (bounces == maxBounces) {
			SwitchToExplosion();
		}

		if (bounces < maxBounces) {
			// Below the limit, a same-colored copy is spawned at the current height and angle with
			// zero speeds.
			GameObject explosiveBurst = ProjectileFactory.instance.SpawnPlayerProjectile(
				false, 
				2.0f, 
				0.0f, 
				true, 
				transform.position.y,
				angle,
				0.0f,
				0.0f,
				0.0f,
				this.type,
				false,
				true);

			// Relies on the spawned object carrying a XernokProj so the copy can be turned
			// straight into an explosion.
			XernokProj explosiveProj = explosiveBurst.GetComponent<XernokProj>();
			explosiveProj.SwitchToExplosion();
		}
	}

	/// <summary>
	/// A burst shot has no isCollision guard, so every trigger entry reports a hit using its
	/// current damage.
	/// </summary>
	private void BurstCollision(Collider inOther) {
		if (inOther.tag == "Enemy") {
			ProjectileNetworkController.m_instance.GetPhotonView().RPC("RPCNetworkCollideWithOther", PhotonTargets.All, m_objectId, (int) this.type);
			
			int id = inOther.GetComponent<_Enemy>().GetObjectId();
			
			EnemyNetworkController.instance.GetPhotonView().RPC("NetworkHit", PhotonTargets.All, id, this.damage);
		}

		else if (inOther.tag == "Fist") {
			ProjectileNetworkController.m_instance.GetPhotonView().RPC("RPCNetworkCollideWithOther", PhotonTargets.All, m_objectId, (int) this.type);

			int id = inOther.GetComponent<Enemy_Projectile>().GetObjectId();
			// The enemy projectile's net side travels with its id so every client can resolve the
			// same fist.
			int netSide = inOther.GetComponent<Enemy_Projectile>().GetNetSide();

			ProjectileNetworkController.m_instance.GetPhotonView().RPC("Enemy_RPCCollidWithFist",
				                                                       PhotonTargets.All,
				                                                       id,
				                                                       netSide,
				                                                       damage);
		}
	}

	private void NormalCollision(Collider inOther) {
		// isCollision latches after an enemy hit, so a normal shot reports at most one enemy hit
		// until base Activate clears the flag.
		if (!isCollision) {
			if (inOther.tag == "Enemy") {
				isCollision = true;
				ProjectileNetworkController.m_instance.GetPhotonView().RPC("RPCNetworkCollideWithOther", PhotonTargets.All, m_objectId, (int) this.type);
				
				int id = inOther.GetComponent<_Enemy>().GetObjectId();
				
				EnemyNetworkController.instance.GetPhotonView().RPC("NetworkHit", PhotonTargets.All, id, this.damage);
			}

			else if (inOther.tag == "Fist") {
				// Unlike the Enemy branch, this branch does not set isCollision.
				ProjectileNetworkController.m_instance.GetPhotonView().RPC("RPCNetworkCollideWithOther", PhotonTargets.All, m_objectId, (int) this.type);
				
				int id = inOther.GetComponent<Enemy_Projectile>().GetObjectId();
				int netSide = inOther.GetComponent<Enemy_Projectile>().GetNetSide();
				
				ProjectileNetworkController.m_instance.GetPhotonView().RPC("Enemy_RPCCollidWithFist",
				                                                           PhotonTargets.All,
				                                                           id,
				                                                           netSide,
				                                                           damage);
			}
		}
	}

	/// <summary>
	/// Explosions deal a fixed 5 and send no collision RPC, so they keep hitting until they are
	/// recycled.
	/// </summary>
	private void ExplosionCollision(Collider inOther) {
		if (inOther.tag == "Enemy") {
			int id = inOther.GetComponent<_Enemy>().GetObjectId();
			EnemyNetworkController.instance.GetPhotonView().RPC("NetworkHit", PhotonTargets.All, id, 5);
		}

		else if (inOther.tag == "Fist") {
			int id = inOther.GetComponent<Enemy_Projectile>().GetObjectId();
			int netSide = inOther.GetComponent<Enemy_Projectile>().GetNetSide();

			ProjectileNetworkController.m_instance.GetPhotonView().RPC("Enemy_RPCCollidWithFist",
			                                                           PhotonTargets.All,
			                                                           id,
			                                                           netSide,
			                                                           5);
		}
	}

	public void SwitchToExplosion() {
		auraEffect.SetActive(false);
		GetComponent<MeshRenderer>().enabled = false;
		explosionEffect.SetActive(true);
		explosionEffect.GetComponent<ParticleSystem>().Play();
		// Cancels the base lifespan timer, so the shot is recycled after the 0.25 s explosion
		// rather than at the end of its lifespan.
		StopAllCoroutines();
		hSpeed = 0.0f;
		vSpeed = 0.0f;
		this.transform.localScale = new Vector3(explosionScale, explosionScale, explosionScale);
		// Later triggers use explosion damage; collisionOccured keeps its previous handler.
		collisionType = ExplosionCollision;
		StartCoroutine(ExplosionLifeTime());
	}
	
	private IEnumerator ExplosionLifeTime() {
		yield return new WaitForSeconds(0.25f);
		RecycleSelf();
	}

	protected override void RecycleSelf() 
	{
		StopAllCoroutines();
		// Scale, effects and position are restored before the node goes back to the pool, so the
		// next Activate starts from normal size.
		this.transform.localScale = new Vector3(normalScale, normalScale, normalScale);
		explosionEffect.GetComponent<ParticleSystem>().Stop();
		explosionEffect.SetActive(false);
		transform.position = Vector3.zero;
		ProjectileFactory.instance.RecyclePlayerProjectile(type, myNode);
		gameObject.SetActive(false);
	}

	public override void Activate(float inHeight, float inAngle, float relativeHVel, float inHSpeed, float inVSpeed, ColorID inColor, 
	                              bool isBurst, float inExplosiveScale, float inDuration) 
	{
		// Scales the input speeds: 15 for a burst and 80 for a normal shot.
		float multiplier = 0f;
		GetComponent<MeshRenderer>().enabled = true;

		if (isBurst) 
		{
			bounces = 0;

			collisionType = BurstCollision;
			collisionOccured = BurstCollideWithOther;
			projUpdate = BurstProjUpdate;

			lifespan = inDuration;
			damage = 35;
			multiplier = 15.0f;
			auraEffect.SetActive(true);
		}
		else if (!isBurst) 
		{
			collisionType = NormalCollision;
			collisionOccured = NormalCollideWithOther;
			projUpdate = DefaultUpdate;
			
			lifespan = inDuration;
			damage = 15;
			multiplier = 80.0f;
			auraEffect.SetActive(true);
		}	

		explosionScale = inExplosiveScale;
		// The explosion particle size is the explosion scale plus 10.
		explosionEffect.GetComponent<ParticleSystem>().startSize = explosionScale + 10;
		explosionEffect.GetComponent<ParticleSystem>().startLifetime = 0.25f;

		switch (inColor)
		{
		case ColorID.RED:
			// Red uses layer 10 and blue uses layer 11; any other color keeps the current layer.
			gameObject.layer = 10;
			break;
		case ColorID.BLUE:
			gameObject.layer = 11;
			break;
		default:
			Debug.Log("Invalid color passed to xernokProj.SetMaterial: " + inColor);
			break;
		}			

		float modifier = 0;
		if (relativeHVel != 0) {
			// Adds a quarter of the relative velocity. For example, a normal shot with inHSpeed 1
			// and relativeHVel 20 gets 80 + 5 = 85.
			modifier = relativeHVel * 0.25f;
		} 

		// Base Activate runs last, after the delegates are set, and its StopAllCoroutines also
		// cancels any pending ExplosionLifeTime.
		base.Activate(inHeight, inAngle, (inHSpeed * multiplier) + modifier, inVSpeed * multiplier, inColor);
	}

	protected override void SetMaterial(ColorID color)
	{
		switch (color)
		{
		case ColorID.RED:
			// Assigns a whole materials array instead of the single material the base class sets.
			m_MeshRenderer.materials = MaterialManager.instance.xernokProj_r;
			break;
		case ColorID.BLUE:
			m_MeshRenderer.materials = MaterialManager.instance.xernokProj_b;
			break;
		default:
			Debug.Log("Invalid color passed to zernokProj.SetMaterial: " + color);
			break;
		}
		
	}

	private void OnTriggerEnter(Collider inOther)
	{
		// collisionType is only set in Activate, so a trigger before the first Activate finds it
		// unset.
		collisionType(inOther);
	}

	public override void CollideWithOther() 
	{
		collisionOccured();
	}

	private void BurstCollideWithOther() {
		SoundManager.instance.PlayShotHit();
		// A burst shot turns back horizontally and counts the hit as a bounce.
		hSpeed *= -1; 
		incrementBounces();
	}

	private void NormalCollideWithOther() {
		SoundManager.instance.PlayShotHit();
		SwitchToExplosion();
	}
}
