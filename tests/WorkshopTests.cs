/*
 * Drives the rocket workshop scene through the Play base class: blocks are taken off the tray,
 * moved on the grid, dropped back on it, given thruster arrows, saved to and loaded from
 * SavedRockets, cleared and deployed. Start is given lines in the same format the save test reads
 * back from disk, a name and then one block per line as index(type);x,y!arrow. Count and Name read
 * the tray figures and the name field, so most asserts compare those, the mass label, snapped
 * positions and how often a sound was heard.
 */
using System;
using System.Globalization;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorkshopTests : Play
{
    /// <summary>
    /// The first child of tray slot n holds its count; by the loaded indices, slots 0 to 3 are
    /// HullCube, LightHullCube, ThrusterCube and BursterCube.
    /// </summary>
    static string Count(int slot) => Text(Find("Inventory").transform.GetChild(slot).GetChild(0).gameObject);
    static string Name => Find("TextMeshPro - InputField").GetComponent<TMP_InputField>().text;

    [Fact]
    public void HullBlockTakenOffTheTraySnapsToTheNearestCell()
    {
        Start("workshop");
        Run("Mouse0 14,6", "Mouse0 2.2,3.1", "2.2,3.1");
        // Released at 2.2,3.1 the block snaps to the nearest whole cell, 2,3, at depth -0.75.
        Assert.Equal(new Vector3(2, 3, -0.75f), Find("HullCube").transform.position);
        Assert.Equal("98", Count(0));
        Assert.Equal("1", Text(Find("Mass Number")));
        Assert.Equal(1, Heard("place"));
    }

    [Fact]
    public void MassCountsHullAsOneAndLightHullAsAQuarterAndLoadingCountsTheInventoryDown()
    {
        Start("workshop", "Apollo", "0(HullCube);0,0!-1", "0(HullCube);1,0!-1", "0(HullCube);2,0!-1", "0(HullCube);3,0!-1",
            "1(LightHullCube);0,1!-1", "1(LightHullCube);1,1!-1", "2(ThrusterCube);0,-0.5!2");
        Run("");
        // Four hull at 1 and two light hull at 0.25 give 4 + 0.5 = 4.5, so the thruster adds
        // nothing.
        Assert.Equal("4.5", Text(Find("Mass Number")));
        // Each slot starts at 99 and loses one per loaded block: 4, 2, 1 and 0.
        Assert.Equal(new[] { "95", "97", "98", "99" }, new[] { Count(0), Count(1), Count(2), Count(3) });
    }

    [Fact]
    public void ThrusterShowsTheKeybindHelpWhileHeldTakesAnArrowAndSnapsOntoACellEdge()
    {
        Start("workshop");
        Run("Mouse0 14,-2", "Mouse0 0.1,-0.8");
        Assert.NotNull(Find("Keybind Help"));
        // LeftArrow while the thruster is held sets arrowSetting to 1 and turns its second child
        // to 90 degrees.
        Run("Mouse0 0.1,-0.8 LeftArrow", "Mouse0 0.1,-0.8");
        Transform thruster = Find("ThrusterCube").transform;
        Assert.Equal(1, thruster.GetChild(1).GetComponent<ArrowKeyEditor>().arrowSetting);
        Assert.Equal(90, thruster.GetChild(1).eulerAngles.z);
        Assert.Equal(1, Heard("arrow"));
        Run("0.1,-0.8");
        Assert.Null(Find("Keybind Help"));
        // Released at 0.1,-0.8 it lands at 0,-0.5: x on a whole cell, y on the half-way edge.
        Assert.Equal(new Vector3(0, -0.5f, -0.75f), thruster.position);
    }

    [Theory]
    [InlineData(0.4f, 2.1f, 0.5f, 2)]    // one coordinate whole: kept
    [InlineData(1.2f, 1.1f, 1.5f, 1)]    // a cell corner: pushed along x, the axis further off
    [InlineData(1.3f, 0.7f, 1, 0.5f)]    // a cell centre: pushed back along x
    [InlineData(-2.1f, -0.8f, -2, -0.5f)] // a corner further off in y
    public void BurstersSnapOntoTheNearestCellEdge(float x, float y, float snappedX, float snappedY)
    {
        Start("workshop");
        // Invariant formatting keeps '.' as the decimal mark and ',' as the separator whatever the
        // current culture.
        string at = FormattableString.Invariant($"{x},{y}");
        Run("Mouse0 14,-6", "Mouse0 " + at, at);
        Assert.Equal(new Vector3(snappedX, snappedY, -0.75f), Find("BursterCube").transform.position);
    }

    [Fact]
    public void BlocksMoveOnTheGridAndADropOnTheTrayDeletesOnlyThatBlock()
    {
        Start("workshop", "Apollo", "0(HullCube);0,0!-1");
        Run("Mouse0 0,0", "Mouse0 3.2,1.9", "3.2,1.9");
        // 3.2,1.9 rounds to the cell at 3,2.
        Assert.Equal(new Vector3(3, 2, -0.75f), Find("HullCube").transform.position);
        // Dropping the block on the tray at 14,0 deletes it and gives the slot back its 99.
        Run("Mouse0 3,2", "Mouse0 14,0", "14,0", "");
        Assert.Null(Find("HullCube"));
        Assert.Equal("99", Count(0));
        Assert.Equal(1, Heard("delete"));
        Assert.Equal(0, Find("Lid").transform.localEulerAngles.z);
        // The lid is at 0 degrees before Run("30") and at 30 after it.
        Run("30");
        Assert.Equal(30, Find("Lid").transform.localEulerAngles.z);

        // A block dropped on the grid stays: the delete count stays at 1 and place reaches 2, this
        // one plus the earlier move.
        Run("Mouse0 14,6", "Mouse0 -3,-3", "-3,-3");
        Assert.NotNull(Find("HullCube"));
        Assert.Equal(1, Heard("delete"));
        Assert.Equal(2, Heard("place"));
    }

    [Fact]
    public void SavingWritesTheNameAndABlockALineInAnyCultureAndLoadingRebuildsTheCanvas()
    {
        // Kept so the original culture can be put back below.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // A culture that writes ',' as the decimal mark.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Start("workshop", "Apollo", "0(HullCube);0,0!-1", "1(LightHullCube);1,0!-1", "3(BursterCube);0,-0.5!3");
        Run("", "type Gemini", "F2");
        // The file is named after the typed name, and coordinates keep '.' even under de-DE.
        Assert.Equal(new[] { "Gemini", "0(HullCube);0,0!-1", "1(LightHullCube);1,0!-1", "3(BursterCube);0,-0.5!3" }, File.ReadAllLines("SavedRockets/Gemini.txt"));

        // F1 clears the canvas, then F3 loads Gemini back.
        Run("F1", "", "type Gemini", "F3", "");
        // Restored before the remaining asserts, so those run under the original culture.
        CultureInfo.CurrentCulture = culture;
        Assert.Equal("Gemini", Name);
        // One hull, one light hull and one burster take each of those slots from 99 to 98.
        Assert.Equal(new[] { "98", "98", "99", "98" }, new[] { Count(0), Count(1), Count(2), Count(3) });
        Transform burster = Find("BursterCube").transform;
        Assert.Equal(3, burster.GetChild(1).GetComponent<ArrowKeyEditor>().arrowSetting);
        Assert.Equal(new Vector3(0, -0.5f, -0.75f), burster.position);

        Run("type Nobody", "F3", "");
        // A missing file logs a FileNotFoundException after the save sound and leaves the blocks
        // and counts as they were.
        Assert.Contains("FileNotFoundException", Said.Substring(Said.IndexOf("[sound] save")));
        Assert.NotNull(Find("BursterCube"));
        Assert.Equal("98", Count(0));
        // The workshop still accepts new blocks after the failed load.
        Run("Mouse0 14,6", "Mouse0 1,1", "1,1");
        Assert.NotNull(Find("HullCube"));
    }

    [Fact]
    public void ClearingRemovesEveryBlockEmptiesTheNameAndRefillsTheTray()
    {
        Start("workshop", "Apollo", "0(HullCube);0,0!-1", "2(ThrusterCube);0,-0.5!0");
        Run("", "F1", "");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Draggable"));
        Assert.Equal(string.Empty, Name);
        // Every slot is back at 99 once no block is left.
        Assert.Equal(new[] { "99", "99", "99", "99" }, new[] { Count(0), Count(1), Count(2), Count(3) });
    }

    [Fact]
    public void DeployIsRefusedWithoutHullAndOtherwiseAutosavesAndLoadsSpace()
    {
        Start("workshop");
        // Deploying with no hull gives one error sound, and the tray stays.
        Run("Return", "");
        Assert.Equal(1, Heard("error"));
        Assert.NotNull(Find("Tray"));

        Run("Mouse0 14,2", "Mouse0 0,0", "0,0", "Return", "");
        // The autosave has an empty name line then the single light hull, and the Rocketship
        // appears once the tray is gone.
        Assert.Equal(new[] { string.Empty, "1(LightHullCube);0,0!-1" }, File.ReadAllLines("SavedRockets/Autosave.txt"));
        Assert.NotNull(Find("Rocketship"));
        Assert.Null(Find("Tray"));

        Start("workshop");
        // A fresh start loads the autosave back.
        Run("");
        Assert.NotNull(Find("LightHullCube"));
    }

    [Fact]
    public void TheLabelShowsTheRocketNameTooltipsShowWhilePressedAndEscapeQuits()
    {
        Start("workshop");
        Run("");
        Assert.Equal("Rocket", Find("Rocket Name").GetComponent<Text>().text);
        Run("press Save");
        Assert.NotNull(Find("Save Tooltip"));
        // The tooltip shows only while Save is held; releasing it with "Mercury" typed writes
        // Mercury.txt.
        Run("type Mercury", "release Save");
        Assert.Null(Find("Save Tooltip"));
        Assert.True(File.Exists("SavedRockets/Mercury.txt"));
        Run("Escape");
        Assert.True(Engine.Quitting);
    }
}
