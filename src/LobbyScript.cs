/*
 * Runs the online lobby menu as a small state machine kept in _status: Update reads input for the
 * current state, and ButtonsOff/ButtonsOn hide one state's widgets and show the next state's.
 * Awake switches the game to online mode and starts the Photon connection. OnConnectedToPhoton
 * then opens the Choose menu, whose two entries lead to creating a room or browsing rooms. The
 * browse state joins the Photon lobby and keeps two grids of RoomButton entries, rebuilt on a
 * timer, plus a selection index for keyboard navigation. When a room is created, the creator
 * becomes P1 and loads character select, and Photon's scene sync carries the joiner there too.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using UnityEngine.UI;
using System.Collections.Generic;

public class LobbyScript : MonoBehaviour
{
    #region variables and stuffs

    public GameObject connecting;
	public GameObject online_text;

    public float sWidth;
    public float sHeight;
    public Animator CreateRoom;
    public Animator JoinRoom;
    public InputField roomNameTxt;
    public GameObject RoomButton;
    public GameObject RoomButtonFull;
    public GameObject RoomGrid;
    public GameObject RoomGridFull;
    public GameObject refreshTxt;
    public GameObject roomAvailableTxt;
    public GameObject RandomRoom;
    public RoomButton curSelected;

    /// <summary>
    /// Position in the navigable list: 0 is the RandomRoom button, and n (n ≥ 1) is child n−1 of
    /// RoomGrid. Full rooms in RoomGridFull are never reached by it.
    /// </summary>
    public int roomSelected;

    public static readonly string SceneNameGame = "NetVsCharSelect";

    /// <summary>
    /// Countdown in seconds to the next automatic room-list rebuild. i_refreshRate is the interval
    /// it is reset to, so with 2 the list is rebuilt about every 2 s.
    /// </summary>
    private float refreshRate = 2f;
    private float i_refreshRate = 2f;

    public float hudSizePercent = 0.9f;


    public Font customFont;
    private bool connectFailed;
    private string errorDialog;
    public string roomName = "Room Name";
    
    /// <summary>
    /// ChooseEnter casts the Choose menu index straight to this enum, so CreateRoom must stay 0 and
    /// FindRoom 1.
    /// </summary>
    public enum Status { CreateRoom, FindRoom, Waiting, Choose };
    private Status _status;

    /// <summary>
    /// 0 while the create button is highlighted and 1 for join. ChooseUp/ChooseDown keep it in step
    /// with the Animator flags, and ButtonsOn(Choose) resets it to 0.
    /// </summary>
    int choose;
    bool isDelay = true;
    KeyCode Refresh = KeyCode.R;

    public AudioSource s_move;
    public AudioSource s_select;
    public AudioSource s_deselect;

    /// <summary>
    /// Throttles menu movement: while isDelay is true the guarded inputs in Update are ignored, so
    /// a held direction moves at most once per 0.15 s. isDelay starts true, and Awake clears it
    /// only at its end.
    /// </summary>
    public IEnumerator inputDelay()
    {
        isDelay = true;
        yield return new WaitForSeconds(.15f);
        isDelay = false;
    }
    public void SetRoomName(string _rn)
    {
        roomName = _rn;
    }

    #endregion
    #region Awake, Update, OnPhotonSerializeView
    public void Awake()
    {
        GameplayController.instance.SetNetworkMode(Network.Online);
        PhotonNetwork.offlineMode = false;
        

        s_move = GameObject.Find("menu_move").GetComponent<AudioSource>();
        s_select = GameObject.Find("menu_select").GetComponent<AudioSource>();
        s_deselect = GameObject.Find("menu_deselect").GetComponent<AudioSource>();
        // With scene sync on, the master client's PhotonNetwork.LoadLevel (see OnCreatedRoom)
        // pulls every client in the room into the same scene.
        PhotonNetwork.automaticallySyncScene = true;
        // Connect to the photon master-server. We use the settings saved in PhotonServerSettings (a .asset file in this project)
        if (PhotonNetwork.connectionStateDetailed == PeerState.PeerCreated)
        {
            
            // Only a peer that has never started connecting is connected here, so returning to the
            // lobby with a live connection skips this. The string is the game version, and only
            // clients using the same version see each other's rooms.
            PhotonNetwork.ConnectUsingSettings("v2.2");
           
        }
        if (string.IsNullOrEmpty(PhotonNetwork.playerName))
        {
            // Random.Range with int bounds excludes the upper bound, giving names id0 to id998.
            // The name is also saved to PlayerPrefs.
            PhotonNetwork.playerName = "id" + Random.Range(0, 999);
            PlayerPrefs.SetString("playerName", PhotonNetwork.playerName);
        }

        if (PhotonNetwork.connected)
        {
            // OnConnectedToPhoton fires only when a connection is made, so a lobby entered while
            // already connected has to open the Choose menu itself.
            _status = Status.Choose;
            connecting.SetActive(false);
            ButtonsOn(_status);
        }

        isDelay = false;
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {

    }

    /// <summary>
    /// Photon callback once the connection is up: hides the connecting banner and shows the
    /// create/join choice.
    /// </summary>
    public void OnConnectedToPhoton()
    {
        _status = Status.Choose;
		connecting.SetActive(false);
		ButtonsOn(_status);
    }

    public void SetConnectingMessage(string message)
    {
        connecting.GetComponent<Text>().text = message;
        
    }

    public void Update()
    {
        GUIStyle custom = new GUIStyle();
        custom.font = customFont;

        if (!PhotonNetwork.connected)
        {
        	
            // While not connected, no menu input is read; the banner shows either progress or the
            // detailed state and server address.
            if (PhotonNetwork.connecting)
            {
                SetConnectingMessage("ESTABLISHING CONNECTION TO SERVER");
				connecting.SetActive(true);

            }
            else
            {
                SetConnectingMessage("Not connected. Check console output. Detailed connection state: "
                                     + PhotonNetwork.connectionStateDetailed + " Server: " + PhotonNetwork.ServerAddress);
            }

            if (connectFailed)
            {
                SetConnectingMessage("Connection failed");
                if (GUILayout.Button("Try Again", GUILayout.Width(100)))
                {
                    connectFailed = false;
                    PhotonNetwork.ConnectUsingSettings("v2.2");
                }
            }
        }
        else if (_status == Status.Choose)
        {
			if (InputManager.isEnter()){
                s_select.Play();
                ChooseEnter();
            }
				
			if (InputManager.isBack()){
                s_deselect.Play();
                Application.LoadLevel("TitleScreen");
            }
				
            // Up and Down only move the highlight; ChooseEnter acts on the resulting choose value.
            if (InputManager.isUp() && !isDelay)
            {
                s_move.Play();
                StartCoroutine(inputDelay());
                ChooseUp();
            }
			if (InputManager.isDown() && !isDelay){
                s_move.Play();
                StartCoroutine(inputDelay());
                ChooseDown();
            }
				
        }
		else if (_status == Status.CreateRoom)
        {
			
            // Enter, Back and Down are ignored while the room-name field has focus, so typing in
            // it doesn't trigger them. Down moves focus into the field and clears the button
            // highlight.
            if (!roomNameTxt.isFocused && !isDelay)
            {
                if (InputManager.isEnter())
                {
                    s_select.Play();
                    StartCoroutine(inputDelay());
                    CreateEnter();
                }
                else if (InputManager.isBack())
                {
                    s_deselect.Play();
                    StartCoroutine(inputDelay());
                    ButtonsOff(Status.CreateRoom);
                    ButtonsOn(Status.Choose);
                    _status = Status.Choose;
                }
                else if (InputManager.isDown())
                {
                    s_move.Play();
                    StartCoroutine(inputDelay());
                    CreateRoom.SetBool("isSelected", false);
                    roomNameTxt.Select();
                    roomNameTxt.ActivateInputField();

                }
            }

            // Up is read even while the field has focus, so it is the way back from the field to
            // the create button.
            if (InputManager.isUp() && !isDelay)
            {
                s_move.Play();
                StartCoroutine(inputDelay());
                roomNameTxt.DeactivateInputField();
                CreateRoom.SetBool("isSelected", true);

            }
				
            
            // Copied every frame, so CreateEnter always sees the latest text.
            roomName = roomNameTxt.text;

        }
        else if (_status == Status.FindRoom)
        {
            // Rebuilds the list on its own timer; pressing R below forces the same rebuild now and
            // restarts that timer.
            RoomRefreshLoop();

            if (Input.GetKeyDown(Refresh) && !isDelay)
            {
                s_select.Play();
                refreshRate = i_refreshRate;
                StartCoroutine(inputDelay());

                roomAvailableTxt.SetActive(false);

                // Destroy takes effect at the end of the frame, so children don't shift while this
                // forward index loop runs.
                for (int i = 0; i < RoomGrid.transform.childCount; i++)
                {
                    Destroy(RoomGrid.transform.GetChild(i).gameObject);
                }

                // Rooms with fewer than 2 players go to the joinable grid and the rest to the full
                // grid. GetRoomList returns the room list the client last received from the lobby.
                foreach (RoomInfo roomInfo in PhotonNetwork.GetRoomList())
                {
                    if (roomInfo.playerCount < 2)
                    {
                        GameObject newRoom = Instantiate(RoomButton) as GameObject;
                        newRoom.GetComponent<RoomButton>().SetRoomName(roomInfo);
                        newRoom.transform.SetParent(RoomGrid.transform, false);

                    }
                }

                for (int i = 0; i < RoomGridFull.transform.childCount; i++)
                {
                    Destroy(RoomGridFull.transform.GetChild(i).gameObject);
                }

                foreach (RoomInfo roomInfo in PhotonNetwork.GetRoomList())
                {
                    if (roomInfo.playerCount >= 2)
                    {
                        GameObject newRoom = Instantiate(RoomButtonFull) as GameObject;
                        newRoom.GetComponent<RoomButton>().SetRoomName(roomInfo);
                        newRoom.transform.SetParent(RoomGridFull.transform, false);
                    }
                }

                // The "no rooms" text is shown only when Photon reports no rooms at all, full or
                // not.
                if (PhotonNetwork.countOfRooms <= 0)
                {
                    roomAvailableTxt.SetActive(true);
                }

                roomSelected = 0;
				
                curSelected = RandomRoom.GetComponent<RoomButton>();
                curSelected.Highlight();
            }

            if (InputManager.isDown() && !isDelay) // down
            {
                // Each move restarts the refresh countdown, because a refresh puts the selection
                // back on RandomRoom; the list stays put while the player keeps moving.
                refreshRate = i_refreshRate;
                s_move.Play();
                StartCoroutine(inputDelay());
                // With 3 joinable rooms, Down from 0 gives 1 (child 0), then 2, then 3 (child 2).
                // At 3, roomSelected equals childCount and Down does nothing. With an empty grid
                // the selection stays on RandomRoom.
                if (RoomGrid.transform.childCount == 0)
                {
                    roomSelected = 0;
                    curSelected = RandomRoom.GetComponent<RoomButton>();
                    curSelected.Highlight();

                }
                else if (roomSelected != RoomGrid.transform.childCount)
                {
                    roomSelected++;
                    curSelected.Deselect();                                        
                    curSelected = RoomGrid.transform.GetChild(roomSelected - 1).GetComponent<RoomButton>();
                    curSelected.Highlight();
                }               
            }

            if (InputManager.isUp() && !isDelay) //up
            {
                refreshRate = i_refreshRate;
                s_move.Play();
                StartCoroutine(inputDelay());
                // From 1, Up gives 0 and returns to RandomRoom; anything below 0 is clamped to 0.
                roomSelected--;

                if (roomSelected <= 0)
                {
                    roomSelected = 0;
                    curSelected.Deselect();
                    curSelected = RandomRoom.GetComponent<RoomButton>();
                    curSelected.Highlight();
                }
                else
                {                    
                    curSelected.Deselect();                 
                    curSelected = RoomGrid.transform.GetChild(roomSelected - 1).GetComponent<RoomButton>();
                    curSelected.Highlight();
                }
            }

            // Enter isn't throttled by isDelay. A button without a RoomInfo falls back to joining
            // a random room (see RoomButton.JoinRoom).
            if (InputManager.isEnter())
            {
                s_select.Play();
                curSelected.JoinRoom();
            }
                
            if (InputManager.isBack())
            {
                s_deselect.Play();
                // Leaving FindRoom also leaves the Photon lobby that ButtonsOn(FindRoom) joined.
                ButtonsOff(Status.FindRoom);                 
                ButtonsOn(Status.Choose);                
                _status = Status.Choose;
            }

        }
        else if (_status == Status.Waiting)
        {
            // With hudSizePercent 0.9 on a 1920×1080 screen, the box starts at (864, 486) and is
            // 1728×972. The integer halving happens before the scaling.
            Rect uiBox = new Rect((Screen.width / 2) * hudSizePercent, (Screen.height / 2) * hudSizePercent,
                Screen.width * hudSizePercent, Screen.height * hudSizePercent);

            GUI.Box(uiBox, "Join or Create Room");
            GUILayout.BeginArea(uiBox);           
                GUILayout.Label("Waiting for other player to connect");
			GUILayout.EndArea();
        }
    }
    #endregion

	/// <summary>
	/// Sets the starting menu state; until here _status holds the enum default, CreateRoom.
	/// </summary>
	void Start () {
		_status = Status.Choose;
	}

    /// <summary>
    /// Photon callback after this client's room is created: the creator becomes P1 and loads
    /// character select, and scene sync then pulls the joining client into it.
    /// </summary>
    public void OnCreatedRoom()
    {
		PhotonNetwork.LoadLevel (SceneNameGame);
        GameplayController.instance.SetPlayerSide(PlayerSide.P1);
    }

    public void OnRoomJoined()
    {
    }

    public void OnPhotonPlayerConnected()
    {
    }

    /// <summary>
    /// RPC target that sends every receiving client to character select, the same scene as
    /// SceneNameGame.
    /// </summary>
    [PunRPC]
    public void LoadCharSelect()
    {

        PhotonNetwork.LoadLevel("NetVsCharSelect");

    }

    /// <summary>
    /// Hides one menu state's widgets; it must run for the old state before ButtonsOn runs for the
    /// new one.
    /// </summary>
    private void ButtonsOff(Status status)
    {
        switch (status)
        {
            case Status.FindRoom:
                PhotonNetwork.LeaveLobby();
                RoomGrid.SetActive(false);
                RoomGridFull.SetActive(false);
                refreshTxt.SetActive(false);
                RandomRoom.SetActive(false);
                roomAvailableTxt.SetActive(false);
                break;

			case Status.Choose:
				online_text.SetActive(false);
                CreateRoom.SetBool("isOn", false);
                JoinRoom.SetBool("isOn", false);
                break;

            case Status.CreateRoom:
                CreateRoom.SetBool("isOn", false);
                CreateRoom.SetBool("isSelected", false);
                roomNameTxt.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Shows one menu state's widgets and puts its selection at the start.
    /// </summary>
    private void ButtonsOn(Status status)
    {
        switch (status)
        {
            case Status.FindRoom:
                // Joining the lobby is what makes Photon send the room list. The list built just
                // below uses whatever the client holds right now, and RoomRefreshLoop rebuilds it
                // as updates arrive.
                PhotonNetwork.JoinLobby();
                refreshRate = i_refreshRate;
                RoomGrid.SetActive(true);
                RoomGridFull.SetActive(true);
                refreshTxt.SetActive(true);
                RandomRoom.SetActive(true);
                roomAvailableTxt.SetActive(false);

                for (int i = 0; i < RoomGrid.transform.childCount; i++)
                {
                    Destroy(RoomGrid.transform.GetChild(i).gameObject);
                }

                foreach (RoomInfo roomInfo in PhotonNetwork.GetRoomList())
                {
                    if (roomInfo.playerCount < 2)
                    {
                        GameObject newRoom = Instantiate(RoomButton) as GameObject;
                        newRoom.GetComponent<RoomButton>().SetRoomName(roomInfo);
                        newRoom.transform.SetParent(RoomGrid.transform, false);

                    }
                }

                for (int i = 0; i < RoomGridFull.transform.childCount; i++)
                {
                    Destroy(RoomGridFull.transform.GetChild(i).gameObject);
                }

                foreach (RoomInfo roomInfo in PhotonNetwork.GetRoomList())
                {
                    if (roomInfo.playerCount >= 2)
                    {
                        GameObject newRoom = Instantiate(RoomButtonFull) as GameObject;
                        newRoom.GetComponent<RoomButton>().SetRoomName(roomInfo);
                        newRoom.transform.SetParent(RoomGridFull.transform, false);
                    }
                }

                if (PhotonNetwork.countOfRooms <= 0)
                {
                    roomAvailableTxt.SetActive(true);
                }

                roomSelected = 0;
                curSelected = RandomRoom.GetComponent<RoomButton>();
                curSelected.Highlight();
                break;
		case Status.Choose:
				online_text.SetActive(true);
			CreateRoom.SetBool("isOn", true);
			JoinRoom.SetBool("isOn", true);
			CreateRoom.SetBool("isSelected", true);
			JoinRoom.SetBool("isSelected", false);
			choose = 0;
			break;
		case Status.CreateRoom:
			// Entering the create screen already requests a two-player room named after the
			// player. OnCreatedRoom fires once the server confirms it.
			PhotonNetwork.CreateRoom(GameplayController.instance.GetPlayerName(), new RoomOptions() {maxPlayers = 2}, null);
			break;
	  
        }
    }

    /// <summary>
    /// Photon callback when JoinRandomRoom finds no open room: this client creates a room named
    /// after the player instead.
    /// </summary>
    private void OnPhotonRandomJoinFailed()
    {

        // No room available:


        PhotonNetwork.CreateRoom(GameplayController.instance.GetPlayerName(), new RoomOptions() {maxPlayers = 2}, null);

    }

    private void ChooseUp()
    {
        choose = 0;
        CreateRoom.SetBool("isSelected", true);
        JoinRoom.SetBool("isSelected", false);
    }

    private void ChooseDown()
    {
        choose = 1;
        JoinRoom.SetBool("isSelected", true);
        CreateRoom.SetBool("isSelected", false);
    }

    /// <summary>
    /// Example: choose 1 (join highlighted) becomes Status.FindRoom, and choose 0 becomes
    /// Status.CreateRoom.
    /// </summary>
    private void ChooseEnter()
    {
        ButtonsOff(_status);
        _status = (Status)choose;
        ButtonsOn(_status);
        StartCoroutine(inputDelay());
    }

    private void CreateUp()
    {
        CreateRoom.SetBool("isSelected", true);
        choose = 0;
    }

    private void CreateDown()
    {
        CreateRoom.SetBool("isSelected", false);
        choose = 1;
    }

    private void CreateEnter()
    {
        // A roomName still equal to its default "Room Name" counts as no name given. Random.Range
        // with float bounds returns a float, so the suffix is that float's default text, an
        // exponent form such as 4.5E+11.
        if (roomName == "Room Name")
        {
            roomName = "room" + Random.Range(1.0e+11f, 1.0e+12f);
        }
        
        // isVisible keeps the room in the list other clients see in the lobby. maxPlayers 2 means
        // that once a second player joins, the room moves to the full grid.
        PhotonNetwork.CreateRoom(roomName, new RoomOptions() { isVisible = true, maxPlayers = 2}, null);
    }
    /// <summary>
    /// Called every frame in FindRoom: counts refreshRate down by the frame time and, at zero,
    /// rebuilds both grids, resets the selection to RandomRoom and restarts the count at
    /// i_refreshRate.
    /// </summary>
    private void RoomRefreshLoop()
    {
        if (refreshRate <= 0)
        {
            roomAvailableTxt.SetActive(false);

            for (int i = 0; i < RoomGrid.transform.childCount; i++)
            {
                Destroy(RoomGrid.transform.GetChild(i).gameObject);
            }

            foreach (RoomInfo roomInfo in PhotonNetwork.GetRoomList())
            {
                if (roomInfo.playerCount < 2)
                {
                    GameObject newRoom = Instantiate(RoomButton) as GameObject;
                    newRoom.GetComponent<RoomButton>().SetRoomName(roomInfo);
                    newRoom.transform.SetParent(RoomGrid.transform, false);

                }
            }

            for (int i = 0; i < RoomGridFull.transform.childCount; i++)
            {
                Destroy(RoomGridFull.transform.GetChild(i).gameObject);
            }

            foreach (RoomInfo roomInfo in PhotonNetwork.GetRoomList())
            {
                if (roomInfo.playerCount >= 2)
                {
                    GameObject newRoom = Instantiate(RoomButtonFull) as GameObject;
                    newRoom.GetComponent<RoomButton>().SetRoomName(roomInfo);
                    newRoom.transform.SetParent(RoomGridFull.transform, false);
                }
            }

            if (PhotonNetwork.countOfRooms <= 0)
            {
                roomAvailableTxt.SetActive(true);
            }

            roomSelected = 0;
            curSelected = RandomRoom.GetComponent<RoomButton>();
            curSelected.Highlight();
            refreshRate = i_refreshRate;
        }
        else
        {
            refreshRate -= Time.deltaTime;
        }
    }
}
