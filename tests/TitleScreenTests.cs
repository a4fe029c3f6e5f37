/*
 * Drives the title screen through the Game base: Start loads the scene, optionally with a name,
 * and Do feeds key, "type" and "wait" commands and returns the output lines. Shown lists the
 * visible objects, and Has searches the returned lines. Move, ToButtons and Open build on each
 * other. Open calls ToButtons, steps down with Move and confirms. Tests check the tagged output
 * lines ([anim], [text], [mixer], [sound], [scene]) and PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Issue 2: the title screen's ten jobs, through the host's TitleScreen scene.
public class TitleScreenTests : Game
{
    // One menu move: the key, then past ScreenManager's 0.15 s input delay.
    static string[] Move(string key, int times = 1)
    {
        // For times = 2 this yields key, "wait 0.2", key, "wait 0.2"; for times = 0 it yields an
        // empty array, so Open(0) only confirms the first entry.
        List<string> c = new List<string>();
        for (int i = 0; i < times; i++)
        {
            c.Add(key);
            // 0.2 s is longer than the 0.15 s delay, so the next key is not sent inside it.
            c.Add("wait 0.2");
        }
        return c.ToArray();
    }

    void ToButtons()
    {
        Start("TitleScreen", "Ana");
        // Space leaves the title and shows the main buttons, as X does in TitleKeyOpensTheButtons.
        Do("Space");
    }

    // Main buttons: down to the entry at that index (Online 0 .. Quit 5) and confirm.
    void Open(int button)
    {
        ToButtons();
        // For button = 2 this is two DownArrow moves, from Online at index 0 to index 2.
        Do(Move("DownArrow", button));
        Do("Return");
    }

    [Fact]
    public void FirstStartAsksForTheName()
    {
        Start("TitleScreen");
        Assert.Contains("Canvas/NamePanel/NameInput", Shown());
        // Whitespace-only input is not taken, so the panel stays open and the stored name stays
        // empty.
        Do("type    ");
        Do("type ");
        Assert.Contains("Canvas/NamePanel/NameInput", Shown());
        Assert.Equal("", PlayerPrefs.GetString("Name"));
        Do("type Ana");
        Assert.Equal("Ana", PlayerPrefs.GetString("Name"));
        Assert.Equal("Ana", GameplayController.instance.GetPlayerName());
        List<string> shown = Shown();
        Assert.DoesNotContain("Canvas/NamePanel", shown);
        Assert.Contains("Canvas/titleScreen", shown);
    }

    [Fact]
    public void TitleKeyOpensTheButtons()
    {
        Start("TitleScreen", "Ana");
        List<string> lines = Do("X");
        Assert.True(Has(lines, "[anim] online.isOn = true"));
        Assert.True(Has(lines, "[anim] online.isSelected = true"));
        Assert.DoesNotContain("Canvas/titleScreen", Shown());
    }

    [Fact]
    public void ButtonsMoveAndClamp()
    {
        ToButtons();
        // Seven moves down from Online stop at Quit, index 5; FindLast picks the selection made by
        // the last move.
        List<string> lines = Do(Move("DownArrow", 7));
        Assert.Equal("[anim] quit.isSelected = true", lines.FindLast(l => l.EndsWith("isSelected = true")));
        Assert.True(Has(Do(Move("UpArrow")), "[anim] extras.isSelected = true"));
        // From Extras at index 4, six moves up stop at Online, index 0.
        lines = Do(Move("UpArrow", 6));
        Assert.Equal("[anim] online.isSelected = true", lines.FindLast(l => l.EndsWith("isSelected = true")));
    }

    [Fact]
    public void AudioLevelsChangeAndPersist()
    {
        // Inside the submenu at index 2, one move down and Return opens the audio levels, per
        // BackLeavesEachSubMenu's order.
        Open(2);
        Do(Move("DownArrow"));
        Do("Return");
        List<string> lines = Do(Move("RightArrow", 3));
        // After three moves right, the shown master level is 10, the mixer value is 20 and the
        // saved PlayerPrefs value is 10.
        Assert.True(Has(lines, "[text] masterTxt: 10"));
        Assert.True(Has(lines, "[mixer] masterVol = 20"));
        Assert.Equal(10f, PlayerPrefs.GetFloat("Audio_Master"));
        lines = Do(Move("DownArrow"));
        Assert.True(Has(lines, "[anim] music.isSelected = true"));
        lines = Do(Move("LeftArrow"));
        Assert.True(Has(lines, "[text] musicTxt: 7"));
        Assert.True(Has(lines, "[mixer] musicVol = -10"));
        lines = Do(Move("DownArrow", 2));
        Assert.True(Has(lines, "[anim] effect.isSelected = true"));

        // The engine is rebuilt while PlayerPrefs are kept, and the output and scene hooks are set
        // again so Lines still collects. After the 0.6 s wait, the saved levels are applied to the
        // mixer again; effects was never changed and reports 0.
        Engine.Reset();
        Engine.Output = Lines.Add;
        Engine.SceneBuilder = Scenes.Build;
        Engine.LoadScene("TitleScreen");
        lines = Do("wait 0.6");
        Assert.True(Has(lines, "[mixer] masterVol = 20"));
        Assert.True(Has(lines, "[mixer] musicVol = -10"));
        Assert.True(Has(lines, "[mixer] effectsVol = 0"));
    }

    [Fact]
    public void VisualSettingsToggle()
    {
        Open(2);
        Do(Move("DownArrow", 2));
        Do("Return");
        // Each Return here carries its own wait. The first press turns bloom off and saves 0; the
        // second turns it back on and saves 1.
        Assert.True(Has(Do(Move("Return")), "[anim] bloomOnOff.isSelected = false"));
        Assert.Equal(0, PlayerPrefs.GetInt("ImageEffect_Bloom"));
        Assert.True(Has(Do(Move("Return")), "[anim] bloomOnOff.isSelected = true"));
        Assert.Equal(1, PlayerPrefs.GetInt("ImageEffect_Bloom"));
        string[] names = { "contrast", "occlusion", "shadows" };
        string[] keys = { "ImageEffect_Contrast", "ImageEffect_Occlusion", "ImageEffect_Shadow" };
        // Contrast, occlusion and shadows each sit one entry further down, and one press sets each
        // to 0.
        for (int i = 0; i < 3; i++)
        {
            Do(Move("DownArrow"));
            Assert.True(Has(Do(Move("Return")), "[anim] " + names[i] + "OnOff.isSelected = false"));
            Assert.Equal(0, PlayerPrefs.GetInt(keys[i]));
        }
    }

    [Fact]
    public void ChangeNameReplacesTheName()
    {
        Open(2);
        Do("Return");
        Assert.Contains("Canvas/NamePanel/NameInput", Shown());
        Do("type Bob");
        Assert.Equal("Bob", PlayerPrefs.GetString("Name"));
        Assert.Equal("Bob", GameplayController.instance.GetPlayerName());
        Assert.Contains("Canvas/titleScreen", Shown());
    }

    [Fact]
    public void ControlsPages()
    {
        Open(3);
        Assert.Contains("Canvas/ControlsPanel/controlPage1", Shown());
        Do(Move("DownArrow"));
        Assert.Contains("Canvas/ControlsPanel/controlPage2", Shown());
        // Two confirms from page 2 reach page 3, and one move up goes back to page 2 with page 3
        // hidden.
        Do(Move("Return", 2));
        Assert.Contains("Canvas/ControlsPanel/controlPage3", Shown());
        Do(Move("UpArrow"));
        List<string> shown = Shown();
        Assert.Contains("Canvas/ControlsPanel/controlPage2", shown);
        Assert.DoesNotContain("Canvas/ControlsPanel/controlPage3", shown);
        // D leaves the controls with the deselect sound and hides the whole panel.
        Assert.True(Has(Do("D"), "[sound] menu_deselect"));
        Assert.DoesNotContain("Canvas/ControlsPanel", Shown());
    }

    [Fact]
    public void ExtrasCreditsBackersAndDex()
    {
        Open(4);
        Do(Move("DownArrow"));
        Do("Return");
        Assert.Contains("Canvas/CreditsPanel", Shown());
        Do("Return");
        Assert.DoesNotContain("Canvas/CreditsPanel", Shown());
        Do(Move("DownArrow"));
        Do("Return");
        Assert.Contains("Canvas/BackersPanel", Shown());
        Do("D");
        Assert.DoesNotContain("Canvas/BackersPanel", Shown());
        // Two moves up from Backers reach the top Extras entry, whose confirm loads the DjinnDex
        // scene after a short wait.
        Do(Move("UpArrow", 2));
        Assert.True(Has(Do("Return", "wait 0.1"), "[scene] DjinnDex (empty scene)"));

        ToButtons();
        // F1 on the main buttons loads the same scene directly.
        Assert.True(Has(Do("F1", "wait 0.1"), "[scene] DjinnDex (empty scene)"));
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Open(5);
        Assert.True(Engine.QuitRequested);
        // Quitting also finishes the command run.
        Assert.True(Commands.Done);
        Assert.Contains("[quit]", Lines);
    }

    [Fact]
    public void BackLeavesEachSubMenu()
    {
        Open(2);
        // D from the submenu returns to the main buttons with Online set on.
        Assert.True(Has(Do("D"), "[anim] online.isOn = true"));
        Do("Return");
        Do(Move("DownArrow"));
        Do("Return");
        // Backspace from the audio levels goes back to the submenu with nameChange on.
        Assert.True(Has(Do("Backspace"), "[anim] nameChange.isOn = true"));
        Do(Move("DownArrow"));
        Do("Return");
        Assert.True(Has(Do("Escape"), "[anim] visualSettings.isOn = true"));
        Assert.True(Has(Do("D"), "[anim] online.isOn = true"));
        Do(Move("DownArrow", 2));
        Do("Return");
        // Escape from Extras' credits level returns to the main buttons with extras on.
        Assert.True(Has(Do("Escape"), "[anim] extras.isOn = true"));
    }
}
