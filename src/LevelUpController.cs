using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD's level display, one Text per colour. It follows the fighters' levels each frame and is
/// refreshed at once when a fighter pays a level for a burst or loses one on death.
/// </summary>
public class LevelUpController : MonoBehaviour
{
    private static LevelUpController m_instance;
    public static LevelUpController instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = GameObject.FindObjectOfType<LevelUpController>();
            }
            return m_instance;
        }
    }

    public Text redLevel;
    public Text blueLevel;

    void Update()
    {
        ShowLevel(ColorID.RED);
        ShowLevel(ColorID.BLUE);
    }

    public void BurstLoseLevel(ColorID inColor)
    {
        ShowLevel(inColor);
    }

    /// <summary>
    /// RED is player 1's fighter and BLUE player 2's. Nothing is shown until both are set.
    /// </summary>
    private void ShowLevel(ColorID inColor)
    {
        _Player p1 = GameplayController.instance.GetP1();
        _Player p2 = GameplayController.instance.GetP2();
        if (p1 == null || p2 == null)
        {
            return;
        }

        if (inColor == ColorID.RED)
        {
            redLevel.text = "Lv " + p1.level;
        }
        else if (inColor == ColorID.BLUE)
        {
            blueLevel.text = "Lv " + p2.level;
        }
    }
}
