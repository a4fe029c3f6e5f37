/*
 * Moves a pooled coin around a ring by angle and height, changing its per-frame behaviour by
 * assigning the seekUpdate delegate that Update calls. Activate places the coin and starts one of
 * two paths. In the first, it drifts freely in MainUpdate until a living player comes within
 * range, then switches to SeekUpdate. In the second, it drifts for half a second without checks
 * and then homes on the player opposite the source colour. SeekUpdate steers toward focus and
 * returns to drifting when focus dies, and a ten-second timer or a networked player collision
 * recycles the coin into CoinFactory.
 */
using UnityEngine;
using System.Collections;

public class _Coin : MonoBehaviour {
	private const float rotSpeed = 200f;
	delegate void Seek();

	private const float curveHeightBase = 1.5f;

	public _Player p1;
	public _Player p2;
	public _Player focus;
	private float angle;
	private float focusAng;
	private float rotationsVal;
	public float yLerp;
	private float hSpeed;
	private float vSpeed;
	private float spawnSpeedX;
	private float spawnSpeedY;
	public float distP1;
	public float distP2;
	
	/// <summary>
	/// Current per-frame behaviour. It is assigned only by Activate, the state methods and recycle,
	/// so a coin must be activated before its first Update.
	/// </summary>
	private Seek seekUpdate;

	public Node m_Node;
	private Node net_Node;

	private PhotonView m_photonView;

	void Awake() {
		this.gameObject.layer = 16;
		hSpeed = 30f;
		vSpeed = 3.5f;

		rotAngle = 0f;
		sinTime = 0f;
		curveHeight = 1f;
		curveSpeed = 5f;
	}

	public void Delete() {
		print("Delete Coin");
		StopAllCoroutines();
		this.gameObject.SetActive(false);
		Destroy(this.gameObject);
	}

	public void RotateBody() {
		// Spins 200 degrees per second. The modulo keeps the Euler value under 360, while rotAngle
		// itself keeps growing.
		rotAngle = rotAngle + rotSpeed*Time.deltaTime;
		this.transform.localEulerAngles = new Vector3(0f, rotAngle%360f, 0f);
	}

	public void RPCSyncPosition(float inX, float inY, float inZ) {
		this.transform.position = new Vector3(inX, inY, inZ);
	}
    public void RPCSyncRandVelocity(float inX, float inY) {
		spawnSpeedX = inX;
		spawnSpeedY = inY;
	}

  void Update() {
    seekUpdate();
    RotateBody();
  }

    void DeadUpdate() {}
		float rotAngle;

		void FloatUpdate() {
			sinTime = sinTime + Time.deltaTime*curveSpeed;
			transform.position = Math.anglePosition(angle, transform.position.y - Mathf.Sin(sinTime)*Time.deltaTime*curveHeight);
		}

	void MainUpdate() {
		SeekCheck();
		// Spawn speeds decay toward zero by 0.5 per second, so a horizontal speed of 2 stops
		// adding drift after 4 seconds.
		spawnSpeedX = Mathf.MoveTowards(spawnSpeedX, 0f, Time.deltaTime*0.5f);
		angle = angle + spawnSpeedX*Time.deltaTime;
		transform.rotation = Quaternion.AngleAxis(-angle, Vector3.up);
		transform.position = Math.anglePosition(angle, yLerp);

		spawnSpeedY = Mathf.MoveTowards(spawnSpeedY, 0f, Time.deltaTime*0.5f);
		yLerp = yLerp + spawnSpeedY * Time.deltaTime;
		// The bounds are checked after moving, so yLerp can pass the 1 to 10 band by one frame's
		// step before the vertical speed reverses.
		if(yLerp > 10f || yLerp < 1f) {
			spawnSpeedY = spawnSpeedY*-1;
		}
	}

	void NoSeekCheckUpdate() {

		spawnSpeedX = Mathf.MoveTowards(spawnSpeedX, 0f, Time.deltaTime*0.5f);
		angle = angle + spawnSpeedX * Time.deltaTime;
		transform.rotation = Quaternion.AngleAxis(-angle, Vector3.up);
		transform.position = Math.anglePosition(angle, yLerp);

		spawnSpeedY = Mathf.MoveTowards(spawnSpeedY, 0f, Time.deltaTime*0.5f);
		yLerp = yLerp + spawnSpeedY * Time.deltaTime;
		if(yLerp > 10f || yLerp < 1f) {
			spawnSpeedY = spawnSpeedY*-1;
		}
	}

	void FloatCheck() {
		if(Mathf.Abs (spawnSpeedX) < 0.05f) {
			seekUpdate = FloatUpdate;
		}
	}

	void SeekCheck() {
		if(!p1.isDead) { distP1 = Math.nonSqrtMag(p1.transform.position, this.transform.position); }
		if(!p2.isDead) { distP2 = Math.nonSqrtMag(p2.transform.position, this.transform.position); }

		// A player is chosen only under the 100 threshold, and ties go to p1. A dead player's
		// distance is not recomputed and keeps its last value.
		if(distP1 < 100.0f && distP1 <= distP2) {
			focus = p1;
			SeekDirection();
			seekUpdate = SeekUpdate;
		}
		else if(distP2 < 100.0f) {
			focus = p2;
			SeekDirection();
			seekUpdate = SeekUpdate;
		}
	}


	void SeekUpdate() {
		yLerp = Mathf.Lerp(this.transform.position.y, focus.transform.position.y, vSpeed*Time.deltaTime);
		angle = (int)direction*hSpeed*Time.deltaTime+angle;
		angle = Math.clampAngle(angle);

		transform.position = Math.anglePosition(angle, yLerp);
		SeekDirection();
		FocusDeadCheck();
	}

    /// <summary>
    /// Picks LEFT or RIGHT from the gap to focus.angle and flips the choice when the direct gap is
    /// over 180. At angle 10 with focus at 350, the gap is 340, so LEFT is set. Equal angles keep
    /// the previous direction.
    /// </summary>
    public void SeekDirection() {
		if(angle < focus.angle) {
			if(focus.angle - angle > 180f) {
				direction = Direction.LEFT;
			}else{
				direction = Direction.RIGHT;
			}
		}else if(angle > focus.angle) {
			if(angle - focus.angle > 180f) {
				direction = Direction.RIGHT;
			}else{
				direction = Direction.LEFT;
			}
		}
	}

	void FocusDeadCheck() {
		if(focus.isDead) {
			seekUpdate = MainUpdate;
		}

		// Setting both distances to 1000 means a player who is dead at the next SeekCheck stays
		// above the 100 threshold and is not picked.
		distP1 = 1000f;
		distP2 = 1000f;
	}

	public void Activate(float inHeight, float inAngle, float inSpeedX, float inSpeedY) {
		isCollision = false;
		angle = inAngle;
		angle = Math.clampAngle(angle);
		yLerp = inHeight;
		spawnSpeedX = inSpeedX;
		spawnSpeedY = inSpeedY;

		transform.position = Math.anglePosition(angle, yLerp);
		seekUpdate = MainUpdate;

		p1 = GameplayController.instance.GetP1();
		p2 = GameplayController.instance.GetP2();

        StartCoroutine("destroy");
	}

	IEnumerator DelaySeek() {
		yield return new WaitForSeconds(.5f);
		seekUpdate = SeekUpdate;
	}

	public void Activate(ColorID sourcesColor, float inHeight, float inAngle, float inSpeedX, float inSpeedY) {
		isCollision = false;
		angle = inAngle;
		angle = Math.clampAngle(angle);
		yLerp = inHeight;
		spawnSpeedX = inSpeedX;
		spawnSpeedY = inSpeedY;

		transform.position = Math.anglePosition(angle, yLerp);
		
		p1 = GameplayController.instance.GetP1();
		p2 = GameplayController.instance.GetP2();

		// A RED source sends the coin toward p2 and a BLUE source toward p1. Any other colour
		// leaves focus unchanged.
		if(sourcesColor == ColorID.RED) {
			focus = p2;
		}else if(sourcesColor == ColorID.BLUE) {
			focus = p1;
		}
		seekUpdate = NoSeekCheckUpdate;

		StartCoroutine(DelaySeek());
		StartCoroutine("destroy");
	}

	bool isCollision;
	Direction direction;
  public void Collision() {
		// Reports the hit to all clients by the network node id, so SetNetNode must have run
		// first.
		CoinNetworkController.instance.GetPhotonView().RPC("CollidePlayer", PhotonTargets.All, net_Node.id);
  }

	public void CollideWithPlayer() {
			// Stopping coroutines first cancels the pending ten-second destroy timer, so recycle
			// does not run a second time.
			StopAllCoroutines();
			SoundManager.instance.pv_sound.RPC("PlayCoin", PhotonTargets.All);
			recycle();
	}

	float sinTime;
	float curveHeight;
	float curveSpeed;
	
  IEnumerator destroy() {
    yield return new WaitForSeconds(10.0f);

    StopAllCoroutines();
    recycle();
  }


	/// <summary>
	/// Parks the coin in DeadUpdate at the origin before pooling, so it stays idle until Activate
	/// assigns a new state.
	/// </summary>
	void recycle() {
		seekUpdate = DeadUpdate;
		transform.position = Vector3.zero;

		CoinFactory.instance.ReturnCoinToFactory(this);
		this.gameObject.SetActive(false);
	}


	public void SetNode(Node n) { m_Node = n; }
		public void SetNetNode(Node _node) {
		net_Node = _node;
	}

	public Node GetNetNode() {
		return net_Node;
	}

	public void SetPlayers(_Player _p1, _Player _p2) {
		p1 = _p1;
		p2 = _p2;
	}
}
