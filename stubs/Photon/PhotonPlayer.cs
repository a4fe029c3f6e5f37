// Stand-in for Photon PUN: a player in a room. ID is the actor number the relay gives on joining
// (1 for the room's creator, then 2, ...); a PhotonView whose ownerId is that number is that
// player's.
public class PhotonPlayer
{
	public int ID;
	public string name;

	public PhotonPlayer(int id, string name)
	{
		ID = id;
		this.name = name;
	}
}
