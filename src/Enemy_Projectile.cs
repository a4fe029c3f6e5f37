/*
 * Enemy shot that hits players on trigger contact, relays burst effects over Photon, and can be
 * frozen, recolored or returned to the projectile pool. The Hit*Burst methods only send an RPC to
 * every client, carrying this shot's object id and netSide. The Burst* methods are the local
 * effects that those RPCs can apply. Freezing swaps out the projUpdate delegate, and a coroutine
 * swaps it back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy_Projectile : Projectile
{
    protected EnemyID m_ID;
    protected int netSide;

    void OnTriggerEnter(Collider inOther)
    {
        // isCollision stops a shot that CollideWithOther has marked from dealing more hits.
        if (!isCollision && inOther.tag == "Player")
        {
            // A player without a TheUnchained component is always hit. A player with one is hit
            // only while this shot is not frozen.
            if (!inOther.GetComponent<TheUnchained>())
            {
                inOther.GetComponent<_Player>().RPCPlayerHit();
            }
            else if (!frozen)
            {
                inOther.GetComponent<_Player>().RPCPlayerHit();
            }
        }
    }

    public void SetNetSide(int _side)
    {
        netSide = _side;
    }

    public void HitKsethBurst()
    {
        ProjectileNetworkController.m_instance.GetPhotonView().RPC("Enemy_KSethBurst", PhotonTargets.All, new object[] { GetObjectId(), netSide });
    }

    public void BurstSwitchColor()
    {
        if (gameObject.GetActive())
        {
            if (type == ColorID.RED)
            {
                SetColor(ColorID.BLUE);
            }
            else if (type == ColorID.BLUE)
            {
                SetColor(ColorID.RED);
            }
        }
    }

    public void HitNdoulBurst()
    {
        ProjectileNetworkController.m_instance.GetPhotonView().RPC("Enemy_NdoulBurst", PhotonTargets.All, new object[] { GetObjectId(), netSide });
    }

    public virtual void BurstDestroy()
    {
        if (gameObject.GetActive())
        {
            RecycleSelf();
        }
    }

    public void HitUnchainedBurst()
    {
        ProjectileNetworkController.m_instance.GetPhotonView().RPC("Enemy_UnchainedBurst", PhotonTargets.All, new object[] { GetObjectId(), netSide });
    }

    public void BurstFreeze()
    {
        if (!frozen)
        {
            // A second freeze goes to the else branch instead, so tempUpdate keeps the real update
            // rather than FreezeUpdate.
            tempUpdate = projUpdate;
            projUpdate = FreezeUpdate;
            frozen = true;
            if (gameObject.GetActive())
            {
                // On an inactive object no thaw coroutine starts here.
                StartCoroutine("frozenState");
            }
        }
        else if (frozen && gameObject.GetActive())
        {
            // Restarting the coroutine resets the 3-second thaw timer.
            StopCoroutine("frozenState");
            StartCoroutine("frozenState");
        }
    }

    IEnumerator frozenState()
    {
        yield return new WaitForSeconds(3f);
        frozen = false;
        projUpdate = tempUpdate;
    }

    public int GetNetSide()
    {
        return netSide;
    }

    public override void CollideWithOther()
    {
        isCollision = true;
    }

    protected override void RecycleSelf()
    {
        StopAllCoroutines();
        // Taking the absolute z scale undoes a mirrored shot before it goes back to the pool.
        transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, Mathf.Abs(transform.localScale.z));
        transform.position = Vector3.zero;
        // Subclasses set m_ID in Activate, and the factory receives it together with myNode and
        // the color.
        ProjectileFactory.instance.RecycleEnemyProjectile(m_ID, myNode, type);
        gameObject.SetActive(false);
    }

    public override void SetColor(ColorID color)
    {
        type = color;
        if (color == ColorID.RED)
        {
            // Red shots go on layer 14 and blue shots on layer 15.
            gameObject.layer = 14;
        }
        else if (color == ColorID.BLUE)
        {
            gameObject.layer = 15;
        }
        SetMaterial(color);
    }

    public virtual void TakeDamage(int _damage)
    {
    }
}
