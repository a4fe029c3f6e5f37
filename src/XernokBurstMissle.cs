/*
 * Xernok's homing missile. Activate resets its speeds to zero and clears any target. Once SetFocus
 * supplies an active enemy, each frame it turns the shorter way around the ring toward the enemy's
 * angle, eases its height toward the enemy and speeds up toward fixed caps. Without an active
 * focus it does not move.
 */
using UnityEngine;

public class XernokBurstMissle : Player_Projectile
{

	private _Enemy focus;
	private float yLerp;
	private float boostRate = 25.00f;

	void Awake()
	{
		m_ID = PlayerID.XERNOK_MISSLE;
		lifespan = 5.00f;
		damage = 35;
	}

	void Update()
	{
        // With no focus, or a disabled one, the missile holds still, and any speed it had built up
        // is kept.
        if (focus != null && focus.isActiveAndEnabled)
		{
            // Height moves toward the target by at most vSpeed times frame time.
            yLerp = Mathf.MoveTowards(transform.position.y, focus.transform.position.y, vSpeed * Time.deltaTime);
			// The integer value of direction sets the sign of the angular step, and the angle is
			// then clamped.
			angle = angle + ((int)direction)*(hSpeed * Time.deltaTime);
            angle = Math.clampAngle(angle);
			// The direction is chosen again only while the missile is more than 5 degrees from the
			// target.
			if (Mathf.Abs(angle - focus.angle) > 5.0f)
                SeekDirection();
            
			transform.position = Math.anglePosition(angle, yLerp); //angle position updates y as well
            // hSpeed climbs toward 65 at 25 per second, about 2.6 seconds from rest. vSpeed
            // reaches 15 at 1 per second.
            hSpeed = Mathf.MoveTowards(hSpeed, 65.00f,  Time.deltaTime*boostRate);
            vSpeed = Mathf.MoveTowards(vSpeed, 15.00f, Time.deltaTime);
		}
	}
	
	public override void Activate(float inHeight, float inAngle, float inRelativeHVel, float inHSpeed, float inVSpeed, ColorID inColor)
	{
		focus = null;

        switch (inColor)
        {
            case ColorID.RED:
                gameObject.layer = 10;
                break;
            case ColorID.BLUE:
                gameObject.layer = 11;
                break;
            default:
                Debug.Log("Invalid color passed to XernokMissle.SetMaterial: " + (int)inColor);
                break;
        }

        base.Activate(inHeight, inAngle, inHSpeed * 65.0f, inVSpeed * 15.0f, inColor);
        // Both speeds are zeroed after the base call, so the missile starts from rest and
        // accelerates in Update.
        hSpeed = 0.0f;
        vSpeed = 0.0f;
	}
	
	

	//turn towards the shorter way around to the focused enemy
	void SeekDirection()
	{
		// Example: at angle 10 with the target at 90 it turns RIGHT, but with the target at 350
		// the gap of 340 is over 180, so it turns LEFT. Equal angles leave the direction
		// unchanged.
		if(angle< focus.angle)
		{
			if(focus.angle - angle >180)
			{
				SetDirection(Direction.LEFT);
			}
			else
			{
				SetDirection(Direction.RIGHT);
			}
		}
		else if(angle>focus.angle)
		{
			if(angle - focus.angle >180)
			{
				SetDirection(Direction.RIGHT);
			}
			else
			{
				SetDirection(Direction.LEFT);
			}
		}
	}
	
	void SetDirection( Direction d)
	{
		direction = d;
		// The x and z scale take the direction's sign to mirror the model. RecycleSelf restores
		// only z to positive.
		transform.localScale = new Vector3((int)direction, transform.localScale.y, (int)direction);
	}

	public void SetFocus(_Enemy inFocus)
	{
		focus = inFocus;
	}
		
}
