/*
 * Unchained's short-range shot. Activate sets a layer by color, shows one of four directional
 * models chosen by color and by the sign of the horizontal speed, and passes a level horizontal
 * speed scaled by 54 to the base. RecycleSelf repeats the base pooling steps and then hides all
 * four models, so each activation starts with none visible.
 */
using UnityEngine;

public class UnchainedProj : Player_Projectile 
{
    public GameObject red_L;
    public GameObject red_R;
    public GameObject blue_L;
    public GameObject blue_R;
	
	void Awake () 
	{
		damage = 2;
		hSpeed = 150.0f;
		lifespan = 0.22f;
		vSpeed = 0.0f;
        projUpdate = DefaultUpdate;
	}
	
	
    public override void Activate(float inHeight, float inAngle, float inRelativeHVel, float inHSpeed, float inVSpeed, ColorID inColor)
	{
        switch(inColor)
        {
            case ColorID.RED:
                gameObject.layer = 10;
                // A positive speed shows the left model. Zero or negative shows the right one.
                if (inHSpeed > 0.0f)
                    red_L.SetActive(true);
                else
                    red_R.SetActive(true);
                break;
            case ColorID.BLUE:
                gameObject.layer = 11;
                if (inHSpeed > 0.0f)
                    blue_L.SetActive(true);
                else
                    blue_R.SetActive(true);
                break;
            default:
                Debug.Log("Invalid color passed to Unchained activate" + (int)inColor);
                break;
        }
        // Example: inHSpeed -1 with inRelativeHVel 10 gives -44. Vertical speed is always zero.
        base.Activate(inHeight, inAngle, inHSpeed * 54.0f + inRelativeHVel, 0.0f, inColor);
		
	}

    protected override void RecycleSelf()
    {
        StopAllCoroutines();

        transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, Mathf.Abs(transform.localScale.z));

        foreach (ParticleSystem ps in m_particleTrails)
        {
            ps.Stop();
            ps.enableEmission = false;
            ps.Clear();
        }

        transform.position = Vector3.zero;
        ProjectileFactory.instance.RecyclePlayerProjectile(type, myNode);
        gameObject.SetActive(false);

        // All four models are hidden, which keeps them from piling up across reuses, since
        // Activate only ever turns one on.
        red_L.SetActive(false);
        red_R.SetActive(false);
        blue_L.SetActive(false);
        blue_R.SetActive(false);
    }
}
