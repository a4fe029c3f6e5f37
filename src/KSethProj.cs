/*
 * KSeth's regular shot. Activate picks the collision layer from the color, scales the direction
 * components by 110, adds the shooter's relative horizontal velocity and hands the result to the
 * base class. The material override recolors the second mesh and the two trail renderers.
 */
using UnityEngine;

public class KSethProj : Player_Projectile 
{
	public MeshRenderer meshRender_2;
	
	void Awake () 
	{
		m_ID = PlayerID.KSETH;
		lifespan = 1.0f;
		damage = 1;
		
		// Movement uses the base class's DefaultUpdate rather than a custom path.
		projUpdate = DefaultUpdate;
	}
	
	public override void Activate(float inHeight, float inAngle, float inRelativeHVel, float inHSpeed, float inVSpeed , ColorID inColor)
	{
		switch(inColor)
		{
			case ColorID.RED:
				// Red shots use layer 10 and blue use 11. Any other color keeps its current layer
				// and is only logged.
				gameObject.layer = 10;
				break;
			case ColorID.BLUE:
				gameObject.layer = 11;
				break;
			default:
				Debug.Log("Invalid color passed to KsethProj.SetMaterial: " + (int)inColor);
				break;
		}
		// Example: inHSpeed 1, inRelativeHVel 20 and inVSpeed 0.5 give a horizontal speed of 130
		// and a vertical speed of 55.
		base.Activate(inHeight, inAngle, inHSpeed*110.0f + inRelativeHVel, inVSpeed*110.0f, inColor);
	}
	
	protected override void SetMaterial(ColorID color)
	{
		switch(color)
		{
			case ColorID.RED:
				meshRender_2.material = MaterialManager.instance.GenericRed;
				// Trails are recolored only when exactly two are assigned. With any other count
				// the trails keep their current materials.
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
