using UnityEngine;

/// <summary>
/// The tug of war between the two sides. Every enemy on the field pulls by its weight, RED
/// enemies towards RED (+) and BLUE enemies towards BLUE (-): the balance moves by the sum of the
/// weights each second, and each fighter's death swings it towards the other side. The side the
/// balance favours when the match ends wins.
/// </summary>
public class TugController : MonoBehaviour
{
    private static TugController m_instance;
    public static TugController instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = GameObject.FindObjectOfType<TugController>();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// How far one fighter's death moves the balance.
    /// </summary>
    private const int m_deathSwing = 100;

    /// <summary>
    /// How far the balance can lean as a percentage; a balance beyond it counts as 100%.
    /// </summary>
    private const float m_maxLean = 1000f;

    public PhotonView m_photonView;

    private int m_weight;
    private float m_balance;

    void Awake()
    {
        m_photonView = GetComponent<PhotonView>();
        m_weight = 0;
        m_balance = 0;
    }

    void Update()
    {
        m_balance += m_weight * Time.deltaTime;
    }

    public PhotonView GetPhotonView()
    {
        if (m_photonView == null)
        {
            m_photonView = GetComponent<PhotonView>();
        }
        return m_photonView;
    }

    /// <summary>
    /// Called directly offline and as an RPC to all clients online. Positive weight pulls towards
    /// RED, negative towards BLUE.
    /// </summary>
    [PunRPC]
    public void AddEnemyWeight(int inWeight)
    {
        m_weight += inWeight;
        Debug.Log("Tug weight: " + m_weight);
    }

    /// <summary>
    /// The colour is that of the fighter who died, so the balance swings towards the other side.
    /// </summary>
    [PunRPC]
    public void RPCPlayerDeathSwing(int inColor)
    {
        if ((ColorID)inColor == ColorID.RED)
        {
            m_balance -= m_deathSwing;
        }
        else if ((ColorID)inColor == ColorID.BLUE)
        {
            m_balance += m_deathSwing;
        }
        Debug.Log("Tug balance: " + m_balance);
    }

    /// <summary>
    /// Sent by the player who ends the match so that both clients end it.
    /// </summary>
    [PunRPC]
    public void RPCEndMatch(int inWinner, float inPercent)
    {
        GameplayController.instance.MatchOver(inWinner, inPercent);
    }

    /// <summary>
    /// A balanced tug goes to RED.
    /// </summary>
    public ColorID GetWinner()
    {
        if (m_balance < 0)
        {
            return ColorID.BLUE;
        }
        return ColorID.RED;
    }

    /// <summary>
    /// How far the balance leans towards the winner, in whole percent from 0 (even) to 100.
    /// </summary>
    public float WinPercent()
    {
        float lean = Mathf.Abs(m_balance);
        if (lean > m_maxLean)
        {
            lean = m_maxLean;
        }
        return Mathf.Round(lean / m_maxLean * 100f);
    }
}
