// Stand-in for Photon PUN: the detailed connection state (PhotonNetwork.connectionStateDetailed).
/// <summary>
/// PeerCreated is the state before connecting and again after a disconnect, so the lobby connects
/// anew whenever it finds it.
/// </summary>
public enum PeerState
{
	PeerCreated,
	Connecting,
	ConnectedToMaster,
	JoinedLobby,
	Joined
}
