/*
 * Plays the story and text-test scenes through the Play base class and checks the typing text box:
 * how its line grows one character at a time, which key or click each line waits for, and how the
 * camera size and the box's anchoring change between lines. Box, Typed and Camera look their
 * objects up again on every read, so Box is null once the box has closed. Read is the shared
 * helper for stepping through finished lines.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StoryTests : Play
{
    static GameObject Box => Find("Text Box(Clone)");
    /// <summary>
    /// The ?? turns a null text into an empty string, so EndsWith and Equal checks still work
    /// before any character is typed.
    /// </summary>
    static string Typed => Text(Box.transform.GetChild(2).gameObject) ?? string.Empty;
    static Camera Camera => Find("Follow Camera").GetComponent<Camera>();

    // Waits for each line to be typed out, then presses Return.
    static void Read(int lines)
    {
        for (int i = 0; i < lines; i++)
        {
            // Box is tested first because Typed reads through Box and would throw while no box
            // exists; a line counts as finished once it ends with '>'.
            Until(() => Box != null && Typed.EndsWith(">"));
            Run("Return", "");
        }
    }

    [Fact]
    public void AfterASecondABoxTypesItsLineCharacterByCharacterPausingAfterPunctuation()
    {
        Start("story");
        Run("49");
        Assert.Null(Box);
        Until(() => Box != null);
        Run("Return");
        var seen = new List<string>();
        // seen keeps Typed from every poll, so repeats show how long each prefix stayed on screen.
        Until(() =>
        {
            seen.Add(Typed);
            return Typed.EndsWith(">");
        });
        const string line = "...Hello? (Press Enter)";
        // With repeats, leading empty strings and the final '>' entry dropped, the text must grow
        // by exactly one character per step, from "." up to all 23 characters.
        Assert.Equal(Enumerable.Range(1, line.Length).Select(n => line.Substring(0, n)), seen.Distinct().SkipWhile(t => t == string.Empty).SkipLast(1));
        // "..." lingers for 24 to 26 polls against 1 to 3 for "...H", which is the pause after
        // punctuation.
        Assert.InRange(seen.Count(t => t == "..."), 24, 26);
        Assert.InRange(seen.Count(t => t == "...H"), 1, 3);
        Until(() => Typed.EndsWith(">>>"));

        Run("Return", "");
        Assert.Equal(".", Typed);
    }

    [Fact]
    public void PressILineWaitsForTheNodeThenTheCameraZoomsOutAndABoxOpensAtTheTop()
    {
        Start("story");
        Read(9);
        Until(() => Typed.EndsWith("(Press I) "));
        // Neither Return nor a direct ConditionalAdvance(1) call may move this line on; it still
        // ends at the prompt.
        Run("Return", "30");
        Box.GetComponent<AutotypingText>().ConditionalAdvance(1);
        Run("");
        Assert.EndsWith("(Press I) ", Typed);

        Run("I", "");
        Assert.Equal("A", Typed);
        Read(7);
        Assert.Null(Box);
        // The box is gone and the camera is part way through its zoom, between 24.5 and 25.5.
        Run("25");
        Assert.InRange(Camera.orthographicSize, 24.5f, 25.5f);
        Until(() => Box != null);
        // By the time the next box opens the zoom has settled at exactly 30.
        Assert.Equal(30, Camera.orthographicSize);
        var rect = Box.GetComponent<RectTransform>();
        // Anchored at the top centre, 46 units below the top edge.
        Assert.Equal(new Vector2(0.5f, 1), rect.anchorMin);
        Assert.Equal(new Vector2(0, -46), rect.anchoredPosition);
    }

    [Fact]
    public void ClickingTheStarGoesOnZoomsBackExplainsTheHudAndShowsTheRedPlanet()
    {
        Start("story");
        Run("");
        // As the first box and the zoom out leave it.
        Find("Story Controller").GetComponent<StoryController>().progress = 2;
        Find("Rocketship").GetComponent<RocketController>().targetingNodeOn = true;
        Camera.orthographicSize = 30;
        Read(1);
        Until(() => Typed.EndsWith("(Click the star) "));
        // The click at 0,5 is what advances this line to one starting with "F".
        Run("Mouse0 0,5", "");
        Assert.Equal("F", Typed);
        Read(1);
        Until(() => Box != null);
        Assert.Equal(20, Camera.orthographicSize);
        // The red planet only appears after seven further lines.
        Assert.Null(Find("RedPlanet Hinge"));
        Read(7);
        Run("");
        Assert.NotNull(Find("RedPlanet Hinge"));
    }

    [Fact]
    public void TheTextTestMakesABoxOnTAndReturnStepsThroughItsLinesWrappedAt37Columns()
    {
        Start("texttest");
        Run("T", "");
        Until(() => Typed.EndsWith(">"));
        // "test," would cross column 37, so it is padded onto the next line.
        Assert.Equal("Hello there! This is something of a  test, you see. >", Typed);
        Read(4);
        Assert.Null(Box);
        // Two more T presses must leave the Canvas with exactly two children.
        Run("T", "", "T", "");
        Assert.Equal(2, Find("Canvas").transform.childCount);
    }
}
