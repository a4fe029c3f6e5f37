/*
 * Drives a pair of sliding UI walls, each with a door in front, as a screen transition. Public
 * starters such as CloseDoors and OpenDoors reset one shared timer and raise a phase flag; Update
 * then advances the first flagged phase each frame, lerping positions and sizes until that phase's
 * time is up. A close phase slides everything from open to closed and stops. An open phase narrows
 * and parts the doors, hides them and hands over to a flythrough that enlarges the walls off
 * screen and hides them. The win variants do the same while carrying the red and blue loss
 * overlays.
 */
using UnityEngine;
using UnityEngine.UI;

public class doorBehavior : MonoBehaviour
{
    /// <summary>
    /// Local x positions in canvas units, left mirroring right; a close runs from open (±600) to
    /// closed (±200).
    /// </summary>
    private int m_openLeftPosition = -600;
    private int m_openRightPosition = 600;
    private int m_closedLeftPosition = -200;
    private int m_closedRightPosition = 200;
    /// <summary>
    /// Flythrough end x of ±1000; the open phase uses a quarter of it, and the int division gives
    /// exactly ±250.
    /// </summary>
    private int m_openEpandedLeftPosition = -1000;
    private int m_openEpandedRightPosition = 1000;

    // flythrough settings
    private float m_expandedYPos = 200.0f;
    /// <summary>
    /// Base sizes of 400 × 450 that the close starters restore before a close phase runs.
    /// </summary>
    private float m_baseDoorWidth = 400.0f;
    private float m_baseWallWidth = 400.0f;
    private float m_baseWallHeight = 450.0f;
    /// <summary>
    /// Doors end at 0.5 × 400 = 200 wide after opening; walls end at 3 × base, 1200 × 1350, after a
    /// flythrough.
    /// </summary>
    private float m_expandedDoorScale = 0.5f;
    private float m_expandedWallScale = 3.0f;

    /// <summary>
    /// Found on first access with FindObjectOfType and cached; if none is in the scene it stays
    /// null and the next access searches again.
    /// </summary>
    static private doorBehavior _instance;
    static public doorBehavior m_instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<doorBehavior>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Phase flags, read by Update in this declaration order; the first one set is the only one
    /// advanced in a frame.
    /// </summary>
    public bool m_runCloseAnimation;
    public bool m_runOpenAnimation;
    public bool m_runFlythroughAnimation;
    /// <summary>
    /// Seconds spent in the current phase, shared by all six phases; every starter resets it, as
    /// does the end of a close or open phase.
    /// </summary>
    private float m_animationDuration;

    public bool m_runWinCloseAnimation;
    public bool m_runWinOpenAnimation;
    public bool m_runWinFlythroughAnimation;

    // sounds
    private AudioSource m_doorOpenSound;
    private AudioSource m_doorCloseSound;

    // characters
    public Texture2D m_ksethLeft;
    public Texture2D m_ksethRight;
    public Texture2D m_ndoulLeft;
    public Texture2D m_ndoulRight;
    public Texture2D m_zolwaniLeft;
    public Texture2D m_zolwaniRight;
    public Texture2D m_unchainedLeft;
    public Texture2D m_unchainedRight;
    public Texture2D m_xernokLeft;
    public Texture2D m_xernokRight;

    // WINNER IMAGES
    public GameObject m_redLoss;
    /// <summary>
    /// Loss overlays: SetWinner shows one of them, CloseDoors hides both, and the win phases move
    /// and size them with the walls.
    /// </summary>
    public GameObject m_blueLoss;

    /// <summary>
    /// Resting y of walls and doors; a flythrough raises the walls from here to 200.
    /// </summary>
    private float m_baseYPos = 0;

    public GameObject m_leftWall;
    public GameObject m_rightWall;
    public GameObject m_leftDoor;
    public GameObject m_rightDoor;

    // Use this for initialization
    void Start ()
    {
        // The sounds are looked up by object name once; CloseDoors and OpenDoors play them only
        // when they are non-null.
        m_doorCloseSound = GameObject.Find("door_close").GetComponent<AudioSource>();
        m_doorOpenSound = GameObject.Find("door_open").GetComponent<AudioSource>();
    }

    /// <summary>
    /// The starters do not clear other flags, so a lower-priority phase still set resumes once the
    /// higher one clears its own flag.
    /// </summary>
    void Update ()
    {
        if (m_runCloseAnimation)
        {
            CloseDoorsUpdate();
        }
        else if (m_runOpenAnimation)
        {
            OpenDoorsUpdate();
        }
        else if (m_runFlythroughAnimation)
        {
            FlythroughUpdate();
        }
        else if (m_runWinCloseAnimation)
        {
            CloseDoorsOnWinUpdate();
        }
        else if (m_runWinOpenAnimation)
        {
            OpenDoorsOnWinUpdate();
        }
        else if (m_runWinFlythroughAnimation)
        {
            FlythroughOnWinUpdate();
        }
    }

    /// <summary>
    /// Slides each wall together with its door from open to closed over 0.8 s, then stops with no
    /// follow-up phase, leaving the doors shut.
    /// </summary>
    private void CloseDoorsUpdate()
    {
        m_animationDuration += Time.deltaTime;

        // Mathf.Lerp clamps t to 0..1, so the last frame's overshoot still lands on ±200; at 0.4
        // s, t = 0.5 gives x = -400 and 400.
        float xPos = Mathf.Lerp(m_openLeftPosition, m_closedLeftPosition, m_animationDuration / 0.8f);
        float xPos2 = Mathf.Lerp(m_openRightPosition, m_closedRightPosition, m_animationDuration / 0.8f);

        m_leftWall.transform.localPosition = new Vector3(xPos, 0, 0);
        m_leftDoor.transform.localPosition = new Vector3(xPos, 0, 0);

        m_rightWall.transform.localPosition = new Vector3(xPos2, 0, 0);
        m_rightDoor.transform.localPosition = new Vector3(xPos2, 0, 0);

        if (m_animationDuration >= 0.8f)
        {
            m_runCloseAnimation = false;
            m_animationDuration = 0;
        }
    }

    /// <summary>
    /// Moves only the doors, which narrow as they part over 1 s; the walls stay where the close
    /// phase left them.
    /// </summary>
    private void OpenDoorsUpdate()
    {
        m_animationDuration += Time.deltaTime;

        // At 0.5 s the left door sits at lerp(-200, -250, 0.5) = -225 with width lerp(400, 200,
        // 0.5) = 300.
        float xPos = Mathf.Lerp(m_closedLeftPosition, m_openEpandedLeftPosition / 4, m_animationDuration / 1.0f);
        float xPos2 = Mathf.Lerp(m_closedRightPosition, m_openEpandedRightPosition / 4, m_animationDuration / 1.0f);
        float width = Mathf.Lerp(m_baseDoorWidth, m_baseDoorWidth * m_expandedDoorScale, m_animationDuration / 1.0f);

        m_leftDoor.transform.localPosition = new Vector3(xPos, 0, 0);
        m_rightDoor.transform.localPosition = new Vector3(xPos2, 0, 0);
        m_leftDoor.GetComponent<RectTransform>().sizeDelta = new Vector2(width, m_baseWallHeight);
        m_rightDoor.GetComponent<RectTransform>().sizeDelta = new Vector2(width, m_baseWallHeight);

        // Chains straight into the flythrough: the doors are hidden and the timer restarts for the
        // new phase.
        if (m_animationDuration >= 1.0f)
        {
            m_runOpenAnimation = false;
            m_runFlythroughAnimation = true;
            m_animationDuration = 0;

            m_leftDoor.SetActive(false);
            m_rightDoor.SetActive(false);
        }
    }

    /// <summary>
    /// Same 0.8 s slide as CloseDoorsUpdate, but the red overlay follows the left wall and the blue
    /// one the right wall.
    /// </summary>
    private void CloseDoorsOnWinUpdate()
    {
        m_animationDuration += Time.deltaTime;

        float xPos = Mathf.Lerp(m_openLeftPosition, m_closedLeftPosition, m_animationDuration / 0.8f);
        float xPos2 = Mathf.Lerp(m_openRightPosition, m_closedRightPosition, m_animationDuration / 0.8f);

        m_leftWall.transform.localPosition = new Vector3(xPos, 0, 0);
        m_leftDoor.transform.localPosition = new Vector3(xPos, 0, 0);

        m_rightWall.transform.localPosition = new Vector3(xPos2, 0, 0);
        m_rightDoor.transform.localPosition = new Vector3(xPos2, 0, 0);

        m_redLoss.transform.localPosition = new Vector3(xPos, 0, 0);
        m_blueLoss.transform.localPosition = new Vector3(xPos2, 0, 0);

        if (m_animationDuration >= 0.8f)
        {
            m_runWinCloseAnimation = false;
            m_animationDuration = 0;
        }
    }

    /// <summary>
    /// Same as OpenDoorsUpdate except that it chains to the win flythrough; the overlays are not
    /// moved during this phase.
    /// </summary>
    private void OpenDoorsOnWinUpdate()
    {
        m_animationDuration += Time.deltaTime;

        float xPos = Mathf.Lerp(m_closedLeftPosition, m_openEpandedLeftPosition / 4, m_animationDuration / 1.0f);
        float xPos2 = Mathf.Lerp(m_closedRightPosition, m_openEpandedRightPosition / 4, m_animationDuration / 1.0f);
        float width = Mathf.Lerp(m_baseDoorWidth, m_baseDoorWidth * m_expandedDoorScale, m_animationDuration / 1.0f);

        m_leftDoor.transform.localPosition = new Vector3(xPos, 0, 0);
        m_rightDoor.transform.localPosition = new Vector3(xPos2, 0, 0);
        m_leftDoor.GetComponent<RectTransform>().sizeDelta = new Vector2(width, m_baseWallHeight);
        m_rightDoor.GetComponent<RectTransform>().sizeDelta = new Vector2(width, m_baseWallHeight);

        if (m_animationDuration >= 1.0f)
        {
            m_runWinOpenAnimation = false;
            m_runWinFlythroughAnimation = true;
            m_animationDuration = 0;

            m_leftDoor.SetActive(false);
            m_rightDoor.SetActive(false);
        }
    }

    /// <summary>
    /// Enlarges both walls and pushes them up and outward over 1.5 s, giving the overlays the same
    /// size and position; at the end doors and walls are hidden but the overlays stay active.
    /// </summary>
    private void FlythroughOnWinUpdate()
    {
        m_animationDuration += Time.deltaTime;

        float width = Mathf.Lerp(m_baseWallWidth, m_baseWallWidth * m_expandedWallScale, m_animationDuration / 1.5f);
        float height = Mathf.Lerp(m_baseWallHeight, m_baseWallHeight * m_expandedWallScale, m_animationDuration / 1.5f);
        float xPos = Mathf.Lerp(m_closedLeftPosition, m_openEpandedLeftPosition, m_animationDuration / 1.5f);
        float xPos2 = Mathf.Lerp(m_closedRightPosition, m_openEpandedRightPosition, m_animationDuration / 1.5f);
        float yPos = Mathf.Lerp(m_baseYPos, m_expandedYPos, m_animationDuration / 1.5f);

        m_leftWall.transform.localPosition = new Vector3(xPos, yPos, 0);
        m_rightWall.transform.localPosition = new Vector3(xPos2, yPos, 0);
        m_leftWall.GetComponent<RectTransform>().sizeDelta = new Vector3(width, height);
        m_rightWall.GetComponent<RectTransform>().sizeDelta = new Vector3(width, height);

        m_redLoss.transform.localPosition = new Vector3(xPos, yPos, 0);
        m_blueLoss.transform.localPosition = new Vector3(xPos2, yPos, 0);
        m_redLoss.GetComponent<RectTransform>().sizeDelta = new Vector3(width, height);
        m_blueLoss.GetComponent<RectTransform>().sizeDelta = new Vector3(width, height);

        if (m_animationDuration >= 1.5f)
        {
            m_runWinFlythroughAnimation = false;
            m_leftDoor.SetActive(false);
            m_rightDoor.SetActive(false);
            m_leftWall.SetActive(false);
            m_rightWall.SetActive(false);
        }
    }

    /// <summary>
    /// Builds a win close from scratch: all four pieces are shown, sized 400 × 450 and placed at
    /// the open x with the overlays, before the close phase moves them. No sound is played.
    /// </summary>
    public void CloseDoorsOnWin()
    {
        m_animationDuration = 0;
        m_runWinCloseAnimation = true;
        m_leftDoor.SetActive(true);
        m_rightDoor.SetActive(true);
        m_leftWall.SetActive(true);
        m_rightWall.SetActive(true);

        m_leftWall.GetComponent<RectTransform>().sizeDelta = new Vector2(m_baseWallWidth, m_baseWallHeight);
        m_rightWall.GetComponent<RectTransform>().sizeDelta = new Vector2(m_baseWallWidth, m_baseWallHeight);
        m_leftDoor.GetComponent<RectTransform>().sizeDelta = new Vector2(m_baseWallWidth, m_baseWallHeight);
        m_rightDoor.GetComponent<RectTransform>().sizeDelta = new Vector2(m_baseWallWidth, m_baseWallHeight);
        m_redLoss.GetComponent<RectTransform>().sizeDelta = new Vector2(m_baseWallWidth, m_baseWallHeight);
        m_blueLoss.GetComponent<RectTransform>().sizeDelta = new Vector2(m_baseWallWidth, m_baseWallHeight);

        m_leftDoor.GetComponent<RectTransform>().localPosition = new Vector3(m_openLeftPosition, m_baseYPos, 0);
        m_leftWall.GetComponent<RectTransform>().localPosition = new Vector3(m_openLeftPosition, m_baseYPos, 0);

        m_rightDoor.GetComponent<RectTransform>().localPosition = new Vector3(m_openRightPosition, m_baseYPos, 0);
        m_rightWall.GetComponent<RectTransform>().localPosition = new Vector3(m_openRightPosition, m_baseYPos, 0);

        m_redLoss.GetComponent<RectTransform>().localPosition = new Vector3(m_openLeftPosition, m_baseYPos, 0);
        m_blueLoss.GetComponent<RectTransform>().localPosition = new Vector3(m_openRightPosition, m_baseYPos, 0);
    }

    /// <summary>
    /// Starts the win open phase from the sizes and positions the win close left; no sound is
    /// played.
    /// </summary>
    public void OpenDoorsOnWin()
    {
        m_animationDuration = 0;
        m_runWinOpenAnimation = true;
        m_leftDoor.SetActive(true);
        m_rightDoor.SetActive(true);
        m_leftWall.SetActive(true);
        m_rightWall.SetActive(true);
    }

    /// <summary>
    /// Grows each wall from 400 × 450 to 1200 × 1350 while moving it from x ±200 to ±1000 and y 0
    /// to 200 over 1.5 s; at 0.75 s a wall is 800 × 900 at (-600, 100).
    /// </summary>
    private void FlythroughUpdate()
    {
        m_animationDuration += Time.deltaTime;

        float width = Mathf.Lerp(m_baseWallWidth, m_baseWallWidth * m_expandedWallScale, m_animationDuration / 1.5f);
        float height = Mathf.Lerp(m_baseWallHeight, m_baseWallHeight * m_expandedWallScale, m_animationDuration / 1.5f);
        float xPos = Mathf.Lerp(m_closedLeftPosition, m_openEpandedLeftPosition, m_animationDuration / 1.5f);
        float xPos2 = Mathf.Lerp(m_closedRightPosition, m_openEpandedRightPosition, m_animationDuration / 1.5f);
        float yPos = Mathf.Lerp(m_baseYPos, m_expandedYPos, m_animationDuration / 1.5f);

        m_leftWall.transform.localPosition = new Vector3(xPos, yPos, 0);
        m_rightWall.transform.localPosition = new Vector3(xPos2, yPos, 0);
        m_leftWall.GetComponent<RectTransform>().sizeDelta = new Vector3(width, height);
        m_rightWall.GetComponent<RectTransform>().sizeDelta = new Vector3(width, height);

        // Doors and walls end hidden, which is why every starter reactivates all four before its
        // phase runs.
        if (m_animationDuration >= 1.5f)
        {
            m_runFlythroughAnimation = false;
            m_leftDoor.SetActive(false);
            m_rightDoor.SetActive(false);
            m_leftWall.SetActive(false);
            m_rightWall.SetActive(false);
        }
    }

    /// <summary>
    /// Hides both loss overlays, so this transition never shows one. It puts the walls and doors
    /// back to their base size that a flythrough changed; the close phase rewrites positions.
    /// </summary>
    public void CloseDoors()
    {
        if (m_doorCloseSound != null)
        {
            m_doorCloseSound.Play();
        }
        m_animationDuration = 0;
        m_runCloseAnimation = true;
        m_leftDoor.SetActive(true);
        m_rightDoor.SetActive(true);
        m_leftWall.SetActive(true);
        m_rightWall.SetActive(true);

        m_leftWall.GetComponent<RectTransform>().sizeDelta = new Vector2(m_baseWallWidth, m_baseWallHeight);
        m_rightWall.GetComponent<RectTransform>().sizeDelta = new Vector2(m_baseWallWidth, m_baseWallHeight);
        m_leftDoor.GetComponent<RectTransform>().sizeDelta = new Vector2(m_baseDoorWidth, m_baseWallHeight);
        m_rightDoor.GetComponent<RectTransform>().sizeDelta = new Vector2(m_baseDoorWidth, m_baseWallHeight);

        m_redLoss.SetActive(false);
        m_blueLoss.SetActive(false);
    }

    /// <summary>
    /// The open phase lerps from closed x ±200 regardless of where the doors are, so they snap
    /// there on its first frame if not already closed.
    /// </summary>
    public void OpenDoors()
    {
        if (m_doorOpenSound != null)
        {
            m_doorOpenSound.Play();
        }
        m_animationDuration = 0;
        m_runOpenAnimation = true;
        m_leftDoor.SetActive(true);
        m_rightDoor.SetActive(true);
        m_leftWall.SetActive(true);
        m_rightWall.SetActive(true);
    }

    /// <summary>
    /// Player 1 shows the blue overlay and player 2 the red one; any other number leaves both
    /// overlays as they were.
    /// </summary>
    public void SetWinner(int inPlayerNumber)
    {
        switch (inPlayerNumber)
        {
            case 1:
                {
                    m_blueLoss.SetActive(true);
                    m_redLoss.SetActive(false);
                    break;
                }
            case 2:
                {
                    m_blueLoss.SetActive(false);
                    m_redLoss.SetActive(true);
                    break;
                }
        }
    }

    // Sets the player sprites using the number and playerType passed in
    public void SetPlayer(int inPlayerType, int inPlayerNumber)
    {
        // The int is cast to PlayerSelect unchecked; a value matching no case leaves playerSprite
        // null, and that null is what gets assigned as the texture.
        PlayerSelect selectedPlayer = (PlayerSelect) inPlayerType;
        Texture2D playerSprite = null;

        // Player 1 gets a left texture on the left wall, player 2 a right texture on the right
        // wall; any other number changes nothing.
        if (inPlayerNumber == 1) // setting left wall
        {
            switch (selectedPlayer)
            {
                case PlayerSelect.Kseth:
                    playerSprite = m_ksethLeft;
                    break;
                case PlayerSelect.Ndoul:
                    playerSprite = m_ndoulLeft;
                    break;
                case PlayerSelect.Croc:
                    playerSprite = m_zolwaniLeft;
                    break;
                case PlayerSelect.Chain:
                    playerSprite = m_unchainedLeft;
                    break;
                case PlayerSelect.Mech:
                    playerSprite = m_xernokLeft;
                    break;
            }

            m_leftWall.GetComponent<RawImage>().texture = playerSprite;
        }
        else if (inPlayerNumber == 2) // setting right wall
        {
            switch (selectedPlayer)
            {
                case PlayerSelect.Kseth:
                    playerSprite = m_ksethRight;
                    break;
                case PlayerSelect.Ndoul:
                    playerSprite = m_ndoulRight;
                    break;
                case PlayerSelect.Croc:
                    playerSprite = m_zolwaniRight;
                    break;
                case PlayerSelect.Chain:
                    playerSprite = m_unchainedRight;
                    break;
                case PlayerSelect.Mech:
                    playerSprite = m_xernokRight;
                    break;
            }

            m_rightWall.GetComponent<RawImage>().texture = playerSprite;
        }
    }
}
