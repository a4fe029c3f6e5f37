/*
 * Drives the two-player character select with keys through the Game base class. Start opens a
 * scene, Do feeds keys and waits and returns the lines printed meanwhile, and Has and Shown check
 * those lines and the paths of the objects on show. Each test reaches the select from the title
 * and checks several things: the cursor animations and clips, the ready marks, the picks and map
 * stored in GameplayController, and the scene loaded once the doors close.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Issue 3: local versus character select, map select and the doors.
public class CharSelectTests : Game
{
    // From the title to character select through Versus.
    List<string> ToCharSelect()
    {
        Start("TitleScreen", "Ana");
        return Do("Space", "DownArrow", "wait 0.2", "Return");
    }

    [Fact]
    public void VersusReachesCharSelect()
    {
        List<string> lines = ToCharSelect();
        Assert.Equal("NetVsCharSelect", Engine.SceneName);
        // Both name labels print their defaults, and each cursor starts on its own fighter: player
        // 1 on ndoul in red, player 2 on kseth in blue.
        Assert.True(Has(lines, "[text] p1_name: Player 1"));
        Assert.True(Has(lines, "[text] p2_name: Player 2"));
        Assert.True(Has(lines, "[anim] ndoul.isRed = true"));
        Assert.True(Has(lines, "[anim] kseth.isBlue = true"));
    }

    [Fact]
    public void EachPlayerMovesTheirCursor()
    {
        ToCharSelect();
        // D moves player 1's cursor and DownArrow moves player 2's. The returned lines include the
        // 2.5 s wait, which is where the Burst clips of the new picks appear.
        List<string> lines = Do("D", "wait 0.2", "DownArrow", "wait 2.5");
        Assert.True(Has(lines, "[anim] unchain.isRed = true"));
        Assert.True(Has(lines, "[anim] xernok.isBlue = true"));
        Assert.True(Has(lines, "[clip] unchained_red: Burst"));
        Assert.True(Has(lines, "[clip] xernok_blue: Burst"));
        List<string> shown = Shown();
        Assert.Contains("Canvas/p1Info/p1Info_unchain", shown);
        Assert.Contains("Canvas/p2Info/p2Info_xernok", shown);
        Assert.DoesNotContain("Canvas/p1Info/p1Info_ndoul", shown);
    }

    [Fact]
    public void LockInUnlockAndBack()
    {
        ToCharSelect();
        // V locks player 1 on the fighter under its cursor, ndoul at the start, and N undoes it.
        // Keypad1 locks player 2 and L undoes that.
        Do("V");
        Assert.Contains("Canvas/p1Rdy", Shown());
        Assert.Equal(PlayerSelect.Ndoul, GameplayController.instance.GetP1Type());
        Do("wait 0.2", "N");
        Assert.DoesNotContain("Canvas/p1Rdy", Shown());
        Do("Keypad1");
        Assert.Contains("Canvas/p2Rdy", Shown());
        Assert.Equal(PlayerSelect.Kseth, GameplayController.instance.GetP2Type());
        Do("wait 0.2", "L");
        Assert.DoesNotContain("Canvas/p2Rdy", Shown());
        // With neither player locked, N leaves for the title.
        Do("wait 0.2", "N", "wait 0.1");
        Assert.Equal("TitleScreen", Engine.SceneName);
    }

    [Fact]
    public void MapSelectClosesTheDoorsAndLoadsLevel()
    {
        ToCharSelect();
        // A and RightArrow swap the cursors, so player 1 ends on kseth and player 2 on ndoul. Once
        // V and J have locked both, the map select opens.
        Do("A", "wait 0.2", "RightArrow", "wait 0.2", "V", "J", "wait 0.2");
        Assert.Contains("Canvas/mapSelect/palace", Shown());
        // Two moves down and one up leave the highlight on cave.
        Do("S", "wait 0.2", "S", "wait 0.2", "W", "wait 0.2");
        Assert.Equal("highlight", GameObject.Find("cave").GetComponent<Image>().sprite.name);
        List<string> lines = Do("V");
        Assert.Equal(MapSelect.Cave, GameplayController.instance.GetMap());
        Assert.Equal(PlayerSelect.Kseth, GameplayController.instance.GetP1Type());
        Assert.Equal(PlayerSelect.Ndoul, GameplayController.instance.GetP2Type());
        Assert.True(Has(lines, "[sound] door_close"));
        // The Level is loaded within the 1.2 s after the door sound.
        Do("wait 1.2");
        Assert.Equal("Level", Engine.SceneName);
    }

    // A stand's first model change while the pick is the random option keeps the shown fighter.
    [Fact]
    public void RandomFirstPickKeepsTheViewer()
    {
        ToCharSelect();
        Do("wait 2.5");
        // A fresh copy of the red stand's viewer, so its first AdjustModelViewer call runs with
        // the random pick set just before it.
        GameObject viewer = (GameObject)Object.Instantiate(GameObject.Find("modelViewerRed"));
        GameplayController.instance.SetP1Type(PlayerSelect.Rand);
        viewer.GetComponent<ModelViewerFade>().AdjustModelViewer();
        List<string> lines = Do("wait 2.5");
        Assert.DoesNotContain(lines, l => l.StartsWith("[error]"));
        Assert.True(Has(lines, "[clip] ndoul_red: Burst"));
    }

    [Fact]
    public void VsCharSelectCycles()
    {
        Start("vsCharSelect");
        // Two W presses end on Chain for player 1, one UpArrow ends on Kseth for player 2, and
        // Alpha1 leaves the map on Oasis.
        Do("W", "W", "UpArrow", "Alpha1");
        Assert.Equal(PlayerSelect.Chain, GameplayController.instance.GetP1Type());
        Assert.Equal(PlayerSelect.Kseth, GameplayController.instance.GetP2Type());
        Assert.Equal(MapSelect.Oasis, GameplayController.instance.GetMap());
    }
}
