/*
 * Drives a two-player character select screen and then a map select screen, either online through
 * Photon or offline for two local players. Awake reads the mode from GameplayController and stores
 * a per-frame handler in the _update delegate, which Update calls each frame. The handlers
 * (waiting, character select, map select, door close) hand off to each other by reassigning that
 * delegate. Cursor moves walk between tiles through each tile's CharSelectTransitions neighbours,
 * and a short coroutine gate throttles them. Names, ready flags, info panels and map highlights
 * reach every client through RPCs; when both ready markers are showing, MapSelectOn opens map
 * select, and confirming a map closes the doors before the master client loads the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NetVsCharSelect : MonoBehaviour
{
	/// <summary>
	/// Arrow key codes serve only as direction tags passed to AdjustSelector and AdjustMap; actual
	/// input is read through InputManager.
	/// </summary>
	const KeyCode Up = KeyCode.UpArrow;
	const KeyCode Down = KeyCode.DownArrow;
	const KeyCode Right = KeyCode.RightArrow;
	const KeyCode Left = KeyCode.LeftArrow;
	
	/*****Private Variables******/
	private int p1Select;
	/// <summary>
	/// Starting character values, 1 for player 1 and 2 for player 2, together with p1Select above;
	/// Awake casts them to PlayerSelect and hands them to GameplayController.
	/// </summary>
	private int p2Select;
	/// <summary>
	/// Index of the highlighted map: 0 to 2 under AdjustMap, in the order Palace, Cave, Oasis.
	/// SetMap casts it to MapSelect.
	/// </summary>
	private int map;
	private GameplayController gameplayController;
	private PhotonView photonView;

	//Character Select Positions
	public Animator kseth;
	/// <summary>
	/// The five character tiles. SetInfo compares the current selection against these references to
	/// pick a PlayerSelect value; ndoul is player 1's starting tile and kseth is player 2's.
	/// </summary>
	public Animator ndoul;
	public Animator xernok;
	public Animator zolwani;
	public Animator unchain;
	
	/// <summary>
	/// True while InputDelay runs. While it is set, directional input is skipped, so cursor and map
	/// moves happen at most once per inputDelay seconds.
	/// </summary>
	private bool isDelay;
	/// <summary>
	/// Online, this holds the local player's tile, whichever side they are on. Offline, it holds
	/// player 1's tile, and currentSelection_p2 holds player 2's.
	/// </summary>
	private Animator currentSelection;
	private Animator currentSelection_p2;
	/// <summary>
	/// The red viewer pairs with player 1 and the blue viewer with player 2 throughout Highlight
	/// and the Activate viewer RPCs.
	/// </summary>
	public GameObject modelViewerRed;
	public GameObject modelViewerBlue;

	//Text
	public Text p1_name;
	public Text p2_name;
	public GameObject versusTitle;
	public GameObject onlineTitle;

	/*****Public Variables******/
	public GameObject p1Rdy;
	/// <summary>
	/// Ready markers. Their active state is how the select handlers tell that both sides have
	/// locked in; P1Rdy and P2Rdy also hide the matching info panel.
	/// </summary>
	public GameObject p2Rdy;
	public GameObject palace;
	public GameObject cave;
	public GameObject oasis;
	public GameObject charSelect;
	public GameObject mapSelect;
	/// <summary>
	/// Set when player 1 (or, online, the local player) confirms. It blocks cursor moves and turns
	/// Back into an unready step instead of leaving. LockIn_p2 does the same for offline player 2.
	/// </summary>
	private bool LockIn;
	private bool LockIn_p2;
	/// <summary>
	/// The current per-frame handler. It must be assigned before the first Update, since Update
	/// calls it unchecked.
	/// </summary>
	public _Update _update;

	/// <summary>
	/// Read only by BothConnectedTest, which acts only when both flags are true.
	/// </summary>
	public bool p1Connect = false;
	public bool p2Connect = false;
	
	/*Audio*/
	public AudioSource s_move;
	public AudioSource s_select;
	public AudioSource s_deselect;

	/*******Connect Variables*******/
	public GameObject waiting;
	/// <summary>
	/// Panels describing the highlighted character. Online they stay hidden until ConnectProtocol
	/// runs.
	/// </summary>
	public GameObject p1Info;
	public GameObject p2Info;

	/// <summary>
	/// Upper bound used only by AdjustMapChoice, which wraps map within 1 to maxMaps.
	/// </summary>
	private int maxMaps = 3;
	/// <summary>
	/// Seconds that InputDelay keeps isDelay set after each cursor or map move.
	/// </summary>
	private float inputDelay = .15f;

	/// <summary>
	/// Found by name in Awake and disabled there, so the door overlay stays hidden until
	/// RPCCloseDoors enables it.
	/// </summary>
	private GameObject doorCanvas;

	/// <summary>
	/// Read once in Awake; MapSelectMode branches on it.
	/// </summary>
	private Network networkMode;

	/// <summary>
	/// Online without a Photon connection, this returns straight to the lobby. Online with a
	/// connection, it sets defaults and then either waits or starts the handshake. Offline, it sets
	/// defaults and starts selection for both local players at once.
	/// </summary>
	void Awake(){
		gameplayController = GameplayController.instance;
		networkMode = gameplayController.GetNetworkMode();

		photonView = GetComponent<PhotonView>();
		doorCanvas = GameObject.Find("DoorCanvas");
		doorCanvas.GetComponent<Canvas>().enabled = false;

		if (networkMode == Network.Online)
		{
			if(!PhotonNetwork.connected){
				// WaitingUpdate is assigned so that Update never calls a null delegate while this
				// scene is still running.
				_update = WaitingUpdate;
				Application.LoadLevel("NetVsLobby");
			}
			else{
				// With this set, PhotonNetwork.LoadLevel on the master client (as in
				// DoorCloseAnimation) also moves the other clients to the level.
				PhotonNetwork.automaticallySyncScene = true;

				// Same defaults as offline: value 1 for player 1 and 2 for player 2, recorded in
				// GameplayController before any cursor move.
				p1Select = 1;
				p2Select = 2;

				p1Info.SetActive(false);
				p2Info.SetActive(false);

				GameplayController.instance.SetP1Type((PlayerSelect)p1Select);
				GameplayController.instance.SetP2Type((PlayerSelect)p2Select);

				LockIn = false;
				LockIn_p2 = false;
				isDelay = false;

				_update = WaitingUpdate;
				
				onlineTitle.SetActive(true);

				// Audio sources are looked up by object name, replacing whatever was assigned in
				// the inspector.
				s_move = GameObject.Find("menu_move").GetComponent<AudioSource>();
				s_select = GameObject.Find("menu_select").GetComponent<AudioSource>();
				s_deselect = GameObject.Find("menu_deselect").GetComponent<AudioSource>();

				// Handshake: the master client only shows the waiting panel. The client that finds
				// the room full calls ConnectProtocol on every client, so selection starts on both
				// at once. A non-master client in a room that is not yet full also waits.
				if (PhotonNetwork.isMasterClient)
				{
					waiting.SetActive(true);
				}
				else if (PhotonNetwork.room.playerCount == PhotonNetwork.room.maxPlayers)
				{
					photonView.RPC("ConnectProtocol", PhotonTargets.All);
				} else {
					waiting.SetActive(true);
				}
			}
		}
		else if (networkMode == Network.Offline) {
				// Offline, both players run on this one instance, so setup goes straight into
				// OfflineConnectProtocol with no waiting.
				p1Select = 1;
				p2Select = 2;
				GameplayController.instance.SetP1Type((PlayerSelect)p1Select);
				GameplayController.instance.SetP2Type((PlayerSelect)p2Select);
				
				LockIn = false;
				isDelay = false;
				_update = WaitingUpdate;

				s_move = GameObject.Find("menu_move").GetComponent<AudioSource>();
				s_select = GameObject.Find("menu_select").GetComponent<AudioSource>();
				s_deselect = GameObject.Find("menu_deselect").GetComponent<AudioSource>();

				versusTitle.SetActive(true);
				OfflineConnectProtocol();
		}
	}

	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
	}

	//Enumerate Input
	IEnumerator InputDelay(){
		isDelay = true;
		yield return new WaitForSeconds(inputDelay);
		isDelay = false;
	}

	[PunRPC]
	public void BothConnectedTest(){
		if(p1Connect && p2Connect){
			photonView.RPC("ConnectProtocol", PhotonTargets.All);
			if (PhotonNetwork.room.playerCount == PhotonNetwork.room.maxPlayers)
				waiting.SetActive(false);
			else
				waiting.SetActive(true);
		}
	}
	
	/// <summary>
	/// Sets up both sides on this machine. Player 1 starts on ndoul with the red viewer, player 2
	/// on kseth with the blue viewer, and map 0 is recorded before input switches to
	/// OfflineCharSelectUpdate. AllBuffered calls are also delivered to clients that join later.
	/// </summary>
	public void OfflineConnectProtocol(){
		photonView.RPC("ActivateRedModelViewer", PhotonTargets.All, true);
		photonView.RPC("SetP1Name", PhotonTargets.AllBuffered, "Player 1");	
		currentSelection = ndoul;
		OfflineHighlight(currentSelection, 1);
		modelViewerRed.GetComponent<PhotonView>().RPC("AdjustModelViewer", PhotonTargets.AllBuffered);
		
		photonView.RPC("ActivateBlueModelViewer", PhotonTargets.All, true);
		photonView.RPC("SetP2Name", PhotonTargets.AllBuffered, "Player 2");
		currentSelection_p2 = kseth;
		OfflineHighlight(currentSelection_p2, 2);
		modelViewerBlue.GetComponent<PhotonView>().RPC("AdjustModelViewer", PhotonTargets.AllBuffered);	

		waiting.SetActive(false);

		map = 0;
		photonView.RPC("SetMap", PhotonTargets.All, map);
		
		_update = OfflineCharSelectUpdate;
	}
	
	[PunRPC]
	public void ConnectProtocol(){
		if(gameplayController.IsPlayer1()){
			photonView.RPC("ActivateRedModelViewer", PhotonTargets.All, true);
			photonView.RPC("SetP1Name", PhotonTargets.AllBuffered, PlayerPrefs.GetString("Name"));	
			currentSelection = ndoul;
			Highlight(currentSelection);
			modelViewerRed.GetComponent<PhotonView>().RPC("AdjustModelViewer", PhotonTargets.AllBuffered);
		}
		else if(gameplayController.IsPlayer2()){
			photonView.RPC("ActivateBlueModelViewer", PhotonTargets.All, true);
			photonView.RPC("SetP2Name", PhotonTargets.AllBuffered, PlayerPrefs.GetString("Name"));	
			currentSelection = kseth;		
			Highlight(currentSelection);
			modelViewerBlue.GetComponent<PhotonView>().RPC("AdjustModelViewer", PhotonTargets.AllBuffered);
		}
		
		p1Info.SetActive(true);
		p2Info.SetActive(true);

		waiting.SetActive(false);

		map = 0;
		photonView.RPC("SetMap", PhotonTargets.All, map);
		
		_update = CharSelectUpdate;
	}

	[PunRPC]
	public void DisconnectProtocol()
	{
		_update = WaitingUpdate;
		if (gameplayController.IsPlayer1())
		{
			photonView.RPC("ActivateRedModelViewer", PhotonTargets.All, false);
			Deselect(currentSelection);
		}
		else if (gameplayController.IsPlayer2())
		{
			photonView.RPC("ActivateBlueModelViewer", PhotonTargets.All, false);
			Deselect(currentSelection);
		}

		if (PhotonNetwork.inRoom)
		{
			PhotonNetwork.LeaveRoom();
		}

		Application.LoadLevel("TitleScreen");
	}

	[PunRPC]
	void SetP1Name(string _name){
		p1_name.text = _name;
		p1_name.gameObject.SetActive(true);
	}

	[PunRPC]
	void SetP2Name(string _name){
		p2_name.text = _name;
		p2_name.gameObject.SetActive(true);
	}
	
	/****** Controller State Machines ******/
	void Update ()
    {
        _update();
	}

	/// <summary>
	/// Back leaves the room and returns to the lobby. Nothing else is handled until a protocol
	/// method swaps the handler.
	/// </summary>
	void WaitingUpdate()
	{
		if (InputManager.isBack())
		{
			s_deselect.Play();
			PhotonNetwork.LeaveRoom();
			Application.LoadLevel("NetVsLobby");
		}
	}
	
	/// <summary>
	/// Online handler. Each true direction check moves the cursor, so two directions pressed in the
	/// same frame move it twice before the delay takes effect. Enter locks in and broadcasts this
	/// side's ready flag.
	/// </summary>
	public void CharSelectUpdate()
    {
		if(!LockIn && !isDelay)
		{
			if(InputManager.isUp())
			{ 
				s_move.Play();
				AdjustSelector(Up);
			}
			if(InputManager.isDown())
			{ 
				s_move.Play();
				AdjustSelector(Down);
			}
			if(InputManager.isLeft())
			{
				s_move.Play();
				AdjustSelector(Left);
			}
			if(InputManager.isRight())
			{
				s_move.Play();
				AdjustSelector(Right);
			}
		}

		if(InputManager.isEnter())
        {
            LockIn = true;
        	s_select.Play();
			ToggleInfoOnline();

			if (gameplayController.IsPlayer2())
			{
				photonView.RPC("P2Rdy", PhotonTargets.AllBuffered, true);
			}
			else if (gameplayController.IsPlayer1())
			{
				photonView.RPC("P1Rdy", PhotonTargets.AllBuffered, true);
			}

			// Map select is triggered from this client only if both markers are already active
			// here. MapSelectOn then switches every client.
			if (p1Rdy.GetActive() && p2Rdy.GetActive())
			{
				 photonView.RPC("MapSelectOn", PhotonTargets.All);
				 return;
			}
		}

		if(InputManager.isExtra())
		{

		}

		// While not locked, Back ends the session for both players through DisconnectProtocol.
		// While locked, it only unlocks and clears this side's ready flag.
		if(InputManager.isBack())
		{
			if (!LockIn) {
				s_deselect.Play();
				photonView.RPC("DisconnectProtocol", PhotonTargets.All);
			} else if (LockIn) {
				LockIn = false;
				s_deselect.Play();
				ToggleInfoOnline();

				if (gameplayController.IsPlayer2())
				{
					photonView.RPC("P2Rdy", PhotonTargets.AllBuffered, false);
				}
				else if (gameplayController.IsPlayer1())
				{
					photonView.RPC("P1Rdy", PhotonTargets.AllBuffered, false);
				}
			}
		}
	}

	/// <summary>
	/// Offline handler for two local players. Each side has its own _p1 or _p2 input reads, lock
	/// flag and selection, but both share the single isDelay gate, so a move by either side pauses
	/// both cursors for inputDelay.
	/// </summary>
	public void OfflineCharSelectUpdate()
    {
		/***** P1 Input */
		if(!LockIn && !isDelay)
		{
			if(InputManager.isUp_p1())
			{ 
				s_move.Play();
				AdjustSelector(Up, 1);
			}
			if(InputManager.isDown_p1())
			{ 
				s_move.Play();
				AdjustSelector(Down, 1);
			}
			if(InputManager.isLeft_p1())
			{
				s_move.Play();
				AdjustSelector(Left, 1);
			}
			if(InputManager.isRight_p1())
			{
				s_move.Play();
				AdjustSelector(Right, 1);
			}
		}

		if(InputManager.isEnter_p1())
        {
            LockIn = true;
        	s_select.Play();
			ToggleInfo_p1();

			photonView.RPC("P1Rdy", PhotonTargets.AllBuffered, true);
			// Offline, the locked character is recorded in GameplayController here from the tile's
			// playerType. RPCCloseDoors later reads it back.
			GameplayController.instance.SetP1Type(currentSelection.gameObject.GetComponent<CharSelectTransitions>().playerType);
			
			// Whichever player locks in second finds both markers active and opens map select. The
			// return skips the rest of this frame's input, including player 2's.
			if (p1Rdy.GetActive() && p2Rdy.GetActive())
			{
				 photonView.RPC("MapSelectOn", PhotonTargets.All);
				 return;
			}
		}
		if(InputManager.isExtra_p1())
		{

		}

		if(InputManager.isBack_p1())
		{
			if (!LockIn) {
				s_deselect.Play();
				photonView.RPC("DisconnectProtocol", PhotonTargets.All);
			} else if (LockIn) {
				LockIn = false;
				s_deselect.Play();
				ToggleInfo_p1();
				photonView.RPC("P1Rdy", PhotonTargets.AllBuffered, false);
			}
		}
		/***** P2 Input */
		if(!LockIn_p2 && !isDelay)
		{
			if(InputManager.isUp_p2())
			{ 
				s_move.Play();
				AdjustSelector(Up, 2);
			}
			if(InputManager.isDown_p2())
			{ 
				s_move.Play();
				AdjustSelector(Down, 2);
			}
			if(InputManager.isLeft_p2())
			{
				s_move.Play();
				AdjustSelector(Left, 2);
			}
			if(InputManager.isRight_p2())
			{
				s_move.Play();
				AdjustSelector(Right, 2);
			}
		}

		if(InputManager.isEnter_p2())
        {
            LockIn_p2 = true;
        	s_select.Play();
			ToggleInfo_p2();
			photonView.RPC("P2Rdy", PhotonTargets.AllBuffered, true);
			// Player 2's lock-in records the character for side 2 the same way.
			GameplayController.instance.SetP2Type(currentSelection_p2.gameObject.GetComponent<CharSelectTransitions>().playerType);
			
			if (p1Rdy.GetActive() && p2Rdy.GetActive())
			{
				 photonView.RPC("MapSelectOn", PhotonTargets.All);
				 return;
			}
		}
		if(InputManager.isExtra_p2())
		{
	
		}

		if(InputManager.isBack_p2())
		{
			if (!LockIn_p2) {
				s_deselect.Play();
				photonView.RPC("DisconnectProtocol", PhotonTargets.All);
			} else if (LockIn_p2) {
				LockIn_p2 = false;
				s_deselect.Play();
				ToggleInfo_p2();
				photonView.RPC("P2Rdy", PhotonTargets.AllBuffered, false);
			}
		}

		// Escape leaves regardless of either lock state.
		if(InputManager.isBack_Esc())
		{
            s_deselect.Play();
			photonView.RPC("DisconnectProtocol", PhotonTargets.All);
		}
	}

    /// <summary>
    /// Flips only the info panel that belongs to this client's player slot.
    /// </summary>
    private void ToggleInfoOnline()
    {
        if (gameplayController.IsPlayer1())
        {
            if (p1Info.GetActive())
                p1Info.SetActive(false);
            else
                p1Info.SetActive(true);
        }
        else if (gameplayController.IsPlayer2())
        {
            if (p2Info.GetActive())
                p2Info.SetActive(false);
            else
                p2Info.SetActive(true);
        }
    }

    private void ToggleInfo_p1()
    {
        if (p1Info.GetActive())
            p1Info.SetActive(false);
        else
            p1Info.SetActive(true);
    }
    
    private void ToggleInfo_p2()
    {
        if (p2Info.GetActive())
            p2Info.SetActive(false);
        else
            p2Info.SetActive(true);
    }
	
	/// <summary>
	/// Online move: unhighlights the current tile, follows that tile's neighbour link for the
	/// direction, starts the input delay, then highlights the new tile and broadcasts its info. The
	/// neighbour must carry CharSelectTransitions, since Highlight and later moves read that
	/// component from it.
	/// </summary>
	public void AdjustSelector(KeyCode _key)
    {
        Deselect(currentSelection);

        if(_key == Up)
        {
            currentSelection = currentSelection.gameObject.GetComponent<CharSelectTransitions>().GetUp();
        }

        if(_key == Down)
        {
            currentSelection = currentSelection.gameObject.GetComponent<CharSelectTransitions>().GetDown();
        }

        if(_key == Left)
        {
            currentSelection = currentSelection.gameObject.GetComponent<CharSelectTransitions>().GetLeft();
        }

        if(_key == Right)
        {
            currentSelection = currentSelection.gameObject.GetComponent<CharSelectTransitions>().GetRight();
        }
		
		StartCoroutine(InputDelay());
        Highlight(currentSelection);
		SetInfo(currentSelection);
    }
	
	/// <summary>
	/// Offline move: side 1 moves currentSelection with red, side 2 moves currentSelection_p2 with
	/// blue, and any other side value does nothing.
	/// </summary>
	public void AdjustSelector(KeyCode _key, int playerSide)
    {
		if (playerSide == 1)
		{
			Deselect(currentSelection, 1);
			if(_key == Up)
			{
				currentSelection = currentSelection.gameObject.GetComponent<CharSelectTransitions>().GetUp();
			}

			if(_key == Down)
			{
				currentSelection = currentSelection.gameObject.GetComponent<CharSelectTransitions>().GetDown();
			}

			if(_key == Left)
			{
				currentSelection = currentSelection.gameObject.GetComponent<CharSelectTransitions>().GetLeft();
			}

			if(_key == Right)
			{
				currentSelection = currentSelection.gameObject.GetComponent<CharSelectTransitions>().GetRight();

			}
			
			StartCoroutine(InputDelay());
			Highlight(currentSelection, 1);
			SetInfo(currentSelection, 1);
		}

		if (playerSide == 2)
		{
			Deselect(currentSelection_p2, 2);
			if(_key == Up)
			{
				currentSelection_p2 = currentSelection_p2.gameObject.GetComponent<CharSelectTransitions>().GetUp();
			}

			if(_key == Down)
			{
				currentSelection_p2 = currentSelection_p2.gameObject.GetComponent<CharSelectTransitions>().GetDown();
			}

			if(_key == Left)
			{
				currentSelection_p2 = currentSelection_p2.gameObject.GetComponent<CharSelectTransitions>().GetLeft();
			}

			if(_key == Right)
			{
				currentSelection_p2 = currentSelection_p2.gameObject.GetComponent<CharSelectTransitions>().GetRight();
			}
			
			StartCoroutine(InputDelay());
			Highlight(currentSelection_p2, 2);
			SetInfo(currentSelection_p2, 2);
		}
    }

	/// <summary>
	/// Maps the tile reference to a PlayerSelect value, defaulting to Kseth for a tile that is none
	/// of the five. It sends the value as an int to SetInfoP1 or SetInfoP2 according to this
	/// client's slot. For example, xernok becomes Mech, is sent as its int, and every client casts
	/// it back to Mech.
	/// </summary>
	public void SetInfo(Animator currentSelection)
	{
		PlayerSelect _selected = PlayerSelect.Kseth;

		if(currentSelection == kseth)
		{
			_selected = PlayerSelect.Kseth;
		}
        else if (currentSelection == ndoul)
		{
			_selected = PlayerSelect.Ndoul;
		}
        else if (currentSelection == unchain)
		{
			_selected = PlayerSelect.Chain;
		}
        else if (currentSelection == xernok)
        {
            _selected = PlayerSelect.Mech;
        }
        else if (currentSelection == zolwani)
        {
            _selected = PlayerSelect.Croc;
        }


		if (gameplayController.IsPlayer1())
		{
			photonView.RPC("SetInfoP1", PhotonTargets.All, (int)_selected);
		}
		else if (gameplayController.IsPlayer2())
		{
			photonView.RPC("SetInfoP2", PhotonTargets.All, (int)_selected);
		}
		
	}

	[PunRPC]
	void SetInfoP1(int _selected)
	{
		p1Info.GetComponent<InfoSelector>().SetInfo((PlayerSelect)_selected);
	}

	[PunRPC]
	void SetInfoP2(int _selected)
	{
		p2Info.GetComponent<InfoSelector>().SetInfo((PlayerSelect)_selected);
	}
	
	/// <summary>
	/// Same tile mapping as the online overload, but it updates the chosen side's panel directly,
	/// with no RPC.
	/// </summary>
	public void SetInfo(Animator currentSelection, int side)
	{
		PlayerSelect _selected = PlayerSelect.Kseth;

		if(currentSelection == kseth)
		{
			_selected = PlayerSelect.Kseth;
		}
        else if (currentSelection == ndoul)
		{
			_selected = PlayerSelect.Ndoul;
		}
        else if (currentSelection == unchain)
		{
			_selected = PlayerSelect.Chain;
		}
        else if (currentSelection == xernok)
        {
            _selected = PlayerSelect.Mech;
        }
        else if (currentSelection == zolwani)
        {
            _selected = PlayerSelect.Croc;
        }

		if (side == 1)
		{
			p1Info.GetComponent<InfoSelector>().SetInfo(_selected);
		}
		else if (side == 2)
		{
			p2Info.GetComponent<InfoSelector>().SetInfo(_selected);
		}
	}

	/// <summary>
	/// Offline, player 1's controls pick the map. Online, only player 1's client reads input, and
	/// player 2 just receives the highlight RPCs. Enter sends the map and the door close to all
	/// clients, and this client then waits in DoorCloseAnimation.
	/// </summary>
	public void MapSelectMode()
	{
		if (networkMode == Network.Offline)
		{
			if(!isDelay)
			{
				if(InputManager.isUp_p1())
				{ 
					s_move.Play();
					AdjustMap(Up);
				}
				if(InputManager.isDown_p1())
				{ 
					s_move.Play();
					AdjustMap(Down);
				}
			}

			if(InputManager.isEnter_p1())
			{
				s_select.Play();
				photonView.RPC("SetMap", PhotonTargets.All, map);
				photonView.RPC("RPCCloseDoors", PhotonTargets.All);
				_update = DoorCloseAnimation;
			}
		}
		else if (gameplayController.IsPlayer1())
		{
			if(!isDelay)
			{
				if(InputManager.isUp())
				{ 
					s_move.Play();
					AdjustMap(Up);
				}
				if(InputManager.isDown())
				{ 
					s_move.Play();
					AdjustMap(Down);
				}
			}

			if(InputManager.isEnter())
			{
				s_select.Play();
				photonView.RPC("SetMap", PhotonTargets.All, map);
				photonView.RPC("RPCCloseDoors", PhotonTargets.All);
				_update = DoorCloseAnimation;
			}
		}
	}

	/// <summary>
	/// Polls each frame until the door behaviour reports that its close animation is finished. Only
	/// the master client then loads the level, and online the other clients follow through
	/// automaticallySyncScene.
	/// </summary>
	public void DoorCloseAnimation()
	{
		if(!doorBehavior.m_instance.m_runCloseAnimation && PhotonNetwork.isMasterClient){
			PhotonNetwork.LoadLevel("Level");
		}
	}

	/// <summary>
	/// Up decreases map and Down increases it, clamped to 0 to 2 without wrapping: from 2, Down
	/// stays at 2; from 0, Up gives -1 and is clamped back to 0. The matching highlight RPC runs on
	/// all clients even when the value did not change.
	/// </summary>
	void AdjustMap(KeyCode _key)
	{
		if(_key == Up)
		{
			map--;

			if(map < 0)
			{
				map = 0;
			}
		}

		if(_key == Down)
		{
			map++;

			if(map > 2)
			{
				map = 2;
			}
		}

		switch(map)
		{
			case 0:
				photonView.RPC("HighlightPalace", PhotonTargets.All);
				break;
			case 1:
				photonView.RPC("HighlightCave", PhotonTargets.All);
				break;
			case 2:
				photonView.RPC("HighlightOasis", PhotonTargets.All);
				break;
			default: break;
		}

		StartCoroutine(InputDelay());
	}

	/// <summary>
	/// Each highlight RPC lights one map button and deselects the other two, so only one stays
	/// highlighted.
	/// </summary>
	[PunRPC]
	public void HighlightPalace()
	{
		palace.GetComponent<RoomButton>().Highlight();
		cave.GetComponent<RoomButton>().Deselect();
		oasis.GetComponent<RoomButton>().Deselect();
	}

	[PunRPC]
	public void HighlightCave()
	{
		cave.GetComponent<RoomButton>().Highlight();
		palace.GetComponent<RoomButton>().Deselect();
		oasis.GetComponent<RoomButton>().Deselect();
	}

	[PunRPC]
	public void HighlightOasis()
	{
		oasis.GetComponent<RoomButton>().Highlight();
		palace.GetComponent<RoomButton>().Deselect();
		cave.GetComponent<RoomButton>().Deselect();
	}

	/// <summary>
	/// The int is cast straight to MapSelect, so the enum's numbering decides which map each index
	/// means.
	/// </summary>
	[PunRPC]
	public void SetMap(int map)
	{
		GameplayController.instance.SetMap((MapSelect)map);
	}

	[PunRPC]
	public void RPCCloseDoors()
	{
		doorCanvas.GetComponent<Canvas>().enabled = true;
		
		doorBehavior.m_instance.SetPlayer((int)GameplayController.instance.GetP1Type(), 1);
		doorBehavior.m_instance.SetPlayer((int)GameplayController.instance.GetP2Type(), 2);
		doorBehavior.m_instance.CloseDoors();
	}

	[PunRPC]
	public void ActivateRedModelViewer(bool isActive)
	{
		modelViewerRed.SetActive(isActive);
		modelViewerRed.transform.GetChild(0).gameObject.SetActive(isActive);
	}

	[PunRPC]
	public void ActivateBlueModelViewer(bool isActive)
	{
		modelViewerBlue.SetActive(isActive);
		modelViewerBlue.transform.GetChild(0).gameObject.SetActive(isActive);
	}	
	
	[PunRPC]
	public void P1Rdy(bool isReady)
	{
		p1Rdy.SetActive(isReady);
		p1Info.SetActive(!isReady);
	}

	[PunRPC]
	public void P2Rdy(bool isReady)
	{
		p2Rdy.SetActive(isReady);
		p2Info.SetActive(!isReady);
	}

    /// <summary>
    /// Colours the tile by this client's slot (red for player 1, blue for player 2) and asks the
    /// matching viewer, through its own PhotonView with a buffered call, to update.
    /// </summary>
    public void Highlight(Animator selection)
    {
		if (gameplayController.IsPlayer1())
		{
			selection.GetComponent<CharSelectTransitions>().SetRed(true);
			modelViewerRed.GetComponent<PhotonView>().RPC("AdjustModelViewer", PhotonTargets.AllBuffered);
		}
		else if (gameplayController.IsPlayer2())
		{
			selection.GetComponent<CharSelectTransitions>().SetBlue(true);
			modelViewerBlue.GetComponent<PhotonView>().RPC("AdjustModelViewer", PhotonTargets.AllBuffered); 
		}
    }
	
	/// <summary>
	/// Same as the online overload, but the side is given explicitly; OfflineHighlight below has
	/// the same body.
	/// </summary>
	public void Highlight(Animator selection, int playerSide)
    {
        if (playerSide == 1)
		{
			selection.GetComponent<CharSelectTransitions>().SetRed(true);
			modelViewerRed.GetComponent<PhotonView>().RPC("AdjustModelViewer", PhotonTargets.AllBuffered);
		}
        else if (playerSide == 2)
		{
			selection.GetComponent<CharSelectTransitions>().SetBlue(true);
			modelViewerBlue.GetComponent<PhotonView>().RPC("AdjustModelViewer", PhotonTargets.AllBuffered); 
		}
    }
	
	public void OfflineHighlight(Animator selection, int playerSide)
    {
        if (playerSide == 1)
		{
			selection.GetComponent<CharSelectTransitions>().SetRed(true);
			modelViewerRed.GetComponent<PhotonView>().RPC("AdjustModelViewer", PhotonTargets.AllBuffered);
		}
        else if (playerSide == 2)
		{
			selection.GetComponent<CharSelectTransitions>().SetBlue(true);
			modelViewerBlue.GetComponent<PhotonView>().RPC("AdjustModelViewer", PhotonTargets.AllBuffered); 
		}
    }

    /// <summary>
    /// Clears only the colour for this client's slot, so the other player's highlight on a shared
    /// tile stays.
    /// </summary>
    public void Deselect(Animator selection)
    {
		if (gameplayController.IsPlayer1())
		{
			selection.GetComponent<CharSelectTransitions>().SetRed(false);
		}
		else if (gameplayController.IsPlayer2())
		{
			selection.GetComponent<CharSelectTransitions>().SetBlue(false);
		}
    }
	
	public void Deselect(Animator selection, int playerSide)
    {
        if (playerSide == 1)
		{
			selection.GetComponent<CharSelectTransitions>().SetRed(false);
		}
        else if (playerSide == 2)
		{
			selection.GetComponent<CharSelectTransitions>().SetBlue(false);
		}
    }

	[PunRPC]
	private void AdjustMapChoice(int ammount){
		map += ammount;
		if(map > maxMaps)
			map = 1;
		if(map < 1)
			map = maxMaps;
	}

	[PunRPC]
	public void MapSelectOn()
	{
		charSelect.SetActive(false);
		p1Rdy.SetActive(false);
		p2Rdy.SetActive(false);
		versusTitle.SetActive(false);
		onlineTitle.SetActive(false);
		p1_name.gameObject.SetActive(false);
		p2_name.gameObject.SetActive(false);
		modelViewerRed.SetActive(false);
		modelViewerBlue.SetActive(false);
		p1Info.SetActive(false);
		p2Info.SetActive(false);
		
		map = 0;
		_update = MapSelectMode;
		mapSelect.SetActive(true);
		photonView.RPC("HighlightPalace", PhotonTargets.All);
	}

	[PunRPC]
	public void NetworkSwitchToMap() 
	{
		switch(GameplayController.instance.GetMap())
		{
			case MapSelect.Palace:
				break;
			case MapSelect.Oasis:
				break;
			case MapSelect.Cave:
				break;
		}

		PhotonNetwork.LoadLevel("Level");
	}

	/// <summary>
	/// When a player leaves, this client leaves the room if it is still in one and returns to the
	/// title screen.
	/// </summary>
	public void OnPhotonPlayerDisconnected()
	{
		if (PhotonNetwork.inRoom)
		{
			PhotonNetwork.LeaveRoom();
		}

		Application.LoadLevel("TitleScreen");
	}
	
	/// <summary>
	/// Signature for the handlers stored in _update: no arguments and no result.
	/// </summary>
	public delegate void _Update();
}
