/*
 * Shows one character model posed as winner or loser. SetModel activates the child model chosen by
 * the PlayerSelect value, remembers it and the result, and turns this object to winRot or loseRot.
 * PlayAnimation later plays that child's Win or Lose clip, so SetModel must be called first.
 */
using UnityEngine;
using System.Collections;

public class Win_Lose_model : MonoBehaviour {
    public GameObject NDoul, KSeth, Zolwani, Unchained, Xernok;
    public Vector3 loseRot = new Vector3(0, 210, 0), winRot = new Vector3(0, 30, 0);
    /// <summary>
    /// Model activated by the last SetModel call; left unchanged when the player type matches no
    /// case.
    /// </summary>
    GameObject go;
    bool Winner;

    public void SetPos(Vector3 _pos) {
        transform.position = _pos;
    }

    public void SetModel(PlayerSelect _playerType, bool isWinner) {
        Winner = isWinner;
        switch (_playerType) {
            case PlayerSelect.Kseth: {
              go = KSeth;
              go.SetActive(true);
              break;
            }
            case PlayerSelect.Ndoul: {
              go = NDoul;
              go.SetActive(true);
              break;
            }
            case PlayerSelect.Chain: { go = Unchained; go.SetActive(true); break; }
            case PlayerSelect.Mech: { go = Xernok; go.SetActive(true); break; }
            case PlayerSelect.Croc: { go = Zolwani; go.SetActive(true); break; }
            default: { break; }
        }
        if (isWinner)
        {
            gameObject.transform.localEulerAngles = winRot;
        }
        else if (!isWinner)
        {
            gameObject.transform.localEulerAngles = loseRot;
        }
  }
  public void PlayAnimation() {
    StartCoroutine(AnimationDelay());
  }

  /// <summary>
  /// Waits half a second, then picks the clip from the Winner flag stored by SetModel.
  /// </summary>
  IEnumerator AnimationDelay() {
    yield return new WaitForSeconds(.5f);
    if (Winner) {
      go.GetComponent<Animation>().Play("Win");
    }
    else if (!Winner) {
      go.GetComponent<Animation>().Play("Lose");
    }
  }
}
