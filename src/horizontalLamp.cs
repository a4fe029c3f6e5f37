using UnityEngine;

/* Horizontal Light Bulb enemy. Its primary movements is to move back and forth on
 * horizontal planes to stop player progress. It does not shoot projectile attacks.
 * It is essentially a projectile threat. There is also a "seekerLamp" that moves vertically
 * in an attempt to match the players fall, but it moves horizontally. It adds a vertical
 * element of threat to the horizontal lamp. 
 */

public class horizontalLamp : _Enemy
{
    /// <summary>
    /// Expects the mesh renderer on the first child of the first child, and the Animation on the
    /// first child.
    /// </summary>
    protected override void Awake()
    {
        myMeshRender = transform.GetChild(0).GetChild(0).GetComponent<SkinnedMeshRenderer>();
        animate = transform.GetChild(0).GetComponent<Animation>();
        myUpdate = HorizontalLampUpdate;
        hitStunColor = HitStunColorHoriz;
        switchPlanes = HLampSwitchPlanes;
        rotUpdate = normalRotation;
        // The horizontal lamp never changes height.
        vSpeed = 0.0f;
        expValue = 1;
        m_weight = 1;
    }


    void HorizontalLampUpdate()
    {
        // The step per frame is the integer value of dir times hSpeed times frame time, so dir
        // sets the side and hSpeed sets the rate.
        angle += ((int)dir * hSpeed * Time.deltaTime);
        angle = Math.clampAngle(angle);
        //Set position based on velocities and calculated angles. Uses same angle, angle to y
        transform.position = Math.anglePosition(angle, transform.position.y);
        rotUpdate();
        fadeProtocol();
    }

    public override void Activate(float inStartHeight, float inAng, Direction inDirection, 
        ColorID inColor, float inLifespan, int inNumLives, int inHealth, 
        float inHSpeed, float inVSpeed)
    {
        myId = EnemyID.HLAMP;
    	myUpdate = HorizontalLampUpdate;
        myMeshRender = transform.GetChild(0).GetChild(0).GetComponent<SkinnedMeshRenderer>();
		if (inHealth == 0)
			inHealth =4;
		if (inNumLives == 0)
			inNumLives = 2;
        // Zero health or zero lives default to 4 and 2. Horizontal speed is scaled by 40, and
        // vertical speed is forced to zero.
        base.Activate(inStartHeight,inAng, inDirection, inColor, inLifespan, inNumLives, inHealth, inHSpeed * 40, 0);
    }

    protected override void updateForPing()
    {
        // Ping is in milliseconds, so multiplying by 0.001 gives seconds. At 100 ms and hSpeed 40
        // this jumps 4 angle units. The angle is not clamped here.
        angle += ((int)dir * hSpeed * PhotonNetwork.GetPing() * 0.001f);
        transform.position = Math.anglePosition(angle, transform.position.y);
        rotUpdate();
    }
        
    protected override void SetMaterial(ColorID color)
    {
        // Picks the material by the current type, not by the color argument.
        if (type == ColorID.BLUE)
        {
            myMeshRender.materials = MaterialManager.instance.lamp_b;

        }
        else if (type == ColorID.RED)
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
	void HitStunColorHoriz()
	{
		ColorFlash();
	}
    [PunRPC]
    void ColorFlash()
    {
        if (type == ColorID.BLUE)
            myMeshRender.material = MaterialManager.instance.GenericBlue_Glow;
        else if (type == ColorID.RED)
            myMeshRender.material = MaterialManager.instance.GenericRed_Glow;
    }

    void HLampSwitchPlanes(Node n = null, ColorID color = ColorID.RED)
    {
        SwitchPlanes();
    }

    void ChangeDirectionCheck()
    {
        // Turns toward the focus' angle. Equal angles leave the direction unchanged.
        if (focus.angle > angle)
            SetDirection(Direction.RIGHT);
        else if (angle > focus.angle)
            SetDirection(Direction.LEFT);
    }

}
