/*
 * Runs each job of the game end to end through Play, which feeds the player text commands (clicks,
 * taps at world x and z, keys and waits) and reads back the screen text, the units found by tag
 * and the saved progress file. Each test begins in a fresh progress folder, so the saved value
 * decides the level that opens: with none, Start writes -1 and opens Level 1, and a saved n opens
 * Level n + 2, as 2 opens Level 4 and 4 opens Level 6. Win is shared by the tests that need a
 * finished fight on Level 1.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One test for each job the game offers, run the way a player runs it.
public class JobTests
{
    // Two soldiers against level 1's one soldier, until the fight is over.
    static string Win()
    {
        Play.Open();
        // Unit1 is placed twice, at (10, 10) and (12, 10), at 5 each out of Level 1's budget of
        // 20, and 15 seconds are allowed for the fight to end.
        return Play.Do("click Unit1", "tap 10 10", "tap 12 10", "click Fight", "wait 15");
    }

    [Fact]
    public void StartScreenOpensScene1OnTheClick()
    {
        Play.Folder();
        Player.Start();
        Assert.StartsWith("== Start\nShowing: Start\n", Player.Screen());
        Assert.StartsWith("== Scene1\n", Play.Do("click Start"));
        Assert.Contains("Level 1 ", Player.Screen());
    }

    [Fact]
    public void SoundButtonStopsOrPlaysTheMusicAndSwapsItsIcon()
    {
        Play.Open();
        Assert.Contains("music Off", Play.Do("click Sound"));
        Assert.False(Player.music.isPlaying);
        Assert.Contains("music On", Play.Do("click Sound"));
        Assert.True(Player.music.isPlaying);
    }

    [Fact]
    public void UnitButtonLightsItsStarAndOnlyTheNinthFacesBack()
    {
        Play.Open(9);
        for (int i = 1; i <= 9; i++)
            Assert.Contains("Showing: Fight, Star" + i + "\n", Play.Do("click Unit" + i));
        Play.Do("tap 5 5");
        // With 9 saved, the budget covers Unit9 and then Unit1, so no cost tip joins the Fight
        // button and Star1.
        Assert.Contains("Showing: Fight, Star1\n", Play.Do("click Unit1", "tap 6 6"));
        Monster[] red = Play.Units("Red");
        // red[0] is expected to be the Unit9 unit placed first, turned -90 degrees about y, and
        // red[1] the Unit1 unit, turned +90.
        Assert.Equal(Quaternion.Euler(0, -90, 0), red[0].transform.rotation);
        Assert.Equal(Quaternion.Euler(0, 90, 0), red[1].transform.rotation);
    }

    [Fact]
    public void TapOnTheTerrainPlacesTheUnitAndShowsTheBudgetLeft()
    {
        Play.Open();
        // The pointer stays over the terrain when a button is then clicked.
        string screen = Play.Do("click Unit1", "tap 50 50", "tap 10 10", "click Unit2");
        Assert.Contains("budget 15 ", screen);
        Assert.Contains("  Soldier(Clone) Red Idle HP 100 at (10.0, 0.0, 10.0)\n", screen);
        Assert.Single(Play.Units("Red"));
    }

    [Fact]
    public void KeyARemovesTheLastPlacedUnitAndRefundsIt()
    {
        Play.Open();
        // A takes back the Unit2 unit placed last and refunds its cost c, so 20 - 5 - c + c leaves
        // 15, and the Unit1 unit, whose type is None, remains.
        string screen = Play.Do("click Unit1", "tap 10 10", "click Unit2", "tap 12 12", "key A");
        Assert.Contains("budget 15 ", screen);
        Assert.Equal((float)Type.None, Play.Units("Red").Single().monsterInfo.Type);
        // Not during the fight, nor after it.
        Play.Do("click Fight", "key A");
        Play.Kill("Blue");
        // Once Blue is gone and the fight is over, A still neither refunds nor removes a unit.
        Assert.Contains("budget 15 ", Play.Do("wait 0.1", "key A"));
        Assert.Single(Play.Units("Red"));
    }

    [Fact]
    public void FightButtonGathersBothTeamsAndStartsTheFight()
    {
        Play.Open();
        // After Fight only Star1 is left showing, and one Red and one Blue unit are gathered.
        Assert.Contains("Showing: Star1\n", Play.Do("click Unit1", "tap 10 10", "click Fight"));
        Assert.Equal((1, 1), (MonsterManager.Instance.GetRedCount(), MonsterManager.Instance.GetBlueCount()));
        Assert.Contains(" Red Run ", Play.Do("wait 0.1"));
    }

    [Fact]
    public void UnitsWalkAttackWithSoundAndEffectsAndTheDeadAreRemoved()
    {
        string screen = Win();
        Assert.DoesNotContain(" Blue ", screen);
        Monster[] red = Play.Units("Red");
        Assert.Contains(red, m => m.monsterInfo.HP < 100);
        // (11, 0, 10) lies midway between the taps at (10, 10) and (12, 10), so every red unit
        // must have walked more than 5 from where it was placed.
        Assert.All(red, m => Assert.True(Vector3.Distance(m.transform.position, new Vector3(11, 0, 10)) > 5));
        Assert.Contains(red, m => m.GetComponent<AudioSource>().played.Contains(m.attackClip));
        Assert.Contains(red, m => m.GetComponent<ParticleManager>().particleArray[0].isPlaying);
        Assert.Equal(0, MonsterManager.Instance.GetBlueCount());
    }

    [Fact]
    public void VictoryShowsItsPanelAndSavesTheLevel()
    {
        Assert.Contains("Victory panel", Win());
        // Clearing Level 1 saves 0, the cleared level counted from 0.
        Assert.Equal("0", FileSave.Read());
    }

    [Fact]
    public void NextLevelClearsThePlacedUnitsAndLoadsTheNextLevel()
    {
        Win();
        string screen = Play.Do("click Next");
        // Level 2 opens with a budget of 24, the stars reset to Star1, and no placed unit carries
        // over.
        Assert.Contains("Level 2  budget 24 ", screen);
        Assert.Contains("Showing: Fight, Star1\n", screen);
        Assert.Empty(Play.Units("Red"));
    }

    [Fact]
    public void MenuPausesBlocksPlacementAndResumesResetsOrGoesHome()
    {
        Play.Open();
        // Menu sets the time scale to 0 and the tap at (12, 12) places nothing; after Resume the
        // same tap places a second Soldier (20 - 5 - 5 leaves 10), and Reset restores 20 with no
        // units.
        Play.Do("click Unit1", "tap 10 10", "click Menu", "tap 12 12");
        Assert.Equal(0, Time.timeScale);
        Assert.Single(Play.Units("Red"));
        Assert.Contains("budget 10 ", Play.Do("click Resume", "tap 12 12"));
        Assert.Contains("budget 20 ", Play.Do("click Menu", "click Reset"));
        Assert.Empty(Play.Units("Red"));
        Assert.Equal(1, Time.timeScale);
        Assert.StartsWith("== Start\n", Play.Do("click Menu", "click Home", "wait 0.02"));
    }

    [Fact]
    public void LevelSelectMarksLevelsLoadsUnlockedOnesAndRefusesLocked()
    {
        Play.Open(2);
        string screen = Play.Do("click Menu", "click Levels");
        // With 2 saved, levels 1 to 3 are cleared and 4 is current; clicking the locked Level5
        // keeps Level 4, while Level2 loads, closes the select panel and leaves the time scale at
        // 1 although Menu had paused it.
        Assert.Contains("Levels: Cleared Cleared Cleared Current Locked Locked ", screen);
        Assert.Contains("Level 4 ", Play.Do("click Level5"));
        screen = Play.Do("click Level2");
        Assert.Contains("Level 2  budget 24 ", screen);
        Assert.DoesNotContain("Level select", screen);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ProgressFileStartsAtMinusOneAndTheGameOpensAfterTheSavedLevel()
    {
        string folder = Play.Folder();
        Player.Start();
        Play.Do("click Start");
        // Clicking Start writes -1 when no progress was saved.
        Assert.Equal("-1", File.ReadAllText(Path.Combine(folder, "obvorio_TheWar_wudi.txt")));
        FileSave.Save(4);
        Assert.Equal("4", FileSave.Read());
        Player.Start();
        Assert.Contains("Level 6 ", Play.Do("click Start"));
    }

    [Fact]
    public void SceneryFacesTheCameraScrollsAndSpins()
    {
        Play.Open();
        Assert.Contains("Scenery: sign faces the camera, water (0.20, 1.01), lava (0.40, 1.01), windmill 91 degrees", Play.Do("wait 2"));
    }

    [Fact]
    public void KeysLAndPLogTeamCountsAndTargets()
    {
        Play.Open();
        Play.Do("click Unit1", "tap 10 10", "click Fight", "wait 0.1");
        var log = new StringWriter();
        Console.SetOut(log);
        Play.Do("key L", "key P");
        // Standard output is pointed back at the console so that later output no longer goes into
        // this test's log.
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        // L writes the two team counts, one per line; P writes one line per unit naming it and its
        // target, so the level's Soldier and the placed Soldier(Clone) target each other.
        Assert.Equal("1\n1\nthis is Soldier  target:Soldier(Clone)\nthis is Soldier(Clone)  target:Soldier\n", log.ToString());
    }
}
