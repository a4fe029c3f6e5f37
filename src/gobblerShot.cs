/*
 * Shot that spirals around the circle while rising or falling, shown with a red or blue particle
 * child that matches its color. Activate scales both speeds by 15 and sets the spiral update.
 * RecycleSelf turns the particles off and returns the shot to the pool.
 */
using UnityEngine;

public class gobblerShot : Enemy_Projectile
{
    GameObject m_redParticle;
    GameObject m_blueParticle;

    // Use this for initialization
    void Awake()
    {
        // The red effect is the second child of the first child, and the blue effect is the first.
        m_redParticle = gameObject.transform.GetChild(0).GetChild(1).gameObject;
        m_blueParticle = gameObject.transform.GetChild(0).GetChild(0).gameObject;
    }

    void GobblerShotUpdate(float inTime = -1)
    {
        if (inTime < 0)
        {
            inTime = Time.deltaTime;
        }

        // The angle advances with hSpeed and the height with vSpeed, both scaled by the elapsed
        // time.
        angle += hSpeed * inTime * 2.864789f; 

        transform.position = Math.anglePosition(angle, transform.position.y + vSpeed * inTime);
    }

    void CheckHeightLimits()
    {
        // Leaving the band from -9 to 20 sends the shot back to the pool.
        if (transform.position.y > 20)
        {
            RecycleSelf();
        }
        else if (transform.position.y < -9)
        {
            RecycleSelf();
        }
    }


    public override void Activate(float inHeight, float inAngle, float inHSpeed, float inVSpeed, ColorID inColor)
    {
        m_ID = EnemyID.GOBBLER;
        projUpdate = GobblerShotUpdate;
        lifespan = 1f;
        base.Activate(inHeight, inAngle, inHSpeed * 15, inVSpeed * 15, inColor);
    }

    protected override void SetMaterial(ColorID color)
    {
        m_MeshRenderer = gameObject.transform.GetChild(0).GetComponent<MeshRenderer>();
        if (color == ColorID.RED)
        {
            gameObject.layer = 14;
            m_MeshRenderer.material = MaterialManager.instance.GenericRed_Trans;
            m_redParticle.SetActive(true);
            m_blueParticle.SetActive(false);
        }
        else if (color == ColorID.BLUE)
        {
            gameObject.layer = 15;
            m_MeshRenderer.material = MaterialManager.instance.GenericBlue_Trans;
            m_blueParticle.SetActive(true);
            m_redParticle.SetActive(false);
        }
    }

    void DeactivateParticles()
    {
        m_blueParticle.SetActive(false);
        m_redParticle.SetActive(false);
    }

    protected override void RecycleSelf()
    {
        // Stops only a coroutine named "destroy" and, unlike the base version, leaves position and
        // scale unchanged.
        StopCoroutine("destroy");
        ProjectileFactory.instance.RecycleEnemyProjectile(m_ID, myNode, type);
        DeactivateParticles();
        gameObject.SetActive(false);
    }
}
