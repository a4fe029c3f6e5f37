/*
 * Builds the TitleScreen scene by hand: the menu sounds, a Canvas with the menu's animated
 * buttons, settings groups, panels and name input, and a ScreenManager whose fields point at each
 * of these objects. Anim, Txt and Panel differ in what they add and in whether the object starts
 * active. Buttons start active, while value texts and panels start hidden. The sounds are made
 * first so they can be found by name near the end, and Placeholders.Fill runs last on the manager
 * and the canvas.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

// The "TitleScreen" scene: the menu canvas with ScreenManager and every field it reads.
public static class TitleScreenScene
{
    public static bool Build()
    {
        Scenes.MenuSounds();

        Transform canvas = Scenes.Make("Canvas").transform;
        canvas.gameObject.AddComponent<Canvas>();

        GameObject managerObject = Scenes.Make("ScreenManager");
        ScreenManager m = managerObject.AddComponent<ScreenManager>();
        m.audioMixer = new AudioMixer();
        m.audioMixer.name = "MasterMixer";

        // Title and the main buttons.
        m.titleScreen = Anim("titleScreen", canvas);
        m.titleScreen.MapBool("isOpen", false, "titleClose");
        Transform buttons = Scenes.Make("Buttons", canvas).transform;
        m.online = Anim("online", buttons);
        m.versus = Anim("versus", buttons);
        m.settings = Anim("settings", buttons);
        m.controls = Anim("controls", buttons);
        m.extras = Anim("extras", buttons);
        m.quit = Anim("quit", buttons);

        // Settings and its three panels.
        Transform settings = Scenes.Make("Settings", canvas).transform;
        m.nameChange = Anim("nameChange", settings);
        m.audioLevels = Anim("audioLevels", settings);
        m.visualSettings = Anim("visualSettings", settings);

        Transform audio = Scenes.Make("AudioLevels", canvas).transform;
        m.master = Anim("master", audio);
        m.music = Anim("music", audio);
        m.effect = Anim("effect", audio);
        // Each value text hangs under its own animator and starts hidden, so masterTxt is a child
        // of master.
        m.masterTxt = Txt("masterTxt", m.master.transform);
        m.musicTxt = Txt("musicTxt", m.music.transform);
        m.effectTxt = Txt("effectTxt", m.effect.transform);

        Transform visual = Scenes.Make("VisualSettings", canvas).transform;
        m.bloom = Anim("bloom", visual);
        m.contrast = Anim("contrast", visual);
        m.occlusion = Anim("occlusion", visual);
        m.shadows = Anim("shadows", visual);
        // Each on/off toggle is a child of its setting, so bloomOnOff sits under bloom.
        m.bloomOnOff = Anim("bloomOnOff", m.bloom.transform);
        m.contrastOnOff = Anim("contrastOnOff", m.contrast.transform);
        m.occlusionOnOff = Anim("occlusionOnOff", m.occlusion.transform);
        m.shadowsOnOff = Anim("shadowsOnOff", m.shadows.transform);

        // Extras and its two panels.
        Transform extras = Scenes.Make("Extras", canvas).transform;
        m.dex = Anim("dex", extras);
        m.credits = Anim("credits", extras);
        m.backers = Anim("backers", extras);
        m.Credits = Panel("CreditsPanel", canvas);
        m.Backers = Panel("BackersPanel", canvas);

        // Controls and its pages.
        m.Controls = Panel("ControlsPanel", canvas);
        // Three pages go under ControlsPanel, numbered from 1: i = 0 gives controlPage1 and i = 2
        // gives controlPage3.
        m.controlPage = new GameObject[3];
        for (int i = 0; i < m.controlPage.Length; i++)
        {
            m.controlPage[i] = Panel("controlPage" + (i + 1), m.Controls.transform);
        }

        // Name entry.
        m.inputPanel = Panel("NamePanel", canvas);
        // Hidden, like the NamePanel it sits under.
        m.InputNameField = Scenes.Make<InputField>("NameInput", m.inputPanel.transform, false);

        // The sources ScreenManager.Awake finds again by name.
        m.s_move = GameObject.Find("menu_move").GetComponent<AudioSource>();
        m.s_select = GameObject.Find("menu_select").GetComponent<AudioSource>();
        m.s_deselect = GameObject.Find("menu_deselect").GetComponent<AudioSource>();

        // Only the manager object and the canvas are walked, so the sound objects at the scene
        // root are not filled.
        Placeholders.Fill(managerObject);
        Placeholders.Fill(canvas.gameObject);
        return true;
    }

    static Animator Anim(string name, Transform parent)
    {
        return Scenes.Make<Animator>(name, parent);
    }

    static Text Txt(string name, Transform parent)
    {
        return Scenes.Make<Text>(name, parent, false);
    }

    /// <summary>
    /// A hidden object with an Image, used for every panel and control page.
    /// </summary>
    static GameObject Panel(string name, Transform parent)
    {
        GameObject go = Scenes.Make(name, parent, false);
        go.AddComponent<Image>();
        return go;
    }
}
