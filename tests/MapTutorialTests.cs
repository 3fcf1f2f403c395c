/*
 * Drives the map and the tutorial hints from the garage. The first test fakes career progress to
 * check tier locking, tier and quick-race info, and the hand-over to the race scene. The second
 * walks a fresh save through the tutorial stages by setting save flags and restarting with the
 * save kept.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Harness;

public class MapTutorialTests
{
    const string TierInfo = LowerCenter + "/TierInfo";
    const string QuickInfo = LowerCenter + "/QuickRaceInfo";
    static string Hint(string side) => Text(TutorialBox + "/" + side + "/text");

    [Fact]
    public void MapLocksTiersByProgressShowsRaceInfoAndRaceLoadsTheRace()
    {
        Start();
        // Marking tutorials 1 and 3 as done keeps the hints out of the way of the map checks.
        Common.careerProgress = 7;
        Common.SaveSetBool("tutorialCompleted1", true);
        Common.SaveSetBool("tutorialCompleted3", true);
        Do("click Garage StartGame", "frames 90");
        // At progress 7 the first tier shows as faded (alpha 0.2) and the third as dark and
        // half-scale, and clicks on either leave the tier info closed.
        Assert.Contains("badge sprite=icn_tier1 color=(1.00, 1.00, 1.00, 0.20)", Do("show " + Map + "/Tier1"));
        Assert.Contains("badge sprite=icn_tier3 color=(0.25, 0.25, 0.25, 1.00)", Do("show " + Map + "/Tier3"));
        Assert.Equal(0.5f, Find(Map + "/Tier3").transform.localScale.x, 3);
        Do("click " + Map + "/Tier1 OnClicked", "click " + Map + "/Tier3 OnClicked");
        Assert.False(Active(TierInfo));

        Do("click " + Map + "/Tier2 OnClicked", "frames 30");
        // At progress 7 the second tier's first two opponents are done and the third is next, with
        // its prize in green; RaceTests pays the same $1,400 for a tier race won at progress 7.
        Assert.Equal("Club League: Nina", Text(TierInfo + "/Title"));
        Assert.True(Active(TierInfo + "/enemy2/completed"));
        Assert.False(Active(TierInfo + "/enemy2/prize"));
        Assert.Equal("$1,400", Text(TierInfo + "/enemy3/prize"));
        Assert.Equal(Color.green, Find(TierInfo + "/enemy3/prize").GetComponent<tk2dTextMesh>().color);
        Assert.Equal("$2,000", Text(TierInfo + "/enemy5/prize"));

        Do("click Garage BackClicked", "frames 30");
        Assert.False(Active(TierInfo));
        Do("click " + Map + "/Medium OnClicked", "frames 30");
        Assert.Equal("$200", Text(QuickInfo + "/prize"));
        Assert.Equal(RaceType.QUICK_RACE, Common.raceType);

        // The number after StartGame sets the race length, here 12 giving RACE_1_2; the game scene
        // is still shown after 10 frames, and the race scene after 40 more.
        Do("click Garage StartGame12", "frames 10");
        Assert.Equal("game", SceneManager.GetSceneAt(0).name);
        Do("frames 40");
        Assert.Equal("race", SceneManager.GetSceneAt(0).name);
        Assert.Equal(RaceLength.RACE_1_2, Common.raceLength);
    }

    [Fact]
    public void TutorialHintsFollowTheFirstRunsAndTheCareerEnds()
    {
        Start();
        Assert.True(Active(TutorialBox + "/left"));
        Assert.Equal("Tap Race to go racing!", Hint("left"));
        Do("click Garage StartGame");
        Assert.Equal("Pick the easy quick race.", Hint("right"));
        // The back button is hidden during the first map visit, so the tutorial path can't be
        // left.
        Assert.False(Active("Garage/tk2dCamera/Anchor (LowerLeft)/BackButton"));
        Do("frames 60", "click " + Map + "/Easy OnClicked");
        Assert.False(Active(TutorialBox));

        Common.SaveSetBool("tutorialCompleted1", true);
        // With the first tutorial done, a restart opens the garage on the nitro upgrade and asks
        // for it.
        Start(keepSave: true);
        Assert.Equal(UPGRADE.NITRO, Common.garageScript.upgradeController.upgradeSelected);
        Assert.Equal("Buy your first nitro upgrade with your winnings.", Hint("right"));
        Do("click " + Upgrades + " ActionTier1Clicked");
        Assert.False(Active(TutorialBox));
        Do("click Garage BackClicked", "frames 30", "click Garage StartGame");
        Assert.Equal("Start your career in tier 1.", Hint("right"));

        // Progress 25 is saved so that the next start shows the career-end message; the start
        // after that finds progress 26 and no hint, so the message appears once.
        Common.careerProgress = 25;
        Common.SavePlayerData();
        Start(keepSave: true);
        Assert.Equal("Congratulations, you completed the career!", Hint("right"));
        Start(keepSave: true);
        Assert.Equal(26, Common.careerProgress);
        Assert.False(Active(TutorialBox));
    }
}
