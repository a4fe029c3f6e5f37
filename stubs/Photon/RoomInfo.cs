// Stand-in for Photon PUN: a room as listed in the lobby.
public class RoomInfo
{
	public string name;
	public int playerCount;
	public int maxPlayers;
}
