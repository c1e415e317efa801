/*
 * Drives the example through Play with typed touch, press and wait commands and checks the printed
 * screen after each step, one test per job the game offers: touch input, forest and arcade
 * archery, ring toss, ocean cleaning, a waiting biome, the title menu, planet info, coins,
 * restart, the boss dialogue and the globe. Each test starts from cleared PlayerPrefs, and some
 * tests seed PlayerPrefs first so that a later press of Restart builds the scene from that saved
 * progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// One test a job of the game, played as a user types it into the example
public class JobTests : Session
{
    [Fact]
    public void TouchInputRaisesStartDragAndReleaseWithTheDragInWorldUnits()
    {
        // Each handler records the event name with the values read at that moment, so the list
        // order is the order in which the events fired.
        var events = new List<string>();
        TouchInputManager.SingleTouch start = () => events.Add("start");
        TouchInputManager.SingleTouch drag = () => events.Add("drag " + TouchInputManager.CurrentDragDirection + " " + TouchInputManager.CurrentDragAmountWorldSpace);
        TouchInputManager.SingleTouch release = () => events.Add("release " + TouchInputManager.CurrentTouchPositionWorldSpace);
        TouchInputManager.OnSingleTouchStart += start;
        TouchInputManager.OnSingleTouchDrag += drag;
        TouchInputManager.OnSingleTouchDragRelease += release;
        Play("down 540 960", "move 732 960", "up", "down 100 100", "up");
        // The events are static, so the handlers are removed before the asserts to keep them from
        // recording during later tests.
        TouchInputManager.OnSingleTouchStart -= start;
        TouchInputManager.OnSingleTouchDrag -= drag;
        TouchInputManager.OnSingleTouchDragRelease -= release;

        // A 192-pixel move right from 540,960 reads as direction (1,0) and one world unit, and the
        // release lands at world (1,0); the second touch goes down and up with no move and raises
        // only a start, so no release fires without a drag.
        Assert.Equal(new[] { "start", "drag (1.00, 0.00) 1", "release (1.00, 0.00)", "start" }, events);
    }

    [Fact]
    public void ArcheryScoresHitsMarksMissesAndEndsWithThePlanetScoreAndTheWait()
    {
        // After a miss and then a hit, the one hit scores 20 and the slider reads 0.2.
        string screen = Play("press ForestArchery", Miss, Hit);
        Assert.Contains("image Archery Shot 1: miss", screen);
        Assert.Contains("image Archery Shot 2: hit", screen);
        Assert.Contains("text Archery Points: 20", screen);
        Assert.Matches(@"slider Archery Slider: 0\.2", screen);

        // Four shots in, the planet score is still hidden; the fifth shot ends the round.
        screen = Play(Hit, Hit);
        Assert.DoesNotContain("text Score", screen);
        screen = Play(Hit, "wait 1");
        Assert.Contains("text Score: 80", screen);
        // Gold is a quarter of the points, 80 giving 20 here and 100 giving 25 in the arcade run.
        Assert.Contains("text Gold: 20", screen);
        Assert.Contains("text Wait Time: 40", screen);
        // The range leaves room for the clock moving on while the frames run against the 40-second
        // wait.
        Assert.Matches("text Forest Countdown: 0:(38|39|40)", screen);
        Assert.Contains("button ForestArchery (off)", screen);
        Assert.DoesNotContain("Archery Points", screen);
    }

    [Fact]
    public void ARingTossedOntoATargetLandsOnItAndScores()
    {
        // A 432-pixel upward drag from 540,288 throws the ring onto Target 1; 1.3 seconds in, the
        // ring is drawn above the target at order 1 and has shrunk below scale 1.
        string screen = Play("press DesertRingToss", "down 540 288", "move 540 720", "up", "wait 1.3");
        Assert.Matches(@"sprite Ring Target 1 at .* order 1", screen);
        Assert.True(UnityEngine.Object.FindObjectOfType<RingManager>().transform.localScale.x < 1);

        // Once it lands, the ring drops to order 0 and the throw scores 20 points and 5 coins.
        screen = Play("wait 5");
        Assert.Contains("text Ring Points: 20", screen);
        Assert.Contains("text Coins: 5", screen);
        Assert.Contains("image Ring Shot 1: hit", screen);
        Assert.Contains("sprite Ring Target 1 Popup", screen);
        Assert.Matches(@"sprite Ring Target 1 at .* order 0", screen);

        // Moving Target 1 to z 0.1 and repeating the throw still scores, taking the total to 40.
        var target = Host.Active<Target>().First(t => t.name == "Ring Target 1").transform;
        target.position = new Vector3(target.position.x, target.position.y, .1f);//a target a little in front of the rest
        Assert.Contains("text Ring Points: 40", Play("down 540 288", "move 540 720", "up", "wait 6"));
    }

    [Fact]
    public void CleaningAllTheDebrisMakesTheOceanAvailable()
    {
        // After CleanHalf the tool wipes on over the remaining specks before lifting; with no dust
        // left, the OceanClean button gives way to OceanArchery.
        string screen = Play(CleanHalf, "move 732 960", "wait 0.2", "move 540 1152", "wait 0.2", "up", "wait 0.5");
        Assert.DoesNotContain("Dust", screen);
        Assert.Contains("button OceanArchery", screen);
        Assert.DoesNotContain("button OceanClean", screen);
    }

    [Fact]
    public void AWaitingBiomeCountsDownThenUnlocksAndThePlanetWithIt()
    {
        // Desert and Ocean are unlocked while Forest waits with 60 of its 120 seconds left, so
        // after Restart the countdown reads about 1:00 and the build icon fills to 60/120 = 0.5.
        PlayerPrefs.SetString("DesertTerraState", "Unlocked");
        PlayerPrefs.SetString("OceanTerraAvailable", "true");
        PlayerPrefs.SetString("OceanTerraState", "Unlocked");
        PlayerPrefs.SetString("ForestTerraState", "WaitingToBeUnlocked");
        PlayerPrefs.SetString("ForestTerraUnlockTime", DateTime.Now.AddSeconds(60).ToString());
        PlayerPrefs.SetFloat("ForestTerraWaitTime", 120);
        string screen = Play("press Restart");
        Assert.Matches("text Forest Countdown: (0:58|0:59|1:00)", screen);
        Assert.Matches(@"image Build Icon Image: Forest fill 0\.5", screen);
        Assert.Contains("button ForestArchery (off)", screen);
        Assert.DoesNotContain("Terra Restored", screen);

        PlayerPrefs.SetString("ForestTerraUnlockTime", DateTime.Now.AddSeconds(-1).ToString());//the player comes back later
        // Once the unlock time has passed, one frame turns Forest to Unlocked and saves it; with
        // all three biomes unlocked, the planet shows Terra Restored.
        screen = Play("wait 0.1");
        Assert.Contains("text Terra Restored", screen);
        Assert.DoesNotContain("Build Icon", screen);
        Assert.Equal("Unlocked", PlayerPrefs.GetString("ForestTerraState"));
        Assert.Contains("button ForestArchery (off)", Play("press Restart"));
    }

    [Fact]
    public void ArcadeArcheryEndsWithTheArcadeScore()
    {
        // Five arcade hits give 100 points, and play returns to the planet screen without showing
        // the planet score.
        string screen = Play("press ArcadeArchery", Hit, Hit, Hit, Hit, Hit, "wait 1");
        Assert.Contains("text Arcade Score Points: 100", screen);
        Assert.Contains("text Arcade Score Gold: 25", screen);
        Assert.DoesNotContain("text Score", screen);
        Assert.DoesNotContain("Archery Points", screen);
        Assert.Contains("button ForestArchery", screen);
    }

    [Fact]
    public void TheTitleMenuTurnsToTheNextNodeAndZooms()
    {
        // After 1.5 seconds the current node, Play, sits at (540,1460) at about 1.4 scale.
        string screen = Play("wait 1.5");
        Assert.Matches(@"image Play: none fill 1\.00 at \(540\.00, 1460\.00\) scale \(1\.4", screen);
        // A left-to-right swipe along y 960 turns the menu to the next node, Planets, while the
        // title animator stays idle.
        screen = Play("down 300 960", "move 700 960", "up", "wait 2");
        Assert.Matches(@"image Planets: none fill 1\.00 at \(540\.00, 1460\.00\) scale \(1\.4", screen);
        Assert.Contains("animator Title: Zoom 0.00 Idle True", screen);

        // Disabling and re-enabling the orbit does not reset it: the next swipe moves on to
        // Settings, not back to Play.
        var orbit = UnityEngine.Object.FindObjectOfType<RadialContainer>().gameObject;
        orbit.SetActive(false);
        orbit.SetActive(true);
        screen = Play("down 300 960", "move 700 960", "up", "wait 2");
        Assert.Matches(@"image Settings: none fill 1\.00 at \(540\.00, 1460\.00\) scale \(1\.4", screen);

        // ZoomIn sets Zoom to 1, leaves idle and hides the menu nodes.
        screen = Play("press ZoomIn");
        Assert.Contains("animator Title: Zoom 1.00 Idle False", screen);
        Assert.DoesNotContain("image Play", screen);
    }

    [Fact]
    public void PlanetInfoShowsTheBiomesRestoredAndTheLatestSpecies()
    {
        // With only Forest unlocked, completion is 1 of 3 biomes with fill 0.33, and Fox is the
        // latest species.
        PlayerPrefs.SetString("ForestTerraState", "Unlocked");
        string screen = Play("press Restart", "press Info");
        Assert.Contains("text Completion: 1/3 Biomes Restored", screen);
        Assert.Contains("text Latest Species: Fox", screen);
        Assert.Contains("image Completion Fill: none fill 0.33", screen);
    }

    [Fact]
    public void CoinsEarnedAreAddedToTheSavedTotal()
    {
        // One arcade hit earns 5 coins, which are added to the 10 saved and written back.
        PlayerPrefs.SetInt("Coins", 10);
        Assert.Contains("text Coins: 15", Play("press ArcadeArchery", Hit));
        Assert.Equal(15, PlayerPrefs.GetInt("Coins"));
    }

    [Fact]
    public void RestartReloadsTheSceneAndKeepsProgress()
    {
        // Coins from a hit survive Restart, while the archery round is dropped.
        string screen = Play("press ForestArchery", Hit, "press Restart");
        Assert.DoesNotContain("Archery Points", screen);
        Assert.Contains("button ForestArchery", screen);
        Assert.Contains("text Coins: 5", screen);
    }

    [Fact]
    public void TheBossDialogueShowsOnlyTheFirstTimeCleaningStarts()
    {
        // After a Restart the dialogue is not shown again, because the saved progress outlives the
        // reload.
        Assert.Contains("text Boss Dialogue", Play("press OceanClean"));
        Assert.DoesNotContain("Boss Dialogue", Play("press Restart", "press OceanClean"));
    }

    [Fact]
    public void TheGlobeTurnsToItsLimitAndFollowsADragThatStartsOnIt()
    {
        // Left alone for 2 seconds, the globe turns up to 50 degrees and stops there.
        Assert.Contains("sprite Globe at (2.00, 4.00) scale (1.00, 1.00) angle 50", Play("wait 2"));
        // A drag starting on the globe at 924,1728 moves it by -192 pixels each way, one world
        // unit, from (2,4) to (1,3); a drag starting at 100,100 leaves it where it is.
        Assert.Contains("sprite Globe at (1.00, 3.00)", Play("down 924 1728", "move 732 1536", "up"));
        Assert.Contains("sprite Globe at (1.00, 3.00)", Play("down 100 100", "move 200 200", "up"));
        // During cleaning, a touch held off the globe lets the countdown run, so one second in it
        // reads 0:19.
        Assert.Contains("text Countdown: 0:19", Play("press OceanClean", "down 100 100", "wait 1", "up"));

        Assert.Contains("sprite Globe at (1.00, 3.00)", Play("press Restart", "down 924 1728", "move 732 1536", "up"));
        UnityEngine.Object.FindObjectOfType<RotateOverTime>().transform.eulerAngles = new Vector3(0, 0, -30);//a globe that starts turned back
        // Set to -30 degrees, which is 330, the globe reads 335 after 0.1 seconds, so the angle
        // stays in 0 to 360 and keeps turning from where it was.
        Assert.Contains("angle 335", Play("wait 0.1"));
    }
}
