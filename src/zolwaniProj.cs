/*
 * Zolwani player projectile that travels around the circle, grows as it flies and poisons the
 * enemies it touches. Activate chooses a movement delegate from the input speeds (straight, or a
 * sine or cosine vertical wave). It also finds the owning player from the color to emit that
 * player's particles, and passes the shared reset to base Activate with the speeds scaled by 100.
 * Each movement variant advances the angle by hSpeed and grows localScale by growthRate per
 * second. On a hit, CollideWithOther plays a sound and spawns debris on the master client only.
 */
using UnityEngine;

public class ZolwaniProj : Player_Projectile {

	private const float curveHeightBase = 20f;
	/// <summary>
	/// The wave phase advances 10 radians per second of flight.
	/// </summary>
	private const float curveSpeed = 10f;
	private Vector3 growthRate;

	public GameObject m_RedParticles;
	public GameObject m_BlueParticles;
	private ParticleSystem m_RedParticleSystem;
	private ParticleSystem m_BlueParticleSystem;

	/// <summary>
	/// sinTime is the wave phase, reset to zero on each Activate so every shot starts its curve at
	/// the same point.
	/// </summary>
	float sinTime = 0, curveHeight;
	// Use this for initialization
	void Awake () {
		this.m_ID = PlayerID.ZOLWANI;
		this.lifespan = 1f;
		damage = 0;
		hSpeed = 100;
		vSpeed = 0;
		projUpdate = ZolwaniProjUpdateStraight;

		m_RedParticleSystem = m_RedParticles.GetComponent<ParticleSystem>();
		m_BlueParticleSystem = m_BlueParticles.GetComponent<ParticleSystem>();

		sinTime = 0;
		curveHeight = curveHeightBase;

	}
	
	[PunRPC]
	public void RPCActivateZol(float inHeight, float inAngle, float relativeHVel, float inHSpeed, float inVSpeed, int inColor, float inGrowthRate, float inDuration) {
		Activate(
			inHeight, 
			inAngle, 
			relativeHVel, 
			inHSpeed,
			inVSpeed,
			(ColorID) inColor,
			inGrowthRate,
			inDuration);
	}

	public override void Activate(float inHeight, float inAngle, float relativeHVel, float inHSpeed, float inVSpeed, ColorID inColor, 
	                              float inGrowthRate, float inDuration) {

		// Stays null for any color other than red or blue, which skips the particle burst.
		_Player p = null;
		sinTime = 0.0f;
		curveHeight = curveHeightBase;
		switch (inColor)
		{
		case ColorID.RED:
		{
			gameObject.layer = 10;
			p = GameplayController.instance.GetP1();
			break;
		}
		case ColorID.BLUE:
		{
			gameObject.layer = 11;
			p = GameplayController.instance.GetP2();
			break;
		}		
		default:
			Debug.Log("Invalid color passed to ZolwaniProj.SetMaterial: " + inColor);
			break;
		}

		lifespan = inDuration;

		// An |inHSpeed| of exactly 1, or a vSpeed of zero, flies straight; otherwise the sign of
		// vSpeed picks the sine or cosine path.
		if (Mathf.Abs(inHSpeed) == 1.0f || inVSpeed == 0)
		{
			projUpdate = ZolwaniProjUpdateStraight;
		}
		else if (inVSpeed > 0)
		{
			projUpdate = ZolwaniProjAngleUpdateSin;
		}
		else if (inVSpeed < 0)
		{
			projUpdate = ZolwaniProjAngleUpdateCos;
		}

		// Speeds are scaled by 100, plus the relative velocity; inHSpeed 1 with relativeHVel 5
		// gives 105.
		base.Activate(inHeight, inAngle, inHSpeed * 100 + relativeHVel, inVSpeed * 100, inColor);

		// Set after base Activate so that direction, and with it the sign of the z growth, matches
		// the final speed sign.
		this.growthRate = new Vector3(inGrowthRate, inGrowthRate, (int) direction * inGrowthRate); 
		this.transform.localScale = growthRate;

		if (p != null)
		{
			if (p.type == ColorID.RED)
			{
				m_RedParticleSystem.startLifetime = lifespan;
				m_RedParticleSystem.startSpeed = 1.0f;

				// The particle count grows with player level: level 0 emits 50 and level 2 emits
				// 250.
				m_RedParticleSystem.Emit((p.level + 1) * 100 - 50);
			}
			else if (p.type == ColorID.BLUE)
			{
				m_BlueParticleSystem.startLifetime = lifespan;
				m_BlueParticleSystem.startSpeed = 1.0f;

				m_BlueParticleSystem.Emit((p.level + 1) * 100 - 50);
			}
		}

		// Replaces the scale set just above, so each shot starts at 0.5 and grows from there.
		this.transform.localScale = new Vector3(0.5f, 0.5f, (int) direction * 0.5f);
	}

	protected override void RecycleSelf() 
	{
		StopAllCoroutines();
		// Restores a positive z scale so the mirroring in the next Activate starts from a known
		// sign.
		transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, Mathf.Abs(transform.localScale.z));
		ProjectileFactory.instance.RecyclePlayerProjectile(this.type, this.myNode);
		gameObject.SetActive(false);
	}

	private void ZolwaniProjAngleUpdateSin(float inTime = -1) {
		// A negative inTime means no time was passed in, so the frame time is used.
		if (inTime < 0) {
			inTime = Time.deltaTime;
		}

		angle += hSpeed * inTime;


		sinTime += inTime * curveSpeed;
		// The vertical step is the sine of the phase times the frame time times 20, which produces
		// a wave around the launch height.
		transform.position = Math.anglePosition(angle, transform.position.y - (Mathf.Sin(sinTime) * inTime * curveHeight));
		transform.rotation = Quaternion.AngleAxis(-angle, Vector3.up);

		transform.localScale += growthRate * inTime;
	}

	private void ZolwaniProjAngleUpdateCos(float inTime = -1) {
		if (inTime < 0) {
			inTime = Time.deltaTime;
		}
		
		angle += hSpeed * inTime;
		
		
		sinTime += inTime * curveSpeed;
		transform.position = Math.anglePosition(angle, transform.position.y + (Mathf.Cos(sinTime) * inTime * curveHeight));
		transform.rotation = Quaternion.AngleAxis(-angle, Vector3.up);
		
		transform.localScale += growthRate * inTime;
	}
	
	private void ZolwaniProjUpdateStraightSin(float inTime = -1) {
		if (inTime < 0) {
			inTime = Time.deltaTime;
		}
		
		angle += hSpeed * inTime;

		
		sinTime += inTime * curveSpeed;
		transform.position = Math.anglePosition(angle, transform.position.y - (Mathf.Sin(sinTime) * inTime * curveHeight) + (inTime * vSpeed));
		transform.rotation = Quaternion.AngleAxis(-angle, Vector3.up);

		transform.localScale += growthRate * inTime;
	}

	private void ZolwaniProjUpdateStraight(float inTime = -1) {
		if (inTime < 0) {
			inTime = Time.deltaTime;
		}

		angle += hSpeed * inTime;

		transform.position = Math.anglePosition(angle, transform.position.y);
		transform.rotation = Quaternion.AngleAxis(-angle, Vector3.up);

		transform.localScale += growthRate * inTime;
	}

	void OnTriggerEnter(Collider other){
		// Only the Enemy tag is handled, and with no isCollision guard every enemy the shot
		// touches is poisoned.
		switch (other.tag) 
		{
			case "Enemy":
			{
				ProjectileNetworkController.m_instance.GetPhotonView().RPC("RPCNetworkCollideWithOther", PhotonTargets.All, m_objectId, (int) this.type);
				EnemyNetworkController.instance.GetPhotonView().RPC("Poison", PhotonTargets.All, other.GetComponent<_Enemy>().GetObjectId());
				break;
			}
		}
	}

	public override void CollideWithOther() 
	{
		SoundManager.instance.PlayShotHit();
		// Restricted to the master client so only one debris effect spawns for each hit.
		if (PhotonNetwork.isMasterClient)
		{
			ParticleFactory.instance.SpawnZolwaniDebrisParticleEffect(true, this.transform.position.y, angle, this.type, 1.0f, false, true);
		}
	}

	public override void SetColor(ColorID color)
	{
		// The matching particle object is switched on before base SetColor records the type and
		// applies the material.
		if (color == ColorID.RED)
		{
			m_BlueParticles.SetActive(false);
			m_RedParticles.SetActive(true);
		}
		
		else if (color == ColorID.BLUE) 
		{
			m_BlueParticles.SetActive(true);
			m_RedParticles.SetActive(false);
		}
		
		base.SetColor(color);
	}
}
