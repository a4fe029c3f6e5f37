using UnityEngine;

/// <summary>
/// Pools the coins. Every coin also has a network node whose id is the same on both clients: the
/// client that spawns a coin gives it the id and tells the other client to build or reuse the coin
/// with that id. Ids from player 1's client are even and from player 2's odd, so the two never
/// clash. Only coins this client spawned go back into its pool.
/// </summary>
public class CoinFactory
{
    private static CoinFactory m_instance;

    private List m_coins;       // this client's spare coins
    private List m_netCoins;    // every coin on this client, by network id
    private int m_nextId;

    private CoinFactory()
    {
    }

    public static CoinFactory instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new CoinFactory();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Called from GameplayController in loadfactories; drops the coins of the last match.
    /// </summary>
    public void SetUpFactory()
    {
        m_coins = new List();
        m_netCoins = new List();
        m_nextId = 0;
    }

    public void SpawnCoin(ColorID inColor, float inHeight, float inAngle, float inHSpeed, float inVSpeed, bool inActive, bool inForceNew, bool inNetworkInstantiate)
    {
        _Coin coin;

        if (!inForceNew && m_coins.getSize() > 0)
        {
            coin = m_coins.popfront().node.GetComponent<_Coin>();

            if (inNetworkInstantiate)
            {
                CoinNetworkController.instance.GetPhotonView().RPC("RPCActivateCoin", PhotonTargets.Others, coin.GetNetNode().id, (int)inColor, inHeight, inAngle, inHSpeed, inVSpeed, inActive);
            }
        }
        else
        {
            int id = m_nextId * 2;
            if (GameplayController.instance.IsPlayer2())
            {
                id += 1;
            }
            m_nextId++;

            coin = CreateCoin(id);

            if (inNetworkInstantiate)
            {
                CoinNetworkController.instance.GetPhotonView().RPC("RPCSpawnCoin", PhotonTargets.Others, id, (int)inColor, inHeight, inAngle, inHSpeed, inVSpeed, inActive);
            }
        }

        ActivateCoin(coin, inColor, inHeight, inAngle, inHSpeed, inVSpeed, inActive);
    }

    /// <summary>
    /// The coins fan out from the spot, each homing on the player the source was after.
    /// </summary>
    public void SpawnXCoins(ColorID inColor, int inCount, float inHeight, float inAngle)
    {
        Vector2 direction;
        float spreadAngle = Random.Range(0f, 360f);

        for (int i = 0; i < inCount; i++)
        {
            direction = Math.projAtAngle(spreadAngle);
            SpawnCoin(inColor, inHeight, inAngle, direction.x * 5, direction.y * 5, true, false, true);
            spreadAngle += 360f / inCount;
        }
    }

    public void ReturnCoinToFactory(_Coin inCoin)
    {
        if (IsOwnId(inCoin.GetNetNode().id))
        {
            m_coins.pushfront(inCoin.m_Node);
        }
    }

    public _Coin GetCoin(int inId)
    {
        return m_netCoins.Find(inId).node.GetComponent<_Coin>();
    }

    /// <summary>
    /// The other client built a new coin with this id.
    /// </summary>
    public void NetworkSpawnCoin(int inId, ColorID inColor, float inHeight, float inAngle, float inHSpeed, float inVSpeed, bool inActive)
    {
        ActivateCoin(CreateCoin(inId), inColor, inHeight, inAngle, inHSpeed, inVSpeed, inActive);
    }

    /// <summary>
    /// The other client reused its coin with this id.
    /// </summary>
    public void NetworkActivateCoin(int inId, ColorID inColor, float inHeight, float inAngle, float inHSpeed, float inVSpeed, bool inActive)
    {
        ActivateCoin(GetCoin(inId), inColor, inHeight, inAngle, inHSpeed, inVSpeed, inActive);
    }

    private bool IsOwnId(int inId)
    {
        return (inId % 2 == 1) == GameplayController.instance.IsPlayer2();
    }

    private _Coin CreateCoin(int inId)
    {
        GameObject go = Factory.instance.CreateGameObject(PrefabManager.instance.coin);
        _Coin coin = go.GetComponent<_Coin>();

        coin.SetNode(new Node(go));

        Node netNode = new Node(go);
        netNode.id = inId;
        coin.SetNetNode(netNode);
        m_netCoins.pushfront(netNode);

        return coin;
    }

    private void ActivateCoin(_Coin inCoin, ColorID inColor, float inHeight, float inAngle, float inHSpeed, float inVSpeed, bool inActive)
    {
        inCoin.gameObject.SetActive(true);
        inCoin.Activate(inColor, inHeight, inAngle, inHSpeed, inVSpeed);
        inCoin.gameObject.SetActive(inActive);
    }
}
