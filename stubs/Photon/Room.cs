// Stand-in for Photon PUN: the room this client is in (PhotonNetwork.room).
using System.Collections.Generic;

public class Room : RoomInfo
{
	/// <summary>
	/// Actor number of the master client.
	/// </summary>
	public int masterId;
	/// <summary>
	/// The scene the master last loaded with automaticallySyncScene on, null before that.
	/// </summary>
	public string scene;
	public List<PhotonPlayer> players = new List<PhotonPlayer>();
}
