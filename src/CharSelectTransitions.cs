/*
 * Holds the four neighbouring Animators of a character-select tile (up, down, left, right) and
 * syncs the tile's red and blue selection flags over Photon. SetRed and SetBlue send buffered RPCs
 * to all clients. Each client then sets the matching animator bool and, when the flag is true,
 * records this tile's PlayerSelect as player one's or player two's type in GameplayController.
 */
using UnityEngine;

public class CharSelectTransitions : MonoBehaviour
{

    public Animator Up;
    public Animator Down;
    public Animator Left;
    public Animator Right;
    public PlayerSelect playerType;

    Animator myAnimator;

    PhotonView photonView;

    public Animator GetUp()
    {
        return Up;
    }
    public Animator GetDown()
    {
        return Down;
    }
    public Animator GetLeft()
    {
        return Left;
    }
    public Animator GetRight()
    {
        return Right;
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
    }

    void Awake()
    {
        myAnimator = gameObject.GetComponent<Animator>();
        photonView = gameObject.GetComponent<PhotonView>();


    }

    public void SetRed(bool isRed)
    {
        // AllBuffered keeps the call on the server, so clients that join later also replay it.
        photonView.RPC("SetRedRCP", PhotonTargets.AllBuffered, isRed);
    }
    public void SetBlue(bool isBlue)
    {
        photonView.RPC("SetBlueRCP", PhotonTargets.AllBuffered, isBlue);

    }

    [PunRPC]
    public void SetRedRCP(bool isRed)
    {
        
        myAnimator.SetBool("isRed", isRed);
        if (isRed)
        {
            GameplayController.instance.SetP1Type(playerType);
        }
    }
    [PunRPC]
    public void SetBlueRCP(bool isBlue)
    {
        myAnimator.SetBool("isBlue", isBlue);
        if (isBlue)
        {
            GameplayController.instance.SetP2Type(playerType);
        }
    }
}
