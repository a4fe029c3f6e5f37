/*
 * Fist shot that drops from height 15, turns back up at height 8, and is pooled once it climbs
 * back to 15, which lets its cloudGoler owner move again. Activate picks the descend update.
 * Damage that takes its 10 health to zero switches it to climbing early. Unlike the base shot,
 * CollideWithOther pools it at once, and its player hit test skips the isCollision check.
 */
using UnityEngine;

public class cloudGolerFist : Enemy_Projectile
{
    private cloudGoler owner;
    private int health;

    // Use this for initialization
    void Awake()
    {
    }


    void CloudGolerFistAccend(float inTime = -1)
    {
        if (inTime < 0)
        {
            // A negative time means this frame's deltaTime is used; callers can pass a time
            // explicitly instead.
            inTime = Time.deltaTime;
        }

        transform.position = new Vector3
            (transform.position.x, transform.position.y + vSpeed * inTime, transform.position.z);

        if (transform.position.y >= 15)
        {
            Destroy();
        }
    }

    void CloudGolerFistDescend(float inTime = -1)
    {
        if (inTime < 0)
        {
            inTime = Time.deltaTime;
        }

        transform.position = new Vector3
            (transform.position.x, transform.position.y - vSpeed * inTime, transform.position.z);

        // Reaching height 8 switches projUpdate to climbing.
        if (transform.position.y <= 8)
        {
            projUpdate = CloudGolerFistAccend;
        }

    }

    void Destroy()
    {
        RecycleSelf();
    }

    protected override void RecycleSelf()
    {
        StopAllCoroutines();
        if(owner != null)
        {
            // Lets the owner resume before the link is cleared below.
            owner.ResumeMovement();
        }

        ProjectileFactory.instance.RecycleEnemyProjectile(m_ID, myNode, type);
        owner = null;
        gameObject.SetActive(false);
    }

    public override void BurstDestroy()
    {
        if(gameObject.GetActive())
        {
            RecycleSelf();
        }
    }

    public override void Activate(float inHeight, float inAngle, float inHSpeed, float inVSpeed, ColorID inColor)
    {     
        m_ID = EnemyID.CLOUDGOLER;
        health = 10;
        lifespan = 5;
        transform.rotation = Quaternion.AngleAxis(-inAngle, Vector3.up);
        projUpdate = CloudGolerFistDescend;
        // Ignores inHeight and inHSpeed: the fist starts at 15 with no horizontal speed and six
        // times the vertical speed.
        base.Activate(15, inAngle, 0, inVSpeed * 6, inColor);
    }

    public void SetOwner(cloudGoler g)
    {
        owner = g;
    }

    protected override void SetMaterial(ColorID color)
    {
        m_MeshRenderer = transform.GetChild(0).GetComponent<MeshRenderer>();
        if (color == ColorID.RED)
        {
            m_MeshRenderer.materials = MaterialManager.instance.fist_r;
        }
        else if (color == ColorID.BLUE)
        {
            m_MeshRenderer.materials = MaterialManager.instance.fist_b;
        }
    }

    void OnTriggerEnter(Collider inOther)
    {
        if (inOther.tag == "Player")
        {
            // Here a player with TheUnchained is always hit, and other players only while the fist
            // is not frozen.
            if (inOther.GetComponent<TheUnchained>() != null)
            {
                inOther.GetComponent<_Player>().RPCPlayerHit();
            }
            else if (!frozen)
            {
                inOther.GetComponent<_Player>().RPCPlayerHit();
            }
        }
    }

    public override void CollideWithOther()
    {
        RecycleSelf();
    }

    public override void TakeDamage(int damage)
    {
        health -= damage;

        // Once out of health, the fist stops descending and climbs away.
        if(health <= 0)
        {
            projUpdate = CloudGolerFistAccend;
        }
    }
}
