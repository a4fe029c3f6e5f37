/*
 * Base behaviour for pooled projectiles that travel around a circle by angle at a given height,
 * with positions taken from Math.anglePosition. Awake installs DefaultUpdate as projUpdate, and
 * Update calls whatever delegate is current with the frame time, so subclasses change movement by
 * reassigning it. Activate resets facing, particle trails, speeds, transform and color, then
 * starts the trail coroutine and the named lifespan coroutine destroy. After lifespan seconds,
 * destroy calls RecycleSelf and deactivates the object. AdjustPosition, a Photon RPC, moves a shot
 * forward by the network delay; RecycleSelf and CollideWithOther only log unless a subclass
 * overrides them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Projectile : MonoBehaviour {
	/// <summary>
	/// Receives the number of seconds to advance the projectile by.
	/// </summary>
	public delegate void ProjUpdate(float time);

	protected int m_objectId;

	public float lagTime;
	public ColorID type;
	protected bool frozen;
	
	public Node myNode;

	private delegate void ProperUpdate();
	private ProperUpdate properUpdate;

	public int damage;
	public float angle;
	public float lifespan;

	public float hSpeed;
	public float vSpeed;

	public Direction direction;

	public bool isCollision;

	protected MeshRenderer m_MeshRenderer;
	protected PhotonView m_PhotonView;
	public ProjUpdate projUpdate;
	public ProjUpdate tempUpdate;

	public delegate void Recycle(Node n);
	public Recycle recycle;

	public ParticleSystem[] m_particleTrails;
	// Use this for initialization
	void Awake () {
		projUpdate = DefaultUpdate;
	}

	/// <summary>
	/// Destroys the object outright, unlike destroy(), which recycles it and deactivates it.
	/// </summary>
	public void Delete() {
		StopAllCoroutines();
		Destroy(this.gameObject);
	}

	// Update is called once per frame
	void Update () {
		// A subclass may leave projUpdate null, in which case the projectile simply does not move.
		if (projUpdate != null) {
			projUpdate(Time.deltaTime);
		}
	}

	public void FreezeUpdate(float inTime) {

	}

	public void DefaultUpdate(float inTime) {
		// Only the angle changes; height stays as is. For example, hSpeed 100 and deltaTime 0.02
		// add 2 to the angle.
		angle += hSpeed * inTime;
		transform.position = Math.anglePosition(angle, transform.position.y);
		transform.rotation = Quaternion.AngleAxis(-angle, Vector3.up);
	}
	
	/// <summary>
	/// The lifespan timer is started and stopped by its string name, so AdjustPosition can restart
	/// it without holding a reference. RecycleSelf runs before the object is deactivated.
	/// </summary>
	private IEnumerator destroy() {
		yield return new WaitForSeconds(lifespan);
		StopAllCoroutines();
		RecycleSelf();
		gameObject.SetActive(false);	
	}

	protected virtual void RecycleSelf() {
		Debug.Log("THIS FUNCTION MUST BE OVERRIDDEN!");
	}

	public virtual void Activate(float inHeight, float inAngle, float inRelativeHVel, float inHSpeed, float inVSpeed, ColorID inColor, 
	                             float inGrowthRate, float inDuration) {

	}

	public virtual void Activate(float inHeight, float inAngle, float inRelativeHVel, float inHSpeed, float inVSpeed, ColorID inColor,
	                             bool isBurst, float inExplosiveScale, float inDuration) {

	}

	public virtual void Activate(float inHeight, float inAngle, float inHSpeed, float inVSpeed, ColorID inColor) {


		// Cancels the lifespan and trail coroutines left over from this pooled object's previous
		// flight.
		StopAllCoroutines();
		if (inHSpeed < 0)
		{
			this.direction = Direction.LEFT;
			// A negative speed mirrors whatever z scale the object already has, while a positive
			// speed keeps it, so the final sign depends on the incoming scale.
			transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, -1 * transform.localScale.z);
		}
		else
		{
			this.direction = Direction.RIGHT;
			transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, 1 * transform.localScale.z);
		}

		// Trails are stopped and cleared so particles from the last flight don't streak to the new
		// start position.
		for (int i = 0; i < this.m_particleTrails.Length; i++)
		{
			m_particleTrails[i].Stop();
			m_particleTrails[i].enableEmission = false;
			m_particleTrails[i].Clear();
		}

		isCollision = false;
		angle = inAngle;
		hSpeed = inHSpeed;
		vSpeed = inVSpeed;
		// The renderer must be fetched before SetColor, because SetMaterial writes to it.
		m_MeshRenderer = GetComponent<MeshRenderer>();
		transform.rotation = Quaternion.AngleAxis(-angle, Vector3.up);
		transform.position = Math.anglePosition(angle, inHeight);
		SetColor(inColor);

		StartCoroutine(StartTrail());
		frozen = false;
		// Started by name to match StopCoroutine("destroy") in AdjustPosition.
		StartCoroutine("destroy");
	}

	/// <summary>
	/// Runs the same reset and launch sequence as the overload above.
	/// </summary>
	public virtual void Activate(float inHeight, float inAngle, float inRelativeHVel, float inHSpeed, float inVSpeed, ColorID inColor) {

		StopAllCoroutines();
		if (inHSpeed < 0)
		{
			this.direction = Direction.LEFT;
			transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, -1 * transform.localScale.z);
		}
		else
		{
			this.direction = Direction.RIGHT;
			transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, 1 * transform.localScale.z);
		}

		for (int i = 0; i < this.m_particleTrails.Length; i++)
		{
			m_particleTrails[i].Stop();
			m_particleTrails[i].enableEmission = false;
			m_particleTrails[i].Clear();
		}

		isCollision = false;
		angle = inAngle;
		hSpeed = inHSpeed;
		vSpeed = inVSpeed;
		m_MeshRenderer = GetComponent<MeshRenderer>();
		transform.rotation = Quaternion.AngleAxis(-angle, Vector3.up);
		transform.position = Math.anglePosition(angle, inHeight);
		SetColor(inColor);
		
		StartCoroutine(StartTrail());
		frozen = false;
		StartCoroutine("destroy");
	}

	/// <summary>
	/// Waits 0.025 s after launch, then pre-simulates each trail by 0.5 s so it appears already
	/// formed instead of growing from nothing.
	/// </summary>
	private IEnumerator StartTrail() {
		yield return new WaitForSeconds(0.025f);
		for (int i = 0; i < this.m_particleTrails.Length; i++)
		{
			m_particleTrails[i].Clear();
			m_particleTrails[i].Simulate(0.5f);
			m_particleTrails[i].enableEmission = true;
			m_particleTrails[i].Play();
		}
	}

	public void SetNode(Node n) {
		myNode = n;
	}

	public virtual void SetColor(ColorID color) {
		this.type = color;
		SetMaterial(color);
	}

	protected virtual void SetMaterial(ColorID color)
	{
		switch (color)
		{
		case ColorID.RED:
			m_MeshRenderer.material = MaterialManager.instance.GenericRed;

			// Trail materials are only swapped when there are exactly two trails; otherwise the
			// trails keep their current materials.
			if (m_particleTrails.Length == 2)
			{
				m_particleTrails[0].GetComponent<Renderer>().material = MaterialManager.instance.m_RedProjTrail1;
				m_particleTrails[1].GetComponent<Renderer>().material = MaterialManager.instance.m_RedProjTrail2;
			}
			
			break;
		case ColorID.BLUE:
			m_MeshRenderer.material = MaterialManager.instance.GenericBlue;

			if (m_particleTrails.Length == 2)
			{
				m_particleTrails[0].GetComponent<Renderer>().material = MaterialManager.instance.m_BlueProjTrail1;
				m_particleTrails[1].GetComponent<Renderer>().material = MaterialManager.instance.m_BlueProjTrail2;
			}
			
			break;
		// Any other color only logs, leaving the previous material in place.
		default:
			Debug.Log("Invalid color passed to NDoulProj.SetMaterial: " + color);
			break;
		}
		
	}

	[PunRPC]
	public virtual void AdjustPosition(float inTime) {
		// Moves the shot forward by the time since inTime and restarts its lifespan timer shortened
		// by the same, for this use only. For example, sent at 10.0 and received at 10.1 advances it
		// 0.1 seconds.
		float timeDif = Time.time - inTime;
		// StartCoroutine runs destroy up to its first yield right away, so WaitForSeconds captures
		// the shortened value before the next lines restore it. For example, lifespan 2 and
		// timeDif 0.1 give a 1.9 s wait while lifespan stays 2.
		lifespan -= timeDif;
		StopCoroutine("destroy");
		StartCoroutine("destroy");
		lifespan += timeDif;
		// Calls projUpdate without a null check, unlike Update.
		projUpdate(timeDif);
	}

	[PunRPC]
	public void RPCSetActive(bool inActive) {
		gameObject.SetActive(inActive);
	}

	/// <summary>
	/// This id identifies the projectile in the network RPCs that subclasses send.
	/// </summary>
	public void SetObjectId(int inId) {
		m_objectId = inId;
	}

	public int GetObjectId() {
		return this.m_objectId;
	}

	public virtual void CollideWithOther() {
		Debug.Log("THIS FUNCTION MUST BE OVERRIDDEN!");
	}
}
