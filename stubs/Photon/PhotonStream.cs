// Stand-in for Photon PUN: the stream handed to OnPhotonSerializeView. Scripts declare that
// callback but read nothing from it, and no view observes a script, so it is never filled.
public class PhotonStream
{
}
