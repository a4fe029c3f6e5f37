using UnityEngine;

/// <summary>
/// Carries coin messages between the clients. Coins are found by their network id from
/// CoinFactory.
/// </summary>
public class CoinNetworkController : MonoBehaviour
{
    private static CoinNetworkController m_instance;
    public static CoinNetworkController instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = GameObject.FindObjectOfType<CoinNetworkController>();
            }
            return m_instance;
        }
    }

    private PhotonView m_photonView;

    public PhotonView GetPhotonView()
    {
        if (m_photonView == null)
        {
            m_photonView = GetComponent<PhotonView>();
        }
        return m_photonView;
    }

    /// <summary>
    /// A coin already collected (two fighters touching it in the same frame) is left alone.
    /// </summary>
    [PunRPC]
    public void CollidePlayer(int inId)
    {
        _Coin coin = CoinFactory.instance.GetCoin(inId);
        if (coin.gameObject.activeSelf)
        {
            coin.CollideWithPlayer();
        }
    }

    [PunRPC]
    public void RPCSpawnCoin(int inId, int inColor, float inHeight, float inAngle, float inHSpeed, float inVSpeed, bool inActive)
    {
        CoinFactory.instance.NetworkSpawnCoin(inId, (ColorID)inColor, inHeight, inAngle, inHSpeed, inVSpeed, inActive);
    }

    [PunRPC]
    public void RPCActivateCoin(int inId, int inColor, float inHeight, float inAngle, float inHSpeed, float inVSpeed, bool inActive)
    {
        CoinFactory.instance.NetworkActivateCoin(inId, (ColorID)inColor, inHeight, inAngle, inHSpeed, inVSpeed, inActive);
    }
}
