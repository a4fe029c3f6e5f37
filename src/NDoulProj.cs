/*
 * NDoul's regular shot. Activate picks layer 10 or 11 from the color, scales the direction by 110,
 * adds the shooter's relative horizontal velocity and calls the base Activate. Each frame the
 * custom update moves the shot around the axis and up or down together, turning it to face around
 * the ring. The material override recolors the second mesh and, when there are exactly two, the
 * trail renderers.
 */
using UnityEngine;

public class NDoulProj : Player_Projectile 
{
	public MeshRenderer meshRender_2;

	
	void Awake () 
	{
		m_ID = PlayerID.NDOUL;
		lifespan = 0.5f;
		damage = 1;
		// A custom update replaces DefaultUpdate so that vertical speed is applied along with the
		// angular step.
		projUpdate = NDoulProjUpdate;
	}
	
	void NDoulProjUpdate(float inTime)
	{
		// inTime is the step length, so angle and height both advance proportionally to the time
		// passed.
		angle = angle + hSpeed * inTime;
		// Height grows by vSpeed times inTime before anglePosition turns the new angle and height
		// into a world position.
		transform.position = Math.anglePosition(angle, transform.position.y + vSpeed * inTime); //angle position updates y as well
		// Rotating by the negated angle about up keeps the model lined up with the current angle
		// around the axis.
		transform.rotation = Quaternion.AngleAxis(-angle,Vector3.up);
	}
	
	public override void Activate(float inHeight, float inAngle, float inRelativeHVel, float inHSpeed, float inVSpeed , ColorID inColor)
	{
		switch(inColor)
		{
			case ColorID.RED:
				gameObject.layer = 10;
				break;
			case ColorID.BLUE:
				gameObject.layer = 11;
				break;
			default:
				Debug.Log("Invalid color passed to NDoulProj.SetMaterial: " + (int)inColor);
				break;
		}
		// Example: inHSpeed 0.5 plus inRelativeHVel 10 gives 65, and inVSpeed 0 keeps the shot
		// level.
		base.Activate(inHeight, inAngle, inHSpeed*110.0f + inRelativeHVel, inVSpeed*110.0f, inColor);
	}

	protected override void SetMaterial(ColorID color)
	{
		switch(color)
		{
			case ColorID.RED:
                meshRender_2.material = MaterialManager.instance.GenericRed;
				if (m_particleTrails.Length == 2)
                {
                    m_particleTrails[0].GetComponent<Renderer>().material = MaterialManager.instance.m_RedProjTrail1;
                    m_particleTrails[1].GetComponent<Renderer>().material = MaterialManager.instance.m_RedProjTrail2;
                }
                break;
			case ColorID.BLUE:
                meshRender_2.material = MaterialManager.instance.GenericBlue;
				if (m_particleTrails.Length == 2)
                {
                    m_particleTrails[0].GetComponent<Renderer>().material = MaterialManager.instance.m_BlueProjTrail1;
                    m_particleTrails[1].GetComponent<Renderer>().material = MaterialManager.instance.m_BlueProjTrail2;
                }
                break;
			default:
				Debug.Log("Invalid color passed to NDoulProj.SetMaterial: " + (int)color);
				break;
		}
	}
}
