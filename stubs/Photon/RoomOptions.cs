// Stand-in for Photon PUN: the options a room is created with.
public class RoomOptions
{
	public int maxPlayers;
	public bool isVisible = true;
}
