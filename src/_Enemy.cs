/*
 * Base behaviour for a pooled enemy that travels around a ring by angle. Its movement lives in the
 * myUpdate delegate, which Update calls each frame and which is swapped out for freezing or
 * blast-off. Activate resets state, sets colour, position and lifespan, adds the enemy's weight to
 * TugController and starts a timer that first fades the enemy and then destroys it. Hits, poison
 * ticks and bursts all pass through IfHealthZero, which drops coins, spends a life and either
 * destroys the enemy or calls switchPlanes. Colour decides the layer, focus player, material and
 * owning client, and owner-only work is broadcast as Photon RPCs.
 */
using UnityEngine;
using System.Collections;

public class _Enemy : MonoBehaviour {
	public delegate void EnemyUpdate();
	public delegate void SetMat();
	public delegate void _SwitchPlanes(Node n, ColorID color);
	public delegate void Recycle(Node n, ColorID color);
	public delegate void FadeProtocol();
	public delegate void HitStunColor();
	public delegate void RotationUpdate();
	public delegate void ProperUpdate();

	/// <summary>
	/// Poison deals 4 damage every 0.5 seconds and stops once 20 has been dealt, which is five
	/// ticks over 2.5 seconds.
	/// </summary>
	private const float POISON_DAMAGE_TOTAL = 20f;

	protected EnemyID myId;
	public _Player focus;

	private int m_objectId;
	protected EnemySpawner mySpawner;
	public Animation animate;

	public SkinnedMeshRenderer myMeshRender;

	public int health;
	public int personalHealth;
	public float lifespan;

	public float angle;

	public float hSpeed;
	public float vSpeed;

	public Direction dir;
	public ColorID type;
	
	public int numLives;
	public int expValue;

	protected int m_weight;


	/// <summary>
	/// Keeps Destroy from running twice, for example when the lifespan timer and a hit both end the
	/// enemy. SetLifeSpan clears it.
	/// </summary>
	private bool isDestroy;

	public bool poisoned;
	private float poisonDamageTaken;

	public bool frozen;

  public bool isInvul;

  protected float rotationsVal;
  protected float prevAngle;
  protected float focusAng;
	public EnemyUpdate myUpdate;
	/// <summary>
	/// Holds the movement update while frozen, so that ThawOut and PreDestroy can restore it.
	/// </summary>
	public EnemyUpdate tempUpdate;

	public Recycle recycle;
	public SetMat setMat;
	public _SwitchPlanes switchPlanes;
	public FadeProtocol fadeProtocol;
	public HitStunColor hitStunColor;
	public RotationUpdate rotUpdate;

	public ProperUpdate properUpdate;


	public Node myNode;
	public Node sNode;
	private float timeStampDelta = 0;

	private PhotonView tug_photonView;

	public PhotonView eController_photonView;

  public GameObject poisonedEffect;
  public GameObject chainedEffect;
  public GameObject rtbEffect;
  public GameObject btrEffect;

	protected virtual void Awake() {
		myUpdate = DefaultUpdate;
		properUpdate = IsMineUpdate;
		hSpeed = 20f;
		setMat = null;
		vSpeed = 0f;
		m_weight = 0;
	}

	public void Delete() {
		StopAllCoroutines();
		Destroy(this.gameObject);
	}

    void Update() {
        myUpdate();
    }

		void IsMineUpdate() {
      myUpdate();
		}

        void NetUpdate() {}

      /// <summary>
      /// Chooses whether properUpdate runs myUpdate or does nothing. Update itself calls myUpdate
      /// directly.
      /// </summary>
      public void InControl(bool inControl) {
          if(inControl) { properUpdate = IsMineUpdate; }
          else { properUpdate = NetUpdate; }
      }

	/// <summary>
	/// Adds the weight, negated for BLUE: a weight of 3 adds 3 for RED and -3 for BLUE. Online,
	/// only the owner sends the RPC, so each client adds the weight once.
	/// </summary>
	void UpdateGlobalWeight() {
		int modifier = 1;
		if(type == ColorID.BLUE) { modifier = -1; }

		if(networkMode == Network.Offline) {
			TugController.instance.AddEnemyWeight(m_weight*modifier);
		}else if(isMine()) {
			tug_photonView.RPC("AddEnemyWeight", PhotonTargets.All, m_weight*modifier);
		}
	}

	/// <summary>
	/// Uses the same sign rule as UpdateGlobalWeight with the current type, so it cancels an add
	/// only if the colour has not changed since.
	/// </summary>
	void RemoveGlobalWeight() {
		int modifier = 1;
		if(type == ColorID.BLUE) { modifier = -1; }

		if(networkMode == Network.Offline) {
			TugController.instance.AddEnemyWeight(-m_weight*modifier);
		}else if(isMine()) {
			tug_photonView.RPC("AddEnemyWeight", PhotonTargets.All, -m_weight*modifier);
		}
	}

	//to be called before the head toggles to its head  args
	public void PreDestroy() {
    
    // If the enemy is frozen, myUpdate is restored from tempUpdate so the pooled enemy does not
    // keep FreezeUpdate.
    TurnOffSwitchEffect();
		StopAllCoroutines();
		poisonReset();
		if(frozen) {
			chainedEffect.SetActive(false);
			frozen = false;
			if(animate != null) { animate.enabled = true; }

			myUpdate = tempUpdate;
		}
		RemoveGlobalWeight();
	}


	public void Destroy() {
		if(isDestroy == false) {
			isDestroy = true;
			// The death sound plays only when no lives remain, and particles spawn only on the
			// master client.
			if(numLives <= 0) {
				SoundManager.instance.pv_sound.RPC("PlayEnemyDeath", PhotonTargets.All);
				if(PhotonNetwork.isMasterClient) {
					ParticleFactory.instance.SpawnEnemyDeathParticleEffect(true, transform.position.x, transform.position.y, transform.position.z, ColorID.BLUE, 1f, false, true);
				}
			}

			StopAllCoroutines();
			if(GameplayController.instance.IsPlayer1() && mySpawner != null) {
				mySpawner.removeFromList(myNode);
				mySpawner = null;
			}

			EnemyFactory.instance.ReturnEnemyToFactory(this);
			// Re-enables the collider that StartBlastOff disables and resets the transform, so the
			// pooled object is ready for reuse.
			EnableCollision();
			transform.position = new Vector3(0f, 0f, 0f);
			transform.rotation = new Quaternion(0f, 0f, 0f, 1f);
			this.gameObject.SetActive(false);
		}
	}

	public void CleanUp() {
		StopAllCoroutines();
		this.gameObject.SetActive(false);
		EnemyFactory.instance.ReturnEnemyToFactory(this);
	}

	//To Be Called when enemy offscreen
	public void TurnOff() {
		// Removes the tug weight but does not return the enemy to EnemyFactory.
		RemoveGlobalWeight();
		transform.position = new Vector3(0f, 0f, 0f);
		this.gameObject.SetActive(false);
	}

	private void DefaultUpdate() {
		// Moves hSpeed degrees per second, signed by dir, at the current height. With hSpeed 20
		// that is 20 degrees a second.
		angle = (int)dir*hSpeed*Time.deltaTime+angle;
		transform.position = Math.anglePosition(angle, transform.position.y);
		transform.rotation = Quaternion.AngleAxis(-angle, Vector3.up);
	}


	//starts the self destruction process
	IEnumerator destroy() {
		// Fades during the last 0.75 seconds, so with a lifespan of 10 the fade runs from 9.25 to
		// 10.
		yield return new WaitForSeconds(lifespan - 0.75f);

		StartFading();
		StartCoroutine(destroyRoutine());//the second half
	}

	IEnumerator destroyRoutine() {
		yield return new WaitForSeconds(0.75f);

		PreDestroy();
		Destroy();
	}


	//main hit function
	public void Hit(int damage) {
		if(GameObjectExtensions.GetActive(gameObject)) {
			health = health - damage;
			StartCoroutine("hitStunDuration");
			StartCoroutine("hitStunColorDuration");
			SoundManager.instance.pv_sound.RPC("PlayShotHit", PhotonTargets.All);
			IfHealthZero();
		}
	}

	public bool IfHealthZero() {
		if(health <= 0) {
			//coins are created the moment enemy is killed
			if(isMine() || networkMode == Network.Offline) {
					CoinFactory.instance.SpawnXCoins(type, expValue, transform.position.y, Math.normalizeAngle(angle));
			}
			poisonReset();
			numLives = numLives - 1;
			if(numLives <= 0) {
				PreDestroy();
				Destroy();
			}else{
				// switchPlanes must be assigned before an enemy with lives left reaches zero
				// health.
				switchPlanes(myNode, type);
			}
			return true;
		}else{
			return false;
		}
	}



	/****** POISON EFFECT ***************/
	public void isPoisoned(bool p) {
		// A second poisoning is ignored. Passing false leaves poisoned false, so poisonedState
		// stops at its first tick.
		if(poisoned == false) {
			poisoned = p;
			poisonDamageTaken = 0f;

			StartCoroutine("hitStunDuration");
			StartCoroutine("hitStunColorDuration");
      SoundManager.instance.pv_sound.RPC("PlayShotHit", PhotonTargets.All);
      poisonedEffect.SetActive(true);

			health = health;

			// Ticking starts only if the enemy survives the immediate health check.
			if(!IfHealthZero()) { StartCoroutine("poisonedState");}
		}
	}

	IEnumerator poisonedState() {
		yield return new WaitForSeconds(0.5f);
		if(poisoned) {
			health = health - 4;
			// A tick counts toward the total only if it did not kill. At 20, the reset is sent to
			// all clients by object id instead of ticking again.
			if(!IfHealthZero()) {
				poisonDamageTaken = poisonDamageTaken + 4;
				if(poisonDamageTaken >= POISON_DAMAGE_TOTAL) {
					EnemyNetworkController.instance.GetPhotonView().RPC("PoisonReset", PhotonTargets.All, GetObjectId());
				}else if(gameObject.activeSelf && poisoned) {
					StartCoroutine("poisonedState");
				}
			}
		}
	}

	public void poisonReset() {
		StopCoroutine(poisonedState());
		StopCoroutine(hitStunColorDuration());
		poisonedEffect.SetActive(false);
		poisoned = false;
		poisonDamageTaken = 0f;
	}

	/************************************/


	/******** ROTATION VALUES **********/
	public void normalRotation() {
		transform.rotation = Quaternion.AngleAxis(-angle, Vector3.up);
	}

	public void hitStun() {
		// Shakes the facing by up to 20 degrees on each call while hit stun lasts.
		transform.rotation = Quaternion.AngleAxis(-angle + Random.Range(-20f, 20f), Vector3.up);
	}
	/**********************************/

	//this is for the hit stun
	IEnumerator hitStunDuration() {
		rotUpdate = hitStun;

		yield return new WaitForSeconds(0.5f);

		rotUpdate = normalRotation;
	}

	IEnumerator hitStunColorDuration() {
		hitStunColor();

		yield return new WaitForSeconds(0.5f);

		// Uses the current type, so a colour change during the stun is kept.
		SetMaterial(type);
	}


	public void SwitchPlanes() {
		Debug.Log("switch: " + type);
		health = personalHealth;
		SoundManager.instance.PlayPlaneSwitch();
		if(type == ColorID.BLUE) {
      btrEffect.GetComponent<ParticleSystem>().Play();
			SetColor(ColorID.RED);
		}else if(type == ColorID.RED) {
      rtbEffect.GetComponent<ParticleSystem>().Play();
			SetColor(ColorID.BLUE);
		}
		// Re-aims toward the new colour's focus player, except for HEAD enemies.
		if(myId != EnemyID.HEAD) { SeekDirection(); }
		// Runs after SetColor, so the weight is added with the new colour's sign.
		UpdateGlobalWeight();
		UpdateGlobalWeight();
		if(GetComponent<swordDjinn>() != null) {
			GetComponent<swordDjinn> ().SetDjinnLayer ();
		}
	}

  void TurnOffSwitchEffect() {
   btrEffect.GetComponent<ParticleSystem>().Stop();
   rtbEffect.GetComponent<ParticleSystem>().Stop();
  }
  
  public void SeekDirection() {
  	// At angle 350 with focus at 10, the gap is 340, which is over 180, so RIGHT is set. Equal
  	// angles leave dir unchanged.
  	if(angle < focus.angle) {
  		if(focus.angle - angle > 180) {
  			SetDirection(Direction.LEFT);
  		}else{
  			SetDirection(Direction.RIGHT);
  		}
  	}else if(angle > focus.angle) {
  		if(angle - focus.angle > 180) {
  			SetDirection(Direction.RIGHT);
  		}else{
  			SetDirection(Direction.LEFT);
  		}
  	}
  }

  public void DirectionCheck() {
    // An unchanged angle counts as RIGHT.
    if(prevAngle > angle) {
      SetDirection(Direction.LEFT);
    }
    else {
      SetDirection(Direction.RIGHT);
    }
    prevAngle = angle;
  }

  /// <summary>
  /// focusAng is focus.angle with rotationsVal removed. The branches shift angle by 360 or 720 to
  /// compare it on the same turn, then rotationsVal is added back. For example, with focusAng 10
  /// and angle 350 the difference is 340, so angle becomes -10.
  /// </summary>
  public void AdjustAngleToFocus() {
    if(angle > 360) {
      angle = angle - Math.adjustAngleForRotations(angle);
    }
    else if(angle < 0) {
      angle = angle + Math.adjustAngleForRotations(Mathf.Abs(angle)); 
      angle = 360 + angle;
    }

    rotationsVal = Math.adjustAngleForRotations(focus.angle);
    focusAng = focus.angle - rotationsVal;

    if(focusAng >= 0) {
      if(Math.isBetween(focusAng, 0, 180)) {
        if(angle - focusAng > 180) { angle = angle - 360; }
      }
      else if(Math.isBetween(focusAng, 180, 360)) {
        if(focusAng - angle > 180) { angle = angle + 360; }
      }
    }
    else if(focusAng < 0) {
      if(Math.isBetween(focusAng, -180, 0)) {
        if(360+focusAng - angle < 180) { angle = angle - 360; }
      }
      else if(Math.isBetween(focusAng, -360, -180)) {
        if(angle - (360 + focusAng) < 180) { angle = angle - 360; }
        else if(angle + (360 + focusAng) > 180) { angle = angle - 720; }
      }
    }

    angle = angle + rotationsVal;
  }

  ///**** EnemySpawner Methods Here
  public void SetPosition(float ang, float height) {
  	angle = Math.clampAngle(ang);
  	transform.position = Math.anglePosition(angle, height);
  }

  public void SetDirection(Direction d) {
  	dir = d;
  	// The integer value of dir that signs movement also becomes the x and z scale.
  	transform.localScale = new Vector3((int)dir, transform.localScale.y, (int)dir);
  }

  public void SetColor(ColorID color) {
  	type = color;

  	// RED enemies use layer 12 and chase p2, and BLUE enemies use layer 13 and chase p1. Any other
  	// colour keeps its layer and focus.
  	if(type == ColorID.RED) {
  		gameObject.layer = 12;
  		focus = GameplayController.instance.GetP2();
  	}else if(type == ColorID.BLUE) {
  		gameObject.layer = 13;
  		focus = GameplayController.instance.GetP1();
  	}
  	SetMaterial(type);
  }

	protected virtual void SetMaterial(ColorID color) {}
	protected virtual void SetFadeMaterial(ColorID color) {}
	public void NoFading() {}
	public void IsFading() {
		if(myMeshRender.material.HasProperty("_Color")) {
			// MoveTowards limits the step to 1.5 per second of four-component distance. Opaque
			// white to transparent white is a distance of 1, covered in about 0.67 seconds, inside
			// the 0.75 second fade.
			myMeshRender.materials[0].color = Vector4.MoveTowards(myMeshRender.materials[0].color, new Vector4(1f, 1f, 1f, 0f), Time.deltaTime*1.5f);
		}
	}

	public void SetLifeSpan(float _lifespan) {
		isDestroy = false;
		lifespan = _lifespan;
	}

	public void SetNode(Node n) { myNode = n; }

	public void SetNumLives(int l) {
		numLives = l;
	}

  public virtual void Activate(float inStartHeight = 0f, float inAng = 0f, Direction inDirection = Direction.LEFT, ColorID inColor = ColorID.BLUE
	, float inLifespan = 0, int inNumLives =0, int inHealth = 0, float inHSpeed = 1, float inVSpeed = 1) {
		// Set first because UpdateGlobalWeight at the end reads networkMode and tug_photonView.
		networkMode = GameplayController.instance.GetNetworkMode();

		isDestroy = false;
		fadeProtocol = NoFading;
    	tug_photonView = TugController.instance.m_photonView;
		eController_photonView = EnemyNetworkController.instance.GetPhotonView();

    poisoned = false;
    isInvul = false;
    health = inHealth;
    personalHealth = inHealth;

    hSpeed = inHSpeed;
    vSpeed = inVSpeed;

		SetDirection (inDirection);
		SetColor (inColor);
		SetPosition (inAng, inStartHeight);
		SetMaterial (inColor);
		SetLifeSpan(inLifespan);
		SetNumLives(inNumLives);
		UpdateGlobalWeight();
		StartCoroutine(destroy());
  }

  protected virtual void StartFading() {
	SetFadeMaterial(type);
		fadeProtocol = IsFading;
  }


	/******** NETWORK RELATED ********/
	protected virtual void updateForPing() {
		// Extrapolates by the ping in milliseconds times 0.001: with a ping of 100 and hSpeed 20,
		// angle moves 2 degrees. rotUpdate must be assigned.
		angle = (int)dir*hSpeed*PhotonNetwork.GetPing()*0.001f + angle;
		transform.position = Math.anglePosition(angle, transform.position.y);
		rotUpdate();
	}

  public void Deactivate() {
    EnemyFactory.instance.ReturnEnemyToFactory(this);
    // Makes the z scale positive again after SetDirection may have set it from a negative dir.
    transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, Mathf.Abs(transform.localScale.z));
    this.gameObject.SetActive(false);
  }

	/*************** Ksethbome ***************/
	public void HitKSethBurst() {
		EnemyNetworkController.instance.GetPhotonView().RPC("KsethBurstHit", PhotonTargets.All, GetObjectId());
	}	
	public void RPC_KsethBurstEffect() {
		// Drops coins only on the owner, as IfHealthZero does, then switches planes without
		// spending a life.
		if(isMine() || networkMode == Network.Offline) {
			CoinFactory.instance.SpawnXCoins(type, expValue, transform.position.y, Math.normalizeAngle(angle));
		}
		switchPlanes(myNode, type);
	}
	/****************************************/

	/*************** NVether Doubl ***************/
	public void HitNDoulBurst() {
		EnemyNetworkController.instance.GetPhotonView().RPC("NdoulBurstHit", PhotonTargets.All, GetObjectId());
	}	
	public void RPC_NDoulBurstEffect() {
		// Zeroing both values forces IfHealthZero to destroy the enemy whatever lives remain;
		// numLives ends at -1.
		numLives = 0;
		health = 0;
		IfHealthZero();
	}
	/****************************************/

	public void HitUnchainedBurst() {
		EnemyNetworkController.instance.GetPhotonView().RPC("UnchainedBurstHit", PhotonTargets.All, GetObjectId());
	}
    
    public void RPC_UnchainedBurstEffect() {
        Freeze();
    }

    public void FreezeUpdate() {}

    public IEnumerator frozenState() {
        yield return new WaitForSeconds(3f);

        ThawOut();
    }

    /// <summary>
    /// A repeat freeze only restarts the three-second timer, so tempUpdate keeps the pre-freeze
    /// update rather than FreezeUpdate.
    /// </summary>
    public virtual void Freeze() {
        if(frozen == false) {
            chainedEffect.SetActive(true);

            tempUpdate = myUpdate;
            myUpdate = FreezeUpdate;
            frozen = true;

        		if(animate != null) { animate.enabled = false; }

            StartCoroutine("frozenState");
        }
        else if(frozen == true) {
            StopCoroutine("frozenState");

            StartCoroutine("frozenState");
        }
    }

    public virtual void ThawOut() {
        chainedEffect.SetActive(false);

        if(animate != null) { animate.enabled = true; }

        frozen = false;
        myUpdate = tempUpdate;
    }
	/**********************************/
	/******* EnemySpawner Methods ****************/
	public void SetSpawner(EnemySpawner eS) { mySpawner = eS; }
	public void SetSNode(Node s) { sNode = s; }
	/************************************************************/

  public EnemyID GetID() {
	  return myId;
  }
  
  public void RPCAssertStatus(int inAngle, int inHeight, int inColor) {
  	// Unlike SetColor, this leaves the layer, focus and material unchanged.
  	type = (ColorID) inColor;
  	angle = Math.clampAngle(inAngle);
  	transform.position = Math.anglePosition(angle, inHeight);
  }

  public void RPCSpawnCoins() {
  	CoinFactory.instance.SpawnXCoins(type, expValue, transform.position.y, Math.normalizeAngle(angle));
  }
	
	public bool NetworkCheck() {
		return true;
	}

	public void SetObjectId(int inId) {
		m_objectId = inId;
	}

	public int GetObjectId() {
		return m_objectId;
	}

	public bool isMine() {
		// BLUE enemies belong to player 1's client and RED to player 2's. Offline, every enemy
		// counts as local.
		if(type == ColorID.BLUE && GameplayController.instance.IsPlayer1()) { return true; }
		else if(type == ColorID.RED && GameplayController.instance.IsPlayer2()) { return true; }
		else if(GameplayController.instance.GetNetworkMode() == Network.Offline) { return true; }
		return false;
	}

	public void EnableCollision() {
		GetComponent<BoxCollider>().enabled = true;
	}

	public void DisableCollision() {
		GetComponent<BoxCollider>().enabled = false;
	}

	float flyX;
	float flyZ;
	Network networkMode;
	public void StartBlastOff() {
		// PreDestroy runs first so weight and effects are cleared before the 0.4 second flight.
		PreDestroy();
		DisableCollision();
		// The horizontal velocity points toward the vertical axis through the origin, scaled by
		// 0.8 to 1.2, so enemies farther out move faster.
		flyX = -transform.position.x*Random.Range(0.8f, 1.2f);
		flyZ = -transform.position.z*Random.Range(0.8f, 1.2f);
		StartCoroutine(BlastOffDuration());
		myUpdate = FlyAwayUpdate;
	}

	public IEnumerator BlastOffDuration() {
		yield return new WaitForSeconds(0.4f);
		Destroy();
	}

	public void FlyAwayUpdate() {
		// Climbs or drops at 10 units per second, signed by dir, while tumbling.
		transform.position = new Vector3(transform.position.x + Time.deltaTime*flyX, transform.position.y+Time.deltaTime*10*(int)dir, transform.position.z+Time.deltaTime*flyZ);
		transform.localEulerAngles = transform.localEulerAngles + new Vector3(50f*Time.deltaTime, -400f*Time.deltaTime, -50f*Time.deltaTime);
	}


}
