/*
 * Runs a Unity main menu as a state machine. SetMenuState stores a MenuState, points the
 * menuUpdate delegate at that state's per-frame handler, and sets Animator bools ("isOn",
 * "isSelected") to show, hide and highlight the matching panels. Update then calls the current
 * delegate every frame. Each handler reads InputManager directions and moves a cursor enum through
 * its own clamp helpers; on confirm it switches state, loads another scene or quits. Audio levels
 * (0 to 10) and four visual toggles (0/1) are read from PlayerPrefs in Awake and written back on
 * every change, and the audio levels are sent to the AudioMixer as decibels. A shared isDelay
 * flag, set for inputDelay seconds by the InputDelay coroutine, slows cursor movement on the list
 * screens.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using UnityEngine.Audio;

/// <summary>
/// State changes call SetBool on many Inspector-assigned Animator fields with no null checks, so
/// every animator reference below must be set in the scene.
/// </summary>
public class ScreenManager : MonoBehaviour {

    /// <summary>
    /// The mixer's exposed parameters masterVol, effectsVol and musicVol receive decibel values
    /// produced by convertScaleToDecible.
    /// </summary>
    public AudioMixer audioMixer;

    /*MMMMMMMMMMMMMMMMMMMMMMMMMMMMMMMMMMMMMMM MAIN MENU MMMMMMMMMMMMMMMMMMMMMMMMMMMMM*/
    #region Main_Menu

    public Text masterTxt;
    public Text musicTxt;
    public Text effectTxt;
    /// <summary>
    /// Audio levels on a 0 to 10 scale, loaded with a default of 8; audioRangeCheck keeps them in
    /// that range after each step of one.
    /// </summary>
    private float audioLvl_master;
    private float audioLvl_music;
    private float audioLvl_effects;
    /// <summary>
    /// Visual toggles stored as ints, 1 meaning enabled and 0 disabled, mirroring the ImageEffect_*
    /// PlayerPrefs keys.
    /// </summary>
    private int bloomActive;
    private int contrastActive;
    private int occlusionActive;
    private int shadowActive;

    /* UI ELEMENTS */
    public Animator titleScreen;
    public Animator online;
    public Animator versus;
    public Animator settings;
    public Animator controls;
    public Animator extras;
    public Animator quit;
    public Animator nameChange;
    public Animator audioLevels;
    public Animator visualSettings;

    /// <summary>
    /// Indicator animators that show whether each effect is enabled, driven by VisualSettingsOnOff;
    /// the bloom, contrast, occlusion and shadows animators further down instead show which row is
    /// highlighted.
    /// </summary>
    public Animator shadowsOnOff;
    public Animator contrastOnOff;
    public Animator occlusionOnOff;
    public Animator bloomOnOff;

    // AUDIO
    public Animator master;
    public Animator music;
    public Animator effect;

    // EXTRAS
    public Animator dex;
    public Animator credits;
    public Animator backers;

    // VISUAL
    public Animator bloom, contrast, occlusion, shadows;


    /*  NAME CHANGE */
    public InputField InputNameField;
    public GameObject inputPanel;
    private string playerName;

    /*  CREDITS */
    public GameObject Credits;

    /*  CONTROLS    */
    public GameObject Controls;
    /// <summary>
    /// Pages shown one at a time; pageNum indexes the page that is currently active.
    /// </summary>
    public GameObject[] controlPage;
    private int pageNum;

    /*  BACKERS    */
    public GameObject Backers;


    /* OTHER VARIABLES AND REFERENCE POINTS */
    private string titleScreenCloseAnim = "titleClose";

    /// <summary>
    /// These hold the highest valid index of each cursor enum, not the number of entries: 5 is
    /// Selector.Quit, 2 is SettingsSelector.visualSettings, AudioSelector.effect and
    /// ExtraSelector.backers, and 3 is VisualSelector.shadows. The Adjust*Down methods clamp to
    /// them, so adding an enum member means raising the matching value.
    /// </summary>
    private int numSelections = 5;
    private int numSettings = 2;
    private int numExtra = 2;
    private int numAudio = 2;
    private int numVisual = 3;

    private delegate void MenuUpdate();

    private MenuState menuState;
    /// <summary>
    /// Cursor position for each list. Only Awake resets them, so each screen reopens on the row
    /// that was last highlighted.
    /// </summary>
    private Selector curSelect;
    private SettingsSelector curSetting;
    private AudioSelector curAudio;
    private VisualSelector curVisual;
    private ExtraSelector curExtra;

    /// <summary>
    /// While isDelay is true, cursor and level changes are ignored. InputDelay sets it for 0.15
    /// seconds, so a held direction moves roughly once per 0.15 seconds instead of once per frame.
    /// </summary>
    private bool isDelay;
    private float inputDelay = 0.15f;

    /// <summary>
    /// The current per-frame handler. Update calls it without a null check, so SetMenuState must
    /// assign it before the first Update; Awake does this on both of its branches.
    /// </summary>
    private MenuUpdate menuUpdate;

    /// <summary>
    /// The three sound sources are looked up by name in Awake, which replaces any values assigned
    /// in the Inspector.
    /// </summary>
    private AudioSource backgroundMusic;
    public AudioSource s_move;
    public AudioSource s_select;
    public AudioSource s_deselect;

    /* ENUMERATION FOR MENU STATES */
    private enum MenuState
    {
        Title,
        Buttons,
        Waiting,
        Extras,
        Backers,
        Controls,
        Name,
        Settings,
        Audio,
        Visuals,
        Credits
    }

    /* ENUMERATION FOR BUTTONS  */
    private enum Selector
    {
        Online,
        Versus,
        Settings,
        Controls,
        Extras,
        Quit
    }

    /* ENUMERATION FOR SETTINGS  */
    private enum SettingsSelector
    {
        nameChange,
        audioLevels,
        visualSettings
    }

    /* ENUMERATION FOR AUDIO    */
    private enum AudioSelector
    {
        master,
        music,
        effect
    }

    /* ENUMERATION FOR VISUAL   */
    private enum VisualSelector
    {
        bloom,
        contrast,
        occlusion,
        shadows
    }

    /* ENUMERATION FOR EXTRAS  */
    private enum ExtraSelector
    {
        dex,
        credits,
        backers
    }

    void Awake()
    {
        // Missing keys default to 8, which convertScaleToDecible turns into 0 dB.
        audioLvl_master = PlayerPrefs.GetFloat("Audio_Master", 8);
        audioLvl_music = PlayerPrefs.GetFloat("Audio_Music", 8);
        audioLvl_effects = PlayerPrefs.GetFloat("Audio_Effects", 8);

        // Missing keys default to 1 (enabled). Only enabled effects are pushed to their indicators
        // here; ActivateVisualSettings later syncs all four, whether on or off.
        bloomActive = PlayerPrefs.GetInt("ImageEffect_Bloom", 1);
        contrastActive = PlayerPrefs.GetInt("ImageEffect_Contrast", 1);
        occlusionActive = PlayerPrefs.GetInt("ImageEffect_Occlusion", 1);
        shadowActive = PlayerPrefs.GetInt("ImageEffect_Shadow", 1);
        if (bloomActive ==1)
        {
            VisualSettingsOnOff(VisualSelector.bloom, true);
        }

        if (contrastActive == 1)
        {
            VisualSettingsOnOff(VisualSelector.contrast, true);
        }
        if(occlusionActive == 1)
        {
            VisualSettingsOnOff(VisualSelector.occlusion, true);
        }
        if(shadowActive == 1)
        {
            VisualSettingsOnOff(VisualSelector.shadows, true);
        }

        StartCoroutine(SetAudioLvls());

        Cursor.visible = false;
        // Objects with these exact names must exist in the loaded scene. GameObject.Find returns
        // null otherwise, and the GetComponent call then throws.
        backgroundMusic = GameObject.Find("menuMusic").GetComponent<AudioSource>();
        s_move = GameObject.Find("menu_move").GetComponent<AudioSource>();
        s_select = GameObject.Find("menu_select").GetComponent<AudioSource>();
        s_deselect = GameObject.Find("menu_deselect").GetComponent<AudioSource>();
        // Play is called only when the source is idle, so a track that is already playing is not
        // restarted from the beginning.
        if (!backgroundMusic.isPlaying)
        {
            backgroundMusic.Play();
        }

        // GetString returns an empty string when Name was never saved, so a first run opens the
        // name entry screen. Otherwise the saved name is passed to GameplayController and the
        // title screen opens with Online highlighted.
        playerName = PlayerPrefs.GetString("Name");
        if (!playerName.Equals(string.Empty))
        {
            GameplayController.instance.SetPlayerName(playerName);
            SetMenuState(MenuState.Title);
            curSelect = Selector.Online;
        }
        else
        {
            SetMenuState(MenuState.Name);
        }
        // The sub-list cursors start on their first entries, and ActivateSettings(false) sets the
        // settings buttons' isOn to false.
        curAudio = AudioSelector.master;
        curSetting = SettingsSelector.nameChange;
        curVisual = VisualSelector.bloom;
        curExtra = ExtraSelector.dex;
        ActivateSettings(false);
    }

    /// <summary>
    /// Waits 0.5 seconds, then converts the three stored 0-10 levels to decibels and writes them to
    /// the mixer. Later changes in AdjustAudioLvlUp and AdjustAudioLvlDown write to the mixer
    /// directly.
    /// </summary>
    IEnumerator SetAudioLvls()
    {
        yield return new WaitForSeconds(0.5f);

        audioMixer.SetFloat("masterVol", convertScaleToDecible(audioLvl_master));
        audioMixer.SetFloat("effectsVol", convertScaleToDecible(audioLvl_effects));
        audioMixer.SetFloat("musicVol", convertScaleToDecible(audioLvl_music));
    }

    /// <summary>
    /// Every frame goes to whichever handler SetMenuState chose most recently.
    /// </summary>
    void Update()
    {
        menuUpdate();
    }

    /// <summary>
    /// Any key, or any of the Input Manager buttons named A_1, X_1, Y_1 or B_1, leaves the title
    /// screen for the main button list.
    /// </summary>
    void TitleScreenUpdate()
    {
        if (Input.anyKeyDown || Input.GetButtonDown("A_1") || Input.GetButtonDown("X_1") || Input.GetButtonDown("Y_1") || Input.GetButtonDown("B_1"))
        {
            s_select.Play();
            SetMenuState(MenuState.Buttons);
        }

    }

    void WaitingUpdate()
    {
    }

    #region Name_Change
    /// <summary>
    /// Left empty because name entry is driven by the InputField's onEndEdit listener, which
    /// SetMenuState sets up to call EnterName.
    /// </summary>
    void NameUpdate()
    {
        
    }
    #endregion

    #region Audio_Change
    /// <summary>
    /// Up and Down move between audio rows, and Right and Left step the highlighted level by one.
    /// Only one of the four is handled per frame, and each one starts the input delay.
    /// </summary>
    void AudioUpdate()
    {
        if (!isDelay)
        {
            if (InputManager.isUp())
            {
                s_move.Play();
                StartCoroutine(InputDelay());
                AdjustAudioTypeUp();
            }
            else if (InputManager.isDown())
            {
                s_move.Play();
                StartCoroutine(InputDelay());
                AdjustAudioTypeDown();
            }
            else if (InputManager.isRight())
            {
                s_move.Play();
                StartCoroutine(InputDelay());
                AdjustAudioLvlUp();
            }
            else if (InputManager.isLeft())
            {
                s_move.Play();
                StartCoroutine(InputDelay());
                AdjustAudioLvlDown();
            }
        }
        // Back is checked outside the delay gate, so it works even right after a move, and returns
        // to the Settings list.
        if (InputManager.isBack())
        {
            s_deselect.Play();
            SetMenuState(MenuState.Settings);
        }

    }
    #endregion

    #region Visuals
    /// <summary>
    /// Follows the same pattern as AudioUpdate, except that Enter toggles the highlighted effect.
    /// Here Enter is inside the delay gate and starts the delay itself, so a toggle cannot repeat
    /// within 0.15 seconds.
    /// </summary>
    void VisualsUpdate()
    {
        if (!isDelay)
        {
            if (InputManager.isUp())
            {
                s_move.Play();
                StartCoroutine(InputDelay());
                AdjustVisualTypeUp();
            }
            else if (InputManager.isDown())
            {
                s_move.Play();
                StartCoroutine(InputDelay());
                AdjustVisualTypeDown();
            }
            else if (InputManager.isEnter())
            {
                StartCoroutine(InputDelay());
                ToggleVisualEffect();
            }
        }
        if (InputManager.isBack())
        {
            s_deselect.Play();
            SetMenuState(MenuState.Settings);
        }

    }

    /// <summary>
    /// Clears the old highlight, steps back one row and highlights the new one. From bloom (0) the
    /// decrement gives -1 and from contrast (1) it gives 0; the &lt;= 0 test maps both to bloom, so
    /// Up stops at the top without wrapping.
    /// </summary>
    void AdjustVisualTypeUp()
    {
        SelectVisual(curVisual, false);
        curVisual--;

        if (curVisual <= 0)
        {
            curVisual = VisualSelector.bloom;
        }

        SelectVisual(curVisual, true);
    }
    /// <summary>
    /// From shadows (3) the increment gives 4, which is clamped back to numVisual (shadows), so
    /// Down stops at the bottom.
    /// </summary>
    void AdjustVisualTypeDown()
    {
        SelectVisual(curVisual, false);
        curVisual++;

        if (curVisual >= (VisualSelector)numVisual)
        {
            curVisual = (VisualSelector)numVisual;
        }

        SelectVisual(curVisual, true);
    }

    /// <summary>
    /// Flips the highlighted effect's 0/1 flag and updates its indicator. It plays the select sound
    /// when turning an effect on and the deselect sound when turning it off, then saves the new
    /// value under the same ImageEffect_* key that Awake reads.
    /// </summary>
    void ToggleVisualEffect()
    {
        switch (curVisual)
        {
            case VisualSelector.bloom:
                if (bloomActive == 1)
                {
                    s_deselect.Play();
                    bloomActive = 0;
                    VisualSettingsOnOff(curVisual, false);
                }
                else
                {
                    s_select.Play();
                    bloomActive = 1;
                    VisualSettingsOnOff(curVisual, true);
                }
                PlayerPrefs.SetInt("ImageEffect_Bloom", bloomActive);
                break;
            case VisualSelector.contrast:
                if (contrastActive == 1)
                {
                    s_deselect.Play();
                    contrastActive = 0;
                    VisualSettingsOnOff(curVisual, false);
                }
                else
                {
                    s_select.Play();
                    contrastActive = 1;
                    
                    VisualSettingsOnOff(curVisual, true);
                }
                PlayerPrefs.SetInt("ImageEffect_Contrast", contrastActive);
                break;
            case VisualSelector.occlusion:
                if (occlusionActive == 1)
                {
                    s_deselect.Play();
                    occlusionActive = 0;
                    VisualSettingsOnOff(curVisual, false);
                }
                else
                {
                    s_select.Play();
                    occlusionActive = 1;
                    VisualSettingsOnOff(curVisual, true);
                }
                PlayerPrefs.SetInt("ImageEffect_Occlusion", occlusionActive);
                break;
            case VisualSelector.shadows:
                if (shadowActive == 1)
                {
                    s_deselect.Play();
                    shadowActive = 0;
                    VisualSettingsOnOff(curVisual, false);
                }
                else
                {
                    s_select.Play();
                    shadowActive = 1;
                    VisualSettingsOnOff(curVisual, true);
                }
                PlayerPrefs.SetInt("ImageEffect_Shadow", shadowActive);
                break;
        }
    }
    /// <summary>
    /// Drives only the on/off indicator animators (the *OnOff fields); the row highlight is handled
    /// by SelectVisual.
    /// </summary>
    void VisualSettingsOnOff(VisualSelector selectedVisual, bool isOn)
    {
        switch (selectedVisual)
        {
            case VisualSelector.bloom:
                bloomOnOff.SetBool("isSelected", isOn);
                break;
            case VisualSelector.contrast:
                contrastOnOff.SetBool("isSelected", isOn);
                break;
            case VisualSelector.occlusion:
                occlusionOnOff.SetBool("isSelected", isOn);
                break;
            case VisualSelector.shadows:
                shadowsOnOff.SetBool("isSelected", isOn);
                break;
        }
    }

    /// <summary>
    /// Sets the highlight bool on one effect's row animator. Callers pass false for the old row
    /// before true for the new one, so only one row stays highlighted.
    /// </summary>
    private void SelectVisual(VisualSelector selectedVisual, bool isActivated)
    {
        switch (selectedVisual)
        {
            case ScreenManager.VisualSelector.bloom:
                bloom.SetBool("isSelected", isActivated);
                break;
            case ScreenManager.VisualSelector.contrast:
                contrast.SetBool("isSelected", isActivated);
                break;
            case ScreenManager.VisualSelector.occlusion:
                occlusion.SetBool("isSelected", isActivated);
                break;
            case ScreenManager.VisualSelector.shadows:
                shadows.SetBool("isSelected", isActivated);
                break;
        }
    }

    /// <summary>
    /// Holds isDelay for inputDelay seconds. WaitForSeconds counts scaled time, so with
    /// Time.timeScale at 0 the flag would stay set.
    /// </summary>
    IEnumerator InputDelay()
    {
        isDelay = true;
        yield return new WaitForSeconds(inputDelay);
        isDelay = false;
    }
    #endregion


    /// <summary>
    /// Up and Down move the main cursor and are subject to the input delay.
    /// </summary>
    void ButtonsUpdate() {
        if (!isDelay) {
			if(InputManager.isUp()) {
                s_move.Play();
                StartCoroutine(InputDelay());
				AdjustSelectorUp();	
			}
			else if(InputManager.isDown()) {
                s_move.Play();
                StartCoroutine(InputDelay());
                AdjustSelectorDown();			
			}
		}
        // Enter is not gated by the delay. It plays the select sound and acts on the highlighted
        // button.
        if (InputManager.isEnter())
        {
            s_select.Play();
            NavigateToSelection();
        }
        // F1 opens the DjinnDex scene directly from the button list, the same scene the Extras dex
        // entry loads.
        if (Input.GetKeyDown(KeyCode.F1))
        {
            GoToDjinnDex();
        }
    }

    /* BUTTON NAVIGATIONS */
    void GoToDjinnDex()
    {
        Application.LoadLevel("DjinnDex");
    }

    void ToggleBloom()
    {
        if (bloomActive == 1)
        {
            bloomActive = 0;
        }
        else if(bloomActive == 0) {
            bloomActive = 1;
        }
        PlayerPrefs.SetInt("ImageEffect_Bloom", bloomActive);
    }

    void ToggleContrast()
    {
        if (contrastActive == 1)
        {
            contrastActive = 0;
        }
        else if (contrastActive == 0)
        {
            contrastActive = 1;
        }
        PlayerPrefs.SetInt("ImageEffect_Contrast", contrastActive);
    }

    void ToggleOcclusion()
    {
        if (occlusionActive == 1)
        {
            occlusionActive = 0;
        }
        else if (occlusionActive == 0)
        {
            occlusionActive = 1;
        }
        PlayerPrefs.SetInt("ImageEffect_Occlusion", occlusionActive);
    }

    void ToggleShadow()
    {
        if (shadowActive == 1)
        {
            shadowActive = 0;
        }
        else if (shadowActive == 0)
        {
            shadowActive = 1;
        }
        PlayerPrefs.SetInt("ImageEffect_Shadow", shadowActive);
    }

    /// <summary>
    /// Sets up local versus play. It drops any Photon connection and room, marks GameplayController
    /// as offline, switches Photon to offline mode and creates a room named offline_versus, then
    /// loads the character select scene. Offline mode is turned on only after the disconnect and
    /// leave calls have been made.
    /// </summary>
    void VersusMode()
    {
        Debug.Log("Start VersusMode()");
        
        if (PhotonNetwork.connected)
        {
            PhotonNetwork.Disconnect();
        }
        if (PhotonNetwork.inRoom)
        {
            PhotonNetwork.LeaveRoom();
        }
        GameplayController.instance.SetNetworkMode(Network.Offline);
        PhotonNetwork.offlineMode = true;
        PhotonNetwork.CreateRoom("offline_versus");

        Application.LoadLevel("NetVsCharSelect");
    }

    /// <summary>
    /// Follows the same pattern as ButtonsUpdate over the settings list. Back returns to Buttons,
    /// whose SetMenuState case lowers the settings animators' isOn.
    /// </summary>
    void SettingsUpdate()
    {
        if (!isDelay)
        {
            if (InputManager.isUp())
            {
                s_move.Play();
                StartCoroutine(InputDelay());
                AdjustSettingUp();
            }
            else if(InputManager.isDown())
            {
                s_move.Play();
                StartCoroutine(InputDelay());
                AdjustSettingDown();
            }
        }
        if (InputManager.isEnter())
        {
            s_select.Play();
            NavigateToSetting();
        }
        if (InputManager.isBack())
        {
            s_deselect.Play();
            SetMenuState(MenuState.Buttons);
        }
    }

    /// <summary>
    /// Follows the same pattern over the extras list. Back returns to Buttons, which lowers the
    /// extras animators' isOn.
    /// </summary>
    void ExtrasUpdate()
    {
        if (!isDelay)
        {
            if (InputManager.isUp())
            {
                s_move.Play();
                StartCoroutine(InputDelay());
                AdjustExtraUp();
            }
            else if (InputManager.isDown())
            {
                s_move.Play();
                StartCoroutine(InputDelay());
                AdjustExtraDown();
            }
        }
        if (InputManager.isEnter())
        {
            s_select.Play();
            NavigateToExtras();
        }
        if (InputManager.isBack())
        {
            s_deselect.Play();
            SetMenuState(MenuState.Buttons);
        }
    }

    /// <summary>
    /// Enter and Back differ only in their sound: both hide the Credits object and return to
    /// Extras, which shows the list again with its cursor unchanged.
    /// </summary>
    void CreditsUpdate()
    {
        if (InputManager.isEnter())
        {
            s_select.Play();
            Credits.SetActive(false);
            SetMenuState(MenuState.Extras);
        }
        if (InputManager.isBack())
        {
            s_deselect.Play();
            Credits.SetActive(false);
            SetMenuState(MenuState.Extras);
        }
    }

    /// <summary>
    /// Behaves like CreditsUpdate, but for the Backers object.
    /// </summary>
    void BackersUpdate()
    {
        if (InputManager.isEnter())
        {
            s_select.Play();
            Backers.SetActive(false);
            SetMenuState(MenuState.Extras);
        }
        if (InputManager.isBack())
        {
            s_deselect.Play();
            Backers.SetActive(false);
            SetMenuState(MenuState.Extras);
        }
    }

    #region Controls

    /// <summary>
    /// Pages through controlPage, deactivating the current page before changing pageNum so that
    /// only one page is visible. Down or Enter moves forward and Up moves back, both clamped: with
    /// three pages, Down on page 2 gives 3, which is set back to 2, and Up on page 0 stays at 0.
    /// The move sound plays even when the clamp keeps the same page.
    /// </summary>
    void ControlsUpdate()
    {
        if (!isDelay)
        {
            if (InputManager.isUp())
            {
                StartCoroutine(InputDelay());
                controlPage[pageNum].SetActive(false);
                pageNum--;
                if(pageNum < 0)
                {
                    pageNum = 0;
                }
                s_move.Play();
                controlPage[pageNum].SetActive(true);
            }
            else if (InputManager.isDown() || InputManager.isEnter())
            {
                StartCoroutine(InputDelay());
                controlPage[pageNum].SetActive(false);
                pageNum++;
                if (pageNum > controlPage.Length-1)
                {
                    pageNum = controlPage.Length-1;
                }
                s_move.Play();
                controlPage[pageNum].SetActive(true);
            }
        }
        // Back hides the Controls object and returns to Buttons. The next visit starts on page 0
        // because SetMenuState resets pageNum.
        if (InputManager.isBack())
        {
            Controls.SetActive(false);
            for(int i = 0; i < controlPage.Length; i++)
            {
                controlPage[pageNum].SetActive(false);
            }
            s_deselect.Play();
            SetMenuState(MenuState.Buttons);
        }
    }
    #endregion

    /// <summary>
    /// Called from the InputField's onEndEdit. Empty names or names made only of spaces are
    /// rejected by reopening the field for typing. Any other text is saved under the Name key and
    /// passed to GameplayController, and the input UI is hidden before the title screen is shown.
    /// </summary>
    void EnterName(InputField _input)
    {
        playerName = _input.text;
        _input.DeactivateInputField();
        if (ConsistsOfWhiteSpace(playerName))
        {
            InputNameField.Select();
            InputNameField.ActivateInputField();
        }
        else
        {
            PlayerPrefs.SetString("Name", playerName);
            GameplayController.instance.SetPlayerName(playerName);
            InputNameField.DeactivateInputField();
            InputNameField.gameObject.SetActive(false);
            inputPanel.SetActive(false);
            ActivateButtons(false);
            ActivateSettings(false);
            SetMenuState(MenuState.Title);
        }
    }

    /// <summary>
    /// Returns true for an empty string and for strings made only of ' ' characters; any other
    /// character, including a tab, makes it false. For example, "  " gives true and " a" gives
    /// false.
    /// </summary>
    public bool ConsistsOfWhiteSpace(string s)
    {
        foreach (char c in s)
        {
            if (c != ' ')
                return false;
        }
        return true;
    }

    /// <summary>
    /// The central transition: it stores the state, sets menuUpdate and shows or hides panels for
    /// that state. Each case hides only some of the panels, so a new transition may need extra
    /// Activate*(false) calls to hide whatever was showing before.
    /// </summary>
    void SetMenuState(MenuState _menuState)
    {
        menuState = _menuState;
        switch (menuState)
        {
            case MenuState.Title:
                menuUpdate = TitleScreenUpdate;
                titleScreen.gameObject.SetActive(true);
                ActivateButtons(false);
                break;
            // This state is reached from Buttons and also by Back from Audio or Visuals. It
            // therefore lowers the button, audio, visual and extras animators before showing
            // settings, and the settings cursor keeps its last row.
            case MenuState.Settings:
                menuUpdate = SettingsUpdate;
                SelectSetting(curSetting, true);
                ActivateButtons(false);
                ActivateAudioLevels(false);
                ActivateVisualSettings(false);
                ActivateExtras(false);
                ActivateSettings(true);
                break;
            // menuUpdate is set to WaitingUpdate first and replaced by ButtonsUpdate at the end of
            // this case, so ButtonsUpdate is the handler that runs on the next frame.
            case MenuState.Buttons:
                menuUpdate = WaitingUpdate;
                titleScreen.gameObject.SetActive(false);
                
                ActivateSettings(false);
                ActivateExtras(false);
                ActivateButtons(true);
                SelectButton(curSelect, true);
                menuUpdate = ButtonsUpdate;
                break;
            case MenuState.Extras:
                menuUpdate = ExtrasUpdate;
                ActivateButtons(false);
                SelectExtra(curExtra, true);
                ActivateExtras(true);
                break;
            // Always opens on the first page.
            case MenuState.Controls:
                menuUpdate = ControlsUpdate;
                
                Controls.SetActive(true);
                pageNum = 0;
                controlPage[pageNum].SetActive(true);
                break;
            // A fresh SubmitEvent replaces onEndEdit before the listener is added, so entering
            // this state again from Settings does not leave several EnterName listeners attached.
            // Select and ActivateInputField give the field keyboard focus.
            case MenuState.Name:
                inputPanel.SetActive(true);
                InputNameField.gameObject.SetActive(true);
                InputNameField.onEndEdit = new InputField.SubmitEvent();
                InputNameField.onEndEdit.AddListener(delegate { EnterName(InputNameField); });
                InputNameField.Select();
                InputNameField.ActivateInputField();
                menuUpdate = NameUpdate;
                break;
            // SelectAudio highlights the row that was last selected, and ActivateAudioLevels also
            // refreshes the level labels.
            case MenuState.Audio:
                menuUpdate = AudioUpdate;
                SelectAudio(curAudio, true);
                ActivateAudioLevels(true);
                ActivateSettings(false);
                break;
            case MenuState.Visuals:
                menuUpdate = VisualsUpdate;
                SelectVisual(curVisual, true);
                ActivateSettings(false);
                ActivateVisualSettings(true);
                break;
            // Credits and Backers hide the extras list and show a whole object, which their
            // handlers hide again on exit.
            case MenuState.Credits:
                menuUpdate = CreditsUpdate;
                ActivateExtras(false);
                Credits.SetActive(true);
                break;
            case MenuState.Backers:
                menuUpdate = BackersUpdate;
                ActivateExtras(false);
                Backers.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Shows or hides the four visual rows and their indicators. Each indicator's isSelected is
    /// first re-synced from the stored 0/1 flag, so it matches values loaded in Awake or toggled
    /// earlier.
    /// </summary>
    void ActivateVisualSettings(bool isActivated)
    {
        bloom.SetBool("isOn", isActivated);
        occlusion.SetBool("isOn", isActivated);
        shadows.SetBool("isOn", isActivated);
        contrast.SetBool("isOn", isActivated);

        if (bloomActive == 1)
        {
            VisualSettingsOnOff(VisualSelector.bloom, true);
        }
        else
        {
            VisualSettingsOnOff(VisualSelector.bloom, false);
        }

        if (contrastActive == 1)
        {
            VisualSettingsOnOff(VisualSelector.contrast, true);
        }
        else
        {
            VisualSettingsOnOff(VisualSelector.contrast, false);
        }
        if (occlusionActive == 1)
        {
            VisualSettingsOnOff(VisualSelector.occlusion, true);
        }
        else
        {
            VisualSettingsOnOff(VisualSelector.occlusion, false);
        }
        if (shadowActive == 1)
        {
            VisualSettingsOnOff(VisualSelector.shadows, true);
        }
        else
        {
            VisualSettingsOnOff(VisualSelector.shadows, false);
        }

        bloomOnOff.SetBool("isOn", isActivated);
        occlusionOnOff.SetBool("isOn", isActivated);
        shadowsOnOff.SetBool("isOn", isActivated);
        contrastOnOff.SetBool("isOn", isActivated);
    }

    /// <summary>
    /// From Versus (1) the decrement gives Online (0), and from Online it gives -1. The &lt;= 0
    /// test maps both to Online, so Up stops at the top.
    /// </summary>
    void AdjustSelectorUp()
    {
        SelectButton(curSelect, false);
        curSelect--;

        if (curSelect <= 0)
        {
            curSelect = Selector.Online;
        }

        SelectButton(curSelect, true);
    }

    /// <summary>
    /// From Quit (5) the increment gives 6, which is clamped to numSelections, Quit again, so Down
    /// stops at the bottom.
    /// </summary>
    void AdjustSelectorDown()
    {
        SelectButton(curSelect, false);
        curSelect++;

        if (curSelect >= (Selector)numSelections)
        {
            curSelect = (Selector)numSelections;
        }

        SelectButton(curSelect, true);
    }

    /// <summary>
    /// Uses the same top clamp as AdjustSelectorUp, stopping at nameChange.
    /// </summary>
    void AdjustSettingUp()
    {
        SelectSetting(curSetting, false);
        curSetting--;

        if (curSetting <= 0)
        {
            curSetting = SettingsSelector.nameChange;
        }

        SelectSetting(curSetting, true);
    }

    /// <summary>
    /// From visualSettings (2) the increment gives 3, which is clamped back to numSettings.
    /// </summary>
    void AdjustSettingDown()
    {
        SelectSetting(curSetting, false);
        curSetting++;

        if (curSetting >= (SettingsSelector)numSettings)
        {
            curSetting = (SettingsSelector)numSettings;
        }

        SelectSetting(curSetting, true);
    }

    /*MMMMMMMMMMMMMMMMMMMMMMMMMMMMMMMMMMMMMMM AUDIO SETTINGS MMMMMMMMMMMMMMMMMMMMMMMMMMMMM*/
    #region Audio Functions
    void AdjustAudioTypeUp()
    {
        // Uses the same clamping as the settings cursor over master, music and effect in that
        // order; AdjustAudioTypeDown stops at effect (2).
        SelectAudio(curAudio, false);
        curAudio--;

        if (curAudio <= 0)
        {
            curAudio = AudioSelector.master;
        }

        SelectAudio(curAudio, true);
    }

    void AdjustAudioTypeDown()
    {
        SelectAudio(curAudio, false);
        curAudio++;

        if (curAudio >= (AudioSelector)numAudio)
        {
            curAudio = (AudioSelector)numAudio;
        }

        SelectAudio(curAudio, true);
    }

    /// <summary>
    /// Raises the highlighted level by one, clamps it to 0-10, saves it, refreshes its label and
    /// writes its decibel value to the mixer. Example: music at 10 becomes 11, is clamped to 10,
    /// and convertScaleToDecible(10) gives 20 dB.
    /// </summary>
    void AdjustAudioLvlUp()
    {

        switch (curAudio)
        {
            case AudioSelector.master:
                audioLvl_master+=1;
                audioRangeCheck(ref audioLvl_master);
                PlayerPrefs.SetFloat("Audio_Master", audioLvl_master);
                masterTxt.text = audioLvl_master.ToString();
                audioMixer.SetFloat("masterVol", convertScaleToDecible(audioLvl_master));
                break;
            case AudioSelector.effect:
                    audioLvl_effects+=1;
                    audioRangeCheck(ref audioLvl_effects);
                    PlayerPrefs.SetFloat("Audio_Effects", audioLvl_effects);
                    effectTxt.text = audioLvl_effects.ToString();
                    audioMixer.SetFloat("effectsVol", convertScaleToDecible(audioLvl_effects));
                break;
            case AudioSelector.music:
                    audioLvl_music+=1;
                    audioRangeCheck(ref audioLvl_music);
                    PlayerPrefs.SetFloat("Audio_Music", audioLvl_music);
                    musicTxt.text = audioLvl_music.ToString();
                    audioMixer.SetFloat("musicVol", convertScaleToDecible(audioLvl_music));
                break;
        }
    }

    /// <summary>
    /// Mirrors AdjustAudioLvlUp: master at 0 becomes -1, is clamped to 0, and the mixer receives
    /// -80 dB.
    /// </summary>
    void AdjustAudioLvlDown()
    {

        switch (curAudio)
        {
            case AudioSelector.master:
                audioLvl_master-=1;
                audioRangeCheck(ref audioLvl_master);
                PlayerPrefs.SetFloat("Audio_Master", audioLvl_master);
                masterTxt.text = audioLvl_master.ToString();
                audioMixer.SetFloat("masterVol", convertScaleToDecible(audioLvl_master));
                break;
            case AudioSelector.effect:
                    audioLvl_effects-=1;
                    audioRangeCheck(ref audioLvl_effects);
                    PlayerPrefs.SetFloat("Audio_Effects", audioLvl_effects);
                    effectTxt.text = audioLvl_effects.ToString();
                    audioMixer.SetFloat("effectsVol", convertScaleToDecible(audioLvl_effects));
                break;
            case AudioSelector.music:
                    audioLvl_music-=1;
                    audioRangeCheck(ref audioLvl_music);
                    PlayerPrefs.SetFloat("Audio_Music", audioLvl_music);
                    musicTxt.text = audioLvl_music.ToString();
                    audioMixer.SetFloat("musicVol", convertScaleToDecible(audioLvl_music));
                break;
        }
    }

    /// <summary>
    /// Clamps in place through ref to the inclusive range 0 to 10. Values already inside the range
    /// are left unchanged, including fractional ones read from PlayerPrefs.
    /// </summary>
    private void audioRangeCheck(ref float checkAudio)
    {
        if(checkAudio <= 0)
        {
            checkAudio = 0;
        }
        else if (checkAudio >= 10)
        {
            checkAudio = 10;
        }
    }
    #endregion

    /*MMMMMMMMMMMMMMMMMMMMMMMMMMMMMMMMMMMMMMM UI METHODS MMMMMMMMMMMMMMMMMMMMMMMMMMMMMM*/
    #region MainMenu
    void ActivateTitle(bool isActivated)
    {
        titleScreen.SetBool("isOpen", isActivated);
    }
    /// <summary>
    /// Sets isOn on all six main menu button animators together; the highlight is separate and set
    /// by SelectButton.
    /// </summary>
    void ActivateButtons(bool isActivated)
    {
        online.SetBool("isOn", isActivated);
        versus.SetBool("isOn", isActivated);
        controls.SetBool("isOn", isActivated);
        extras.SetBool("isOn", isActivated);
        quit.SetBool("isOn", isActivated);

        settings.SetBool("isOn", isActivated);
    }

    /// <summary>
    /// Sets isOn on the three settings row animators together.
    /// </summary>
    void ActivateSettings(bool isActivated)
    {
        nameChange.SetBool("isOn", isActivated);
        audioLevels.SetBool("isOn", isActivated);
        visualSettings.SetBool("isOn", isActivated);
    }

    /// <summary>
    /// Sets isOn on the three extras row animators together.
    /// </summary>
    void ActivateExtras(bool isActivated)
    {
        dex.SetBool("isOn", isActivated);
        credits.SetBool("isOn", isActivated);
        backers.SetBool("isOn", isActivated);
    }

    /// <summary>
    /// Refreshes the three level labels from the stored values on every call, then shows or hides
    /// the labels along with the row animators.
    /// </summary>
    void ActivateAudioLevels(bool isActivated)
    {
        master.SetBool("isOn", isActivated);
        effect.SetBool("isOn", isActivated);
        music.SetBool("isOn", isActivated);

        masterTxt.text = audioLvl_master.ToString();
        effectTxt.text = audioLvl_effects.ToString();
        musicTxt.text = audioLvl_music.ToString();

        masterTxt.gameObject.SetActive(isActivated);
        effectTxt.gameObject.SetActive(isActivated);
        musicTxt.gameObject.SetActive(isActivated);
    }

    /// <summary>
    /// Each Select* method maps an enum value to its animator's isSelected bool; a value outside
    /// the enum matches no case and changes nothing.
    /// </summary>
    void SelectButton(Selector selectedButton, bool isActivated)
    {
        switch (selectedButton)
        {
            case Selector.Online:
                online.SetBool("isSelected", isActivated);
                break;
            case Selector.Versus:
                versus.SetBool("isSelected", isActivated);
                break;
            case Selector.Settings:
                settings.SetBool("isSelected", isActivated);
                break;
            case Selector.Controls:
                controls.SetBool("isSelected", isActivated);
                break;
            case Selector.Extras:
                extras.SetBool("isSelected", isActivated);
                break;
            case Selector.Quit:
                quit.SetBool("isSelected", isActivated);
                break;
        }
    }

    void SelectSetting(SettingsSelector selectedButton, bool isActivated)
    {
        switch (selectedButton)
        {
            case SettingsSelector.audioLevels:
                audioLevels.SetBool("isSelected", isActivated);
                break;
            case SettingsSelector.nameChange:
                nameChange.SetBool("isSelected", isActivated);
                break;
            case SettingsSelector.visualSettings:
                visualSettings.SetBool("isSelected", isActivated);
                break;
        }
    }

    void SelectAudio(AudioSelector selectedAudio, bool isActivated)
    {
        switch (selectedAudio)
        {
            case AudioSelector.master:
                master.SetBool("isSelected", isActivated);
                break;
            case AudioSelector.music:
                music.SetBool("isSelected", isActivated);
                break;
            case AudioSelector.effect:
                effect.SetBool("isSelected", isActivated);
                break;
        }
    }

    void SelectExtra(ExtraSelector selectedExtra, bool isActivated)
    {
        switch (selectedExtra)
        {
            case ExtraSelector.dex:
                dex.SetBool("isSelected", isActivated);
                break;
            case ExtraSelector.credits:
                credits.SetBool("isSelected", isActivated);
                break;
            case ExtraSelector.backers:
                backers.SetBool("isSelected", isActivated);
                break;
        }
    }

    /// <summary>
    /// The &gt; test gives the same result as &gt;= here: from backers (2) the increment gives 3,
    /// which is greater than numExtra and set back to 2.
    /// </summary>
    void AdjustExtraDown()
    {
        SelectExtra(curExtra, false);
        curExtra++;

        if (curExtra > (ExtraSelector)numExtra)
        {
            curExtra = (ExtraSelector)numExtra;
        }

        SelectExtra(curExtra, true);
    }

    /// <summary>
    /// From dex (0) the decrement gives -1, which the &lt; 0 test returns to dex; from credits the
    /// decrement reaches dex directly.
    /// </summary>
    void AdjustExtraUp()
    {
        SelectExtra(curExtra, false);
        curExtra--;

        if (curExtra < 0)
        {
            curExtra = ExtraSelector.dex;
        }

        SelectExtra(curExtra, true);
    }

    /// <summary>
    /// Online loads the network lobby scene, Versus starts offline play, and Quit calls
    /// Application.Quit, which has no effect in the editor. Settings, Controls and Extras stay in
    /// this scene and only switch state.
    /// </summary>
    void NavigateToSelection()
    {
        switch (curSelect)
        {
            case Selector.Online:
                Application.LoadLevel("NetVsLobby"); //Network Vs Mode
                break;
            case Selector.Versus:
                VersusMode();
                break;
            case Selector.Settings:
                SetMenuState(MenuState.Settings);
                break;
            case Selector.Controls:
                SetMenuState(MenuState.Controls);
                break;
            case Selector.Extras:
                SetMenuState(MenuState.Extras);
                break;
            case Selector.Quit:
                Application.Quit();
                break;
        }

    }

    /// <summary>
    /// Each settings row opens its own state; Back from Name is not handled in NameUpdate, so that
    /// screen closes only through EnterName.
    /// </summary>
    void NavigateToSetting()
    {
        switch (curSetting)
        {
            case SettingsSelector.nameChange:
                SetMenuState(MenuState.Name);
                break;
            case SettingsSelector.audioLevels:
                SetMenuState(MenuState.Audio);
                break;
            case SettingsSelector.visualSettings:
                SetMenuState(MenuState.Visuals);
                break;
        }
    }

    /// <summary>
    /// The dex entry leaves the menu scene for DjinnDex, while credits and backers stay here as
    /// overlay states.
    /// </summary>
    void NavigateToExtras()
    {
        switch (curExtra)
        {
            case ExtraSelector.dex:
                Application.LoadLevel("DjinnDex");
                break;
            case ExtraSelector.credits:
                SetMenuState(MenuState.Credits);
                break;
            case ExtraSelector.backers:
                SetMenuState(MenuState.Backers);
                break;
        }
    }

    IEnumerator WaitForTitle()
    {
        ActivateTitle(false);
        do
        {
            yield return null;
        }
        while (!titleScreen.GetCurrentAnimatorStateInfo(0).IsName(titleScreenCloseAnim));
        ActivateButtons(true);
        SelectButton(curSelect, true);
        menuUpdate = ButtonsUpdate;
        yield return new WaitForEndOfFrame();
    }
    #endregion

    /// <summary>
    /// Maps the 0-10 level linearly onto -80 to +20 dB using level/10*100-80, so 0 gives -80, 5
    /// gives -30, 8 gives 0 and 10 gives 20. Each step of one changes the volume by 10 dB.
    /// </summary>
    private float convertScaleToDecible(float inTenScale)
    {
        return ((inTenScale/10)*100)-80;
    }

    private float convertDecibleToScale(float inDecible)
    {
        return ((inDecible + 80) / 100) * 10;
    }
    #endregion
}
