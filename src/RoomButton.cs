/*
 * Represents one entry in the lobby's room list. SetRoomName stores the RoomInfo and shows its
 * name in the first child's Text, and Highlight and Deselect swap the Image sprite. JoinRoom marks
 * this client as player two, then joins the named room, or a random room when no RoomInfo was set.
 * It does nothing for a room already at maxPlayers.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomButton : MonoBehaviour
    
{

    private RoomInfo roomInfo;
    private string m_name;
    public Sprite highlight;
    public Sprite normal;

    void Update()
    {

    }
    public void CheckRoom()
    {
        if (m_name != roomInfo.name)
            Destroy(gameObject);
    }
    public void JoinRoom()
    {

        if (roomInfo == null)
        {
            GameplayController.instance.SetPlayerSide(PlayerSide.P2);
            PhotonNetwork.JoinRandomRoom();
        }
        else if (roomInfo.playerCount < roomInfo.maxPlayers)
        {
            GameplayController.instance.SetPlayerSide(PlayerSide.P2);
            PhotonNetwork.JoinRoom(m_name);
        }
    }

    public void SetRoomName(RoomInfo _roomInfo)
    {
        roomInfo = _roomInfo;
        transform.GetChild(0).GetComponent<Text>().text = roomInfo.name;
        m_name = roomInfo.name;
    }

    public void Highlight()
    {
        GetComponent<Image>().sprite = highlight;
    }

    public void Deselect()
    {
        GetComponent<Image>().sprite = normal;
    }
}
