/*
 * A lamp enemy that circles the ring while chasing its focus both in height and around the ring.
 * Each frame SeekerLampUpdate moves the height toward the focus's height and the angle by hSpeed
 * in the current direction, calling SeekDirection once the angle gap passes 5. When the focus dies
 * it switches to SeekerDirectionUpdate, which keeps circling at a fixed height until the focus is
 * alive again. Both switches send the position to all clients when isMine() is true, and
 * updateForPing replays one step covering the network ping.
 */
using UnityEngine;

/* Seeker Lamp Enemy. Primary behavior is to match players vertical progress, 
 * while also trying to stay on the same plane. There is also a "horizontalLamp"
 * that has the same behavior in the horizontal plane. The goal of this lamp
 * is to provide a "coverage" for the player, and generally should be positioned above or below 
 * a horizontal lamp to achieve this effect. Also, lamps will rotate until they are facing the player.
 */

public class seekerLamp : _Enemy
{
    private float yLerp;

    private float tmpHSpeed;

    private float tmpVSpeed;

    protected override void Awake()
    {
        myMeshRender = transform.GetChild(0).GetChild(0).GetComponent<SkinnedMeshRenderer>();
        animate = transform.GetChild(0).GetComponent<Animation>();
        myUpdate = SeekerLampUpdate;
        hitStunColor = HitStunColorSeeker;
        switchPlanes = SeekerLampSwitchPlanes;
        rotUpdate = normalRotation;
        expValue = 2;
        m_weight = 1;
    }


    void SeekerLampUpdate()
    {
        //Update and clamp position
        yLerp = Mathf.MoveTowards(transform.position.y, focus.transform.position.y, vSpeed * Time.deltaTime);
        angle += ((int)dir * hSpeed * Time.deltaTime);
        angle = Math.clampAngle(angle);
        // A gap of 5 or less leaves the direction as it is, giving a dead band around the focus's
        // angle.
        if (Mathf.Abs(angle - focus.angle) > 5)
            SeekDirection();
        // yLerp is the height moved at most vSpeed per second toward the focus; for example vSpeed
        // 2 with the focus 10 higher closes 2 of that gap each second.
        transform.position = Math.anglePosition(angle, yLerp);
        rotUpdate();
        fadeProtocol();
        // Runs after the move, so a position sent at the switch is this frame's.
        FocusDeadCheck();
    }
    void SeekerDirectionUpdate()
    {
        angle += ((int)dir * hSpeed * Time.deltaTime);
        transform.position = Math.anglePosition(angle, transform.position.y);
        // Facing is set straight from the angle here instead of through rotUpdate, and the height
        // does not change.
        transform.rotation = Quaternion.AngleAxis(-angle, Vector3.up);
        FocusAliveCheck();
        fadeProtocol();
    }

    void FocusDeadCheck()
    {
        if (focus.isDead)
        {
            myUpdate = SeekerDirectionUpdate;
            // Only the instance where isMine() is true sends this lamp's angle and height with
            // NetworkSetPosition to all clients, itself included.
            if (isMine())
                eController_photonView.RPC("NetworkSetPosition", PhotonTargets.All, GetObjectId(), angle, transform.position.y);
        }
    }
    void FocusAliveCheck()
    {
        if (!focus.isDead)
        {
            myUpdate = SeekerLampUpdate;
            if (isMine())
                eController_photonView.RPC("NetworkSetPosition", PhotonTargets.All, GetObjectId(), angle, transform.position.y);

        }
    }

    public override void Activate(float inStartHeight, float inAng, Direction inDirection, 
        ColorID inColor, float inLifespan, int inNumLives, int inHealth, 
        float inHSpeed, float inVSpeed)
    {
        myId = EnemyID.SEEKERLAMP;
    	myUpdate = SeekerLampUpdate;
        myMeshRender = transform.GetChild(0).GetChild(0).GetComponent<SkinnedMeshRenderer>();
		// Zero health and lives become 4 and 2. The input speeds are scaled before the base
		// receives them: an hSpeed of 1 becomes 24 per second of angle, and a vSpeed of 1 becomes
		// 2 per second of height.
		if (inHealth == 0)
			inHealth =4;
		if (inNumLives == 0)
			inNumLives = 2;
        base.Activate(inStartHeight,inAng, inDirection, inColor, inLifespan, inNumLives, inHealth, inHSpeed * 24, inVSpeed * 2);
    }

    protected override void updateForPing()
    {
        // PhotonNetwork.GetPing is the round-trip time in milliseconds, so times 0.001 gives
        // seconds; at 100 ms this applies one step worth 0.1 seconds of movement, with no fading.
        yLerp = Mathf.MoveTowards(transform.position.y, focus.transform.position.y, vSpeed 
            * PhotonNetwork.GetPing() * 0.001f);

        angle += ((int)dir * hSpeed * PhotonNetwork.GetPing() * 0.001f);
        angle = Math.clampAngle(angle);
        if (Mathf.Abs(angle - focus.angle) > 5)
            SeekDirection();
        transform.position = Math.anglePosition(angle, yLerp);
        rotUpdate();
        FocusDeadCheck();
    }

    protected override void SetMaterial(ColorID color) 
    {
        // Sets the Standard shader on the material currently in place, then replaces the array for
        // BLUE or RED; any other colour keeps the old array with the new shader.
        myMeshRender.material.shader = Shader.Find("Standard");
        if (color == ColorID.BLUE) 
        {
            myMeshRender.materials = MaterialManager.instance.lamp_b;

        }
        else if (color == ColorID.RED) 
        {
            myMeshRender.materials = MaterialManager.instance.lamp_r;

        }
    }

    /// <summary>
    /// Picks the fade array from the stored type, not from the color argument.
    /// </summary>
    protected override void SetFadeMaterial(ColorID color)
    {
        if (type == ColorID.BLUE)
        {
            myMeshRender.materials = MaterialManager.instance.lampFade_b;

        }
        else if (type == ColorID.RED)
        {
            myMeshRender.materials = MaterialManager.instance.lampFade_r;

        }
    }

	void HitStunColorSeeker()
	{
		if (type == ColorID.BLUE)
			myMeshRender.material = MaterialManager.instance.GenericBlue_Glow;
		else if (type == ColorID.RED)
			myMeshRender.material = MaterialManager.instance.GenericRed_Glow;
	}

    void SeekerLampSwitchPlanes(Node n = null, ColorID color = ColorID.RED)
    {
        SwitchPlanes();
    }


}
