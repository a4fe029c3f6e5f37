// Stand-in for Photon PUN: a lobby to create a room in. Callers pass null (the default lobby).
public class TypedLobby
{
}
