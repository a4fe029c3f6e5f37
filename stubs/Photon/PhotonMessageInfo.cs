// Stand-in for Photon PUN: the message details handed to OnPhotonSerializeView (never read).
public class PhotonMessageInfo
{
}
