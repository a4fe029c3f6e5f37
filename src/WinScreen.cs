/*
 * Drives the post-match screen. Awake reads the winner and both characters from
 * GameplayController, poses the winner and loser models, plays the winner's theme and opens the
 * doors, then blocks input until connected() runs. Each player moves a highlight over rematch,
 * character select and quit; Enter sends a vote to every client through EnterSelection, and Back
 * withdraws it. The master client resolves the outcome once both votes are in, and the resulting
 * RPC loads the next scene for everyone. Update calls a delegate chosen in Awake, so offline play
 * uses one local input set that votes for both sides.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class WinScreen : MonoBehaviour
{
    int countDown;
              

    public Text countDownText;
    public Win_Lose_model redModel;
    public Win_Lose_model blueModel;
    public RoomButton rematch;
    public RoomButton charselect;
    public RoomButton quit;

    RoomButton currentSelect;
    RoomButton P1Select;
    RoomButton P2Select;
    int currentIndex;
    ColorID currentWinner;
    PlayerSelect redPlayer, bluePlayer;

    bool isDelay;
    PhotonView photonView;
    
    /// <summary>
    /// Signature of the per-frame handler; Awake stores OnlineUpdate or OfflineUpdate in _update.
    /// </summary>
    delegate void MainUpdate();

    /// <summary>
    /// True after this client has voted: navigation and Enter are blocked, and only Back is read.
    /// </summary>
    bool ChoiceLockedIn;
    bool P1Connected;
    bool P2Connected;

    /// <summary>
    /// Positions given to whichever model won or lost.
    /// </summary>
    public Vector3 winPos = new Vector3(-4.8f, 3.5f , -30.5f);
    public Vector3 losePos = new Vector3(-1.25f,1.8f, -25.5f);

    public AudioSource s_move;
    public AudioSource s_select;
    public AudioSource s_deselect;
    public AudioSource menuMusic;

    Network networkMode;
    MainUpdate _update;

    GameObject doorCanvas;
    public GameObject p1Win;
    public GameObject p2Win;
    public Text winPercent;

	void Awake () {
        networkMode = GameplayController.instance.GetNetworkMode();
        if (!PhotonNetwork.connected)
        {
            #region Load previous screen
            // Without a Photon connection there is no room to vote in, so the screen returns to
            // the lobby and skips the setup.
            Application.LoadLevel("NetVsLobby");
            return;
            #endregion
        }
        else
        {
            #region get sounds
            // Input stays blocked until connected() clears this.
            isDelay = true;

            s_move = GameObject.Find("menu_move").GetComponent<AudioSource>();
            s_select = GameObject.Find("menu_select").GetComponent<AudioSource>();
            s_deselect = GameObject.Find("menu_deselect").GetComponent<AudioSource>();
            menuMusic = GameObject.Find("menuMusic").GetComponent<AudioSource>();
            #endregion

            #region countdown
            countDown = 3;
            countDownText.text = "Select: " + countDown;
            #endregion

            #region Player Selection
            P1Select = null;
            P2Select = null;
            ChoiceLockedIn = false;
            #endregion
            photonView = transform.GetComponent<PhotonView>();

            #region get player info
            currentWinner = GameplayController.instance.GetWinner();
            redPlayer = GameplayController.instance.GetP1Type();
            bluePlayer = GameplayController.instance.GetP2Type();
            #endregion

            // A value of 1 or below is shown as "<1%"; for example, 37 shows "37%".
            if (GameplayController.instance.WinPercent() > 1)
                winPercent.text = GameplayController.instance.WinPercent() + "%";
            else
                winPercent.text = "<1%";

            Debug.Log(currentWinner);
            Debug.Log(redPlayer);
            Debug.Log(bluePlayer);
            
            // Door slots 1 and 2 receive the red and blue characters' PlayerSelect values as ints.
            doorBehavior.m_instance.SetPlayer((int)redPlayer, 1);
            doorBehavior.m_instance.SetPlayer((int)bluePlayer, 2);

            // set red or blue models and play winning music
            if (currentWinner == ColorID.RED)
            {
                PlayWinMusic(redPlayer);

                redModel.SetPos(winPos);
                blueModel.SetPos(losePos);
                redModel.SetModel(redPlayer, true);
                blueModel.SetModel(bluePlayer, false);
                p1Win.SetActive(true);
                doorBehavior.m_instance.SetWinner(1);

            }
            else if (currentWinner == ColorID.BLUE)
            {
                PlayWinMusic(bluePlayer);

                blueModel.SetPos(winPos);
                redModel.SetPos(losePos);

                blueModel.SetModel(bluePlayer, true);
                redModel.SetModel(redPlayer, false);
                p2Win.SetActive(true);
                doorBehavior.m_instance.SetWinner(2);

            }

            // Runs whoever won. If the winner was neither RED nor BLUE, no model is posed, no
            // theme plays and no banner shows.
            doorBehavior.m_instance.OpenDoorsOnWin();

            currentIndex = 0;
            currentSelect = rematch;
            // Deselect followed by Highlight leaves rematch showing the highlight sprite as the
            // starting choice.
            currentSelect.Deselect();
            currentSelect.Highlight();
        }   

        #region set up update function and call AllIsConnected function
            _update = OnlineUpdate;
            if (networkMode == Network.Offline)
            {
                _update = OfflineUpdate;
                // Offline there is no second client to call connected, so it runs here directly.
                connected();
            }
            
            // The non-master client announces its arrival to all clients, so both unlock input and
            // start the model animations once the second client has the scene.
            if (!PhotonNetwork.isMasterClient)
                photonView.RPC("connected", PhotonTargets.All);
        #endregion

	}

    /// <summary>
    /// Unlocks input and starts both models' animations on every client that receives it.
    /// </summary>
    [PunRPC]
    public void connected()
    {
        isDelay = false;
        blueModel.PlayAnimation();
        redModel.PlayAnimation();
    }

	void Update () {
        _update();

    }

    void OnlineUpdate()
    {
        bool p1Down = InputManager.isDown();
        bool p1Up = InputManager.isUp();

        bool p1Enter = InputManager.isEnter();
        bool p1Back = InputManager.isBack();


        // The index clamps to 0..2: 0 is rematch, 1 is character select, 2 is quit. For example,
        // Down at 2 stays at 2.
        if (p1Down && !isDelay && !ChoiceLockedIn)
        {
            s_move.Play();
            Delay();
            currentIndex++;
            if (currentIndex >= 2)
                currentIndex = 2;


            ChangeSelection();
        }
        if (p1Up && !isDelay && !ChoiceLockedIn)
        {
            s_move.Play();
            Delay();
            currentIndex--;
            if (currentIndex <= 0)
                currentIndex = 0;
            ChangeSelection();
        }
        // The vote carries this client's side (1 or 2) and its index. Locking first stops a second
        // Enter until Back is pressed.
        if (p1Enter && !isDelay && !ChoiceLockedIn)
        {
            s_select.Play();
            ChoiceLockedIn = true;
            Delay();
            if (GameplayController.instance.IsPlayer1())
                photonView.RPC("EnterSelection", PhotonTargets.All, 1, currentIndex);
            else if (GameplayController.instance.IsPlayer2())
                photonView.RPC("EnterSelection", PhotonTargets.All, 2, currentIndex);
        }
        // Back acts only after a vote, and it clears this side's vote on every client.
        if (p1Back && !isDelay && ChoiceLockedIn)
        {
            s_deselect.Play();
            ChoiceLockedIn = false;
            Delay();
            if (GameplayController.instance.IsPlayer1())
                photonView.RPC("UndoSelection", PhotonTargets.All, 1);
            else if (GameplayController.instance.IsPlayer2())
                photonView.RPC("UndoSelection", PhotonTargets.All, 2);

        }

    }

    /// <summary>
    /// Offline, one local player's input decides for both sides, so each Enter sends the same index
    /// as both players' votes and both votes arrive together.
    /// </summary>
    void OfflineUpdate()
    {
        if (InputManager.isDown_p1() && !isDelay && !ChoiceLockedIn)
        {
            s_move.Play();
            Delay();
            currentIndex++;
            if (currentIndex >= 2)
                currentIndex = 2;

            ChangeSelection();
        }
        if (InputManager.isUp_p1() && !isDelay && !ChoiceLockedIn)
        {
            s_move.Play();
            Delay();
            currentIndex--;
            if (currentIndex <= 0)
                currentIndex = 0;
            ChangeSelection();
        }
        if (InputManager.isEnter_p1() && !isDelay && !ChoiceLockedIn)
        {
            s_select.Play();
            ChoiceLockedIn = true;
            Delay();
            photonView.RPC("EnterSelection", PhotonTargets.All, 1, currentIndex);
            photonView.RPC("EnterSelection", PhotonTargets.All, 2, currentIndex);
        }
        if (InputManager.isBack_p1() && !isDelay && ChoiceLockedIn)
        {
            s_deselect.Play();
            ChoiceLockedIn = false;
            Delay();
            photonView.RPC("UndoSelection", PhotonTargets.All, 1);
            photonView.RPC("UndoSelection", PhotonTargets.All, 2);

        }
    }

    /// <summary>
    /// Picks the winning character's theme from SoundManager; any other PlayerSelect plays the menu
    /// music.
    /// </summary>
    void PlayWinMusic(PlayerSelect _winner)
    {

		switch (_winner)
		{
			case PlayerSelect.Ndoul:
                Debug.Log("doul");
				SoundManager.instance.theme_ndoul.Play();
				break;
			case PlayerSelect.Kseth:
                Debug.Log("seth");
				SoundManager.instance.theme_kseth.Play();
				break;
			case PlayerSelect.Croc:
                Debug.Log("croc");
				SoundManager.instance.theme_zolwani.Play();
				break;
			case PlayerSelect.Chain:
                Debug.Log("chain");
				SoundManager.instance.theme_unchained.Play();
				break;
			case PlayerSelect.Mech:
                Debug.Log("mech");
				SoundManager.instance.theme_xernok.Play();
				break;
            default:
                menuMusic.Play();
                break;
			
		}
        
    }

    /// <summary>
    /// Moves the highlight to the button for currentIndex; an index outside 0..2 keeps the current
    /// button.
    /// </summary>
    void ChangeSelection()
    {
        currentSelect.Deselect();
        switch (currentIndex)
        {
            case 0:
                currentSelect = rematch;
            break;
            case 1:
                currentSelect = charselect;
            break;
            case 2:
                currentSelect = quit;
            break;
        }

        currentSelect.Highlight();
    }

    /// <summary>
    /// Priority is quit, then character select, then rematch, whichever player chose it. For
    /// example, P1 rematch plus P2 character select loads character select for both.
    /// </summary>
    void DetermineSelection()
    {
        if (P1Select == quit || P2Select == quit)
            photonView.RPC("Quit", PhotonTargets.All);
        else if (P1Select == charselect || P2Select == charselect)
            photonView.RPC("LoadCharSelect", PhotonTargets.All);
        else if (P1Select == rematch || P2Select == rematch)
            photonView.RPC ("Rematch", PhotonTargets.All);
        else if (P1Select == null && P2Select == null)//in case both players disconnected
            photonView.RPC("Quit", PhotonTargets.All);
    }

    /// <summary>
    /// Runs on every client and leaves this client's currentSelect as it is. A quit vote (index 2)
    /// makes each receiving client send Quit to all without waiting for the other vote.
    /// </summary>
    [PunRPC]
    void EnterSelection(int playerNum, int currentIndex)
    {
        // The parameter currentIndex hides the field, so the vote uses the sender's index. An
        // index outside 0..2 falls back to this client's current highlight.
        RoomButton vote = currentSelect;
        switch (currentIndex) 
        {
            case 0:
                 vote = rematch;
                break;
            case 1:
                vote = charselect;
                break;
            case 2:
                vote = quit;
                photonView.RPC("Quit", PhotonTargets.All);
                break;
        }
        if (playerNum == 1)
            P1Select = vote;                  

        else if (playerNum == 2)
            P2Select = vote;
        
        
        // Only the master client resolves, and only once both votes are non-null, so each outcome
        // RPC is sent once.
        if (PhotonNetwork.isMasterClient)
        {
            if (P1Select != null && P2Select != null)
            {
                DetermineSelection();
            }
        }
    }

    /// <summary>
    /// Clears one side's vote. Because resolution needs both votes, a cleared side holds up the
    /// outcome until it votes again.
    /// </summary>
    [PunRPC]
    public void UndoSelection(int playerNum)
    {
        if (playerNum == 1)
        {
            P1Select = null;
        }
        else if (playerNum == 2)
        {
            P2Select = null;
        }

    }

    [PunRPC]
    public void Rematch()
    {
        StopCoroutine(inputDelay());
        // "Level" is loaded through PhotonNetwork, like character select, so scene sync applies.
        PhotonNetwork.LoadLevel("Level");
    }

    [PunRPC]
    public void LoadCharSelect()
    {
        StopCoroutine(inputDelay());
        PhotonNetwork.LoadLevel("NetVsCharSelect");
    }

    /// <summary>
    /// Leaves the Photon room and loads the title screen locally, on each client that receives it.
    /// </summary>
    [PunRPC]
    public void Quit()
    {
        StopCoroutine(inputDelay());
        PhotonNetwork.LeaveRoom();
        Application.LoadLevel("TitleScreen");
    }

    #region input delay

    /// <summary>
    /// Clears isDelay 0.1 s after Delay sets it.
    /// </summary>
    public IEnumerator inputDelay()
    {
        yield return new WaitForSeconds(.1f);
        isDelay = false;
    }
    void Delay()
    {
        isDelay = true;
        StartCoroutine(inputDelay());
    }
    
    #endregion

    /// <summary>
    /// Photon callback when the other player leaves: with no one left to vote with, this client
    /// leaves the room and returns to the title screen.
    /// </summary>
    public void OnPhotonPlayerDisconnected()
    {
        if (PhotonNetwork.inRoom)
        {
            PhotonNetwork.LeaveRoom();
        }
        Application.LoadLevel("TitleScreen");
    }

    public void Old()
    {
    }
}
