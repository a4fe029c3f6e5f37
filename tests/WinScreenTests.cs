using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Issue 6: the match end and the results screen, local versus.
public class WinScreenTests : Game
{
    // A local match with the first picks (P1 N'Doul, P2 K'Seth) on the Palace.
    void ToLevel()
    {
        Start("TitleScreen", "Ana");
        Do("Space", "DownArrow", "wait 0.2", "Return", "V", "J", "wait 0.2", "V", "wait 1.5");
    }

    // Ends the match with the tug leaning to that colour's side, and waits for the results.
    List<string> EndMatch(ColorID towards)
    {
        TugController.instance.RPCPlayerDeathSwing((int)(towards == ColorID.RED ? ColorID.BLUE : ColorID.RED));
        GameplayController.instance.EndMatch();
        return Do("wait 2");
    }

    [Fact]
    public void ResultsShowTheWinner()
    {
        ToLevel();
        List<string> lines = EndMatch(ColorID.BLUE);
        Assert.Equal("WinScreen", Engine.SceneName);
        Assert.Contains("Canvas/p2Win", Shown());
        Assert.True(Has(lines, "[sound] theme_kseth"));
        Assert.True(Has(lines, "[clip] KSeth: Win"));
        Assert.True(Has(lines, "[clip] NDoul: Lose"));
        Assert.True(Has(lines, "[text] winPercent: "));
    }

    // The end rule: the side the tug's balance favours wins, by how far it leans; a balanced tug goes to RED.
    [Theory]
    [InlineData(2, 0, ColorID.RED, "20%")]
    [InlineData(0, 1, ColorID.BLUE, "10%")]
    [InlineData(1, 1, ColorID.RED, "<1%")]
    public void WinnerAndPercentFollowTheTug(int blueDeaths, int redDeaths, ColorID winner, string shown)
    {
        ToLevel();
        for (int i = 0; i < blueDeaths; i++) TugController.instance.RPCPlayerDeathSwing((int)ColorID.BLUE);
        for (int i = 0; i < redDeaths; i++) TugController.instance.RPCPlayerDeathSwing((int)ColorID.RED);
        GameplayController.instance.EndMatch();
        Assert.True(Has(Do("wait 2"), "[text] winPercent: " + shown));
        Assert.Equal(winner, GameplayController.instance.GetWinner());
    }

    [Fact]
    public void VotesLoadCharSelectAndTitle()
    {
        ToLevel();
        EndMatch(ColorID.RED);
        Do("S", "wait 0.2", "V", "wait 0.5");
        Assert.Equal("NetVsCharSelect", Engine.SceneName);
        Do("V", "J", "wait 0.2", "V", "wait 1.5");
        Assert.Equal("Level", Engine.SceneName);
        EndMatch(ColorID.RED);
        Do("S", "wait 0.2", "S", "wait 0.2", "V", "wait 0.5");
        Assert.Equal("TitleScreen", Engine.SceneName);
    }

    [Fact]
    public void RematchPlaysAgain()
    {
        ToLevel();
        EndMatch(ColorID.RED);
        Do("V", "wait 1.5");
        Assert.Equal("Level", Engine.SceneName);
        Assert.Equal(PlayerSelect.Ndoul, GameplayController.instance.GetP1Type());
        Assert.Equal(MapSelect.Palace, GameplayController.instance.GetMap());
        EndMatch(ColorID.RED);
        Assert.Equal("WinScreen", Engine.SceneName);
    }
}
