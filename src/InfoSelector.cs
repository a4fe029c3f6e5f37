using UnityEngine;

/// <summary>
/// Sits on a player's info panel in character select. Each fighter's info is a child panel; only
/// the picked fighter's is shown.
/// </summary>
public class InfoSelector : MonoBehaviour
{
    public GameObject kseth;
    public GameObject ndoul;
    public GameObject unchain;
    public GameObject xernok;
    public GameObject zolwani;

    public void SetInfo(PlayerSelect inPlayer)
    {
        kseth.SetActive(inPlayer == PlayerSelect.Kseth);
        ndoul.SetActive(inPlayer == PlayerSelect.Ndoul);
        unchain.SetActive(inPlayer == PlayerSelect.Chain);
        xernok.SetActive(inPlayer == PlayerSelect.Mech);
        zolwani.SetActive(inPlayer == PlayerSelect.Croc);
    }
}
