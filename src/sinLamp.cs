    /*
     * A lamp enemy that circles the ring at a steady rate while its height rises and falls along a
     * sine curve. SinUpdate advances the angle by hSpeed in the current direction and lowers the
     * height by the sine of a phase that grows at curveSpeed, scaled by curveHeight. Activate
     * restarts that phase at zero, and updateForPing applies the same step across the network
     * ping.
     */
    using UnityEngine;

//The Sin Lamp follows a vertical sinusoidal curve
public class sinLamp : _Enemy
{
    float sinTime;
    float curveHeight;
    float curveSpeed;

    protected override void Awake()
    {
        // Set update
        myUpdate = SinUpdate;
        // Assign animation
        animate = transform.GetChild(0).GetComponent<Animation>();
        // Set switch planes
        switchPlanes = SinLampSwitchPlanes;
        // Set hit stun flash
        hitStunColor = HitStunColorSin;
        // Set rotation update
        rotUpdate = normalRotation;
        // With height 7.5 and speed 2, the height moves by minus 7.5 times the sine of the phase
        // each second; summed over frames from phase zero, the lamp drops to about 7.5 below its
        // start height and back, once every pi seconds.
        sinTime = 0;
        curveHeight = 7.5f;
        curveSpeed = 2.0f;
        expValue = 2;
        m_weight = 1;

    }//Awake()

    // Moves around the ring while bobbing up and down along a sine curve
    void SinUpdate()
    {

        // Update and clamp position
        angle += ((int)dir * hSpeed * Time.deltaTime);
        angle = Math.clampAngle(angle);
        sinTime += (Time.deltaTime * curveSpeed);
        // The height changes by the sine times the frame time, so the vertical speed follows the
        // sine and the path itself is a cosine hanging below the start height.
        transform.position = Math.anglePosition(angle, transform.position.y - Mathf.Sin(sinTime) * Time.deltaTime * curveHeight);
        rotUpdate();
        fadeProtocol();

    }//SinUpdate()

    public override void Activate(float inStartHeight, float inAng, Direction inDirection,
        ColorID inColor, float inLifespan, int inNumLives, int inHealth,
        float inHSpeed, float inVSpeed)
    {
        // Assign ID
        myId = EnemyID.SINLAMP;
        // Assign updates
        myUpdate = SinUpdate;
        // Resetting the phase makes each activation start at the top of the curve and move down
        // first.
        sinTime = 0;

        myMeshRender = transform.GetChild(0).GetChild(0).GetComponent<SkinnedMeshRenderer>();
		if (inHealth == 0)
			inHealth =2;
		if (inNumLives == 0)
			inNumLives = 2;
        // Zero health and lives both become 2; hSpeed is scaled by 25 and no vertical speed is
        // passed, since the height comes only from the curve.
        base.Activate(inStartHeight, inAng, inDirection, inColor, inLifespan, inNumLives, inHealth,  inHSpeed * 25, 0);

    }//Activate()

    protected override void updateForPing()
    {

        angle += ((int)dir * hSpeed * PhotonNetwork.GetPing() * 0.001f);

        // The phase and the height step both use the ping in seconds, the same rate SinUpdate gets
        // from the frame time.
        sinTime += (PhotonNetwork.GetPing() * 0.001f * curveSpeed);
        transform.position = Math.anglePosition(angle, transform.position.y - Mathf.Sin(sinTime) 
            * PhotonNetwork.GetPing() * 0.001f * curveHeight);
        rotUpdate();

    }//UpdateForPing()

    void SinLampSwitchPlanes(Node n = null, ColorID color = ColorID.RED)
    {
        SwitchPlanes();
    }

    protected override void SetMaterial(ColorID color) 
    {
        // Sets the Standard shader on the material in place before replacing the array; other
        // colours keep the old array.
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

	void HitStunColorSin()
	{
		if (type == ColorID.BLUE)
			myMeshRender.material = MaterialManager.instance.GenericBlue_Glow;
		else if (type == ColorID.RED)
			myMeshRender.material = MaterialManager.instance.GenericRed_Glow;
	}

    /// <summary>
    /// Equal angles leave the direction unchanged; otherwise the lamp is set to RIGHT when its
    /// focus's angle is larger and LEFT when smaller.
    /// </summary>
    void ChangeDirectionCheck()
    {
        if (focus.angle > angle)
            SetDirection(Direction.RIGHT);
        else if (angle > focus.angle)
            SetDirection(Direction.LEFT);
    }

}//sinLamp : _Enemy
