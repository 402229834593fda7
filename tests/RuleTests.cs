/*
 * Each test drives the example as its own process through Play: it makes a fresh folder, sometimes
 * with a saved PlayerData, sends scripted lines, then checks the raw output or the parsed shows.
 * Shows returns one dictionary per printed show, keyed by object path, so an index picks which
 * show.
 */
using System.Collections.Generic;

/// <summary>The rules and error paths that the jobs rest on.</summary>
public class RuleTests
{
    [Theory]
    [InlineData("SwordPage", "SwordNameText", "Void", "Thorn")]
    [InlineData("RopePage", "RopeName", "Vine", "Hemp")]
    public void BrowsingWrapsRoundBothWays(string page, string name, string last, string first)
    {
        // Turning left from the first item must wrap to the last (shows[0]), and turning right
        // from there must wrap back to the first (shows[1]).
        List<Dictionary<string, string>> shows = Play.Shows(Play.Run(Play.Folder(),
            "wait 0.1", page + ".Show" + page, "wait 1", page + ".TurnLeft", "wait 1", "show", page + ".TurnRight", "wait 1", "show"));

        Assert.Contains("text \"" + last + "\"", shows[0][page + "/" + name]);
        Assert.Contains("text \"" + first + "\"", shows[1][page + "/" + name]);
    }

    [Fact]
    public void NullExtraIsHidden()
    {
        // The save starts at SwordIndex 1, so one TurnLeft lands on Thorn.
        Dictionary<string, string> thorn = Play.Shows(Play.Run(Play.Folder(new PlayerData { SwordIndex = 1, HeightRecord = 60 }),
            "wait 0.1", "SwordPage.ShowSwordPage", "wait 1", "SwordPage.TurnLeft", "wait 1", "show"))[0];

        Assert.Contains("text \"Thorn\"", thorn["SwordPage/SwordNameText"]);
        Assert.Contains("color (0.00, 0.00, 0.00, 0.00)", thorn["SwordPage/SwordAdditionText"]);
        Assert.Contains("color (0.00, 0.00, 0.00, 0.00)", thorn["SwordPage/SwordAdditionSign"]);
    }

    [Fact]
    public void SecondExitDoesNothingWhileTheWorldReloads()
    {
        string output = Play.Run(Play.Folder(), "wait 4", "UnderWorldPage.StartGame", "wait 1", "StopPage.ShowStopPage",
            "StopPage.ExitBtn", "StopPage.ExitBtn", "wait 1", "show");

        // Splitting and subtracting one counts the occurrences; a load from the second ExitBtn
        // would make three.
        Assert.Equal(2, output.Split("scene 0 loaded").Length - 1);
        Dictionary<string, string> reloaded = Play.Shows(output)[^1];
        Assert.False(reloaded.ContainsKey("Canvas_Game"));
        Assert.InRange(Play.Numbers(reloaded["Camera"], "pos")[1], -17.9f, -16.1f);
    }

    [Fact]
    public void NumberThatDoesNotParseLeavesNumAndTheRunGoesOn()
    {
        string output = Play.Run(Play.Folder(), "wait 0.1", "type intText 7", "XMLManagerControl.ReadIntText",
            "type intText seven", "XMLManagerControl.ReadIntText", "XMLManagerControl.ShowSC", "show");

        Assert.Contains("FormatException: The input string 'seven' was not in a correct format.", output);
        // The failed parse of "seven" keeps num at the earlier 7.
        Assert.Contains("text \"sc num: 7\\nsc word: \"", Play.Shows(output)[0]["XMLManagerControl/showText"]);
    }
}
