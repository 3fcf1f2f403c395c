/*
 * Drives the garage through Harness commands (clicks, touches, keys, frame steps) and checks the
 * text meshes, the button visibility and CommonScript's state. The tests cover switching between
 * owned cars, rotating the camera, quitting, the dealer's buy and no-money paths, the settings
 * toggles, and a saved game read back after Start(keepSave: true). The "frames 30" steps come
 * after each menu change and before the clicks that follow it.
 */
using UnityEngine;
using Xunit;
using static Harness;

public class GarageTests
{
    /// <summary>
    /// Hierarchy paths under the garage's camera anchors, looked up through Harness.Find.
    /// </summary>
    const string Money = "Garage/tk2dCamera/Anchor (UpperRight)/money/TextMesh";
    const string Tier = "Garage/tk2dCamera/Anchor (UpperLeft)/CarStats/TierTitle";
    const string Next = "Garage/tk2dCamera/Anchor (MiddleRight)/NextButton";

    [Fact]
    public void MenuShowsTheCarAndMoneySwitchesOwnedCarsRotatesAndQuits()
    {
        Start();
        Assert.Equal("$1,000", Text(Money));
        Assert.Equal("Tier 1", Text(Tier));
        Assert.Contains("paint=(0.80, 0.10, 0.10, 1.00)", Do("show Garage/DefaultCar(Clone)/Car1(Clone)"));
        // With only the first car owned, the Next button stays hidden.
        Assert.False(Active(Next));

        // Marking car 2 owned and saving it, then restarting with the save kept, makes Next
        // appear.
        Common.carData[2].owned = true;
        Common.SaveCar(2);
        Start(keepSave: true);
        Assert.True(Active(Next));
        // Cycling skips car 1, which isn't owned: Next from 2 wraps to 0, and Previous from 0
        // wraps back to 2.
        Do("click Garage NextCar");
        Assert.Equal(2, Common.carSelected);
        Assert.Equal("Tier 3", Text(Tier));
        Do("click Garage NextCar");
        Assert.Equal(0, Common.carSelected);
        Do("click Garage PreviousCar");
        Assert.Equal(2, Common.carSelected);

        Transform pivot = Find("Garage/cameraPivotX").transform;
        // A 320-pixel drag, from x 100 to x 420, with one frame between press and release, is
        // expected to turn the pivot by 50 degrees.
        Do("touch 100 300", "click Garage CameraRotationClicked", "touch 420 300", "frames 1", "click Garage CameraRotationReleased", "release");
        Assert.Equal(50f, pivot.localEulerAngles.y, 1);

        // The queued Escape key is seen only in the next frame, and quitting sets Player.quit.
        Do("key Escape", "frames 1");
        Assert.True(Player.quit);
    }

    [Fact]
    public void DealerBrowsesPricesBuysOrShowsNoMoneyAndBackReturnsToTheLastOwned()
    {
        Start();
        Do("click Garage DealerClicked", "frames 30", "click Garage NextCar");
        // Starting with $1,000, the next car in the dealer is priced $20,000, so buying it opens
        // noMoney and leaves car 1 unowned.
        Assert.Equal("$20,000", Text(LowerCenter + "/CarPrice/Text"));
        Assert.True(Active(LowerCenter + "/BuyCarButton"));
        Do("click Garage BuyCarClicked");
        Assert.True(Active(LowerCenter + "/noMoney"));
        Assert.False(Common.carData[1].owned);
        // Back from the dealer returns to the last owned car, 0, and the tier shown is its own
        // again.
        Do("click Garage CloseNoMoney", "click Garage BackClicked", "frames 30");
        Assert.Equal(0, Common.carSelected);
        Assert.Equal("Tier 1", Text(Tier));

        Common.playerMoney = 25000;
        // After Back the selection is 0, and four Previous clicks in the dealer are expected to
        // land on car 1.
        Do("click Garage DealerClicked", "frames 30", "click Garage PreviousCar", "click Garage PreviousCar", "click Garage PreviousCar", "click Garage PreviousCar");
        Assert.Equal(1, Common.carSelected);
        Do("click Garage BuyCarClicked");
        Assert.True(Common.carData[1].owned);
        Assert.False(Active(LowerCenter + "/BuyCarButton"));
        Do("click Garage NextCar", "click Garage BackClicked", "frames 30");
        Assert.Equal(1, Common.carSelected);
        // $25,000 less the $20,000 price leaves $5,000. Back keeps car 1 because it is now owned,
        // although Next moved off it.
        Assert.Equal("$5,000", Text(Money));
    }

    [Fact]
    public void SettingsToggleMusicSoundsAndUnitsAndSaveThem()
    {
        Start();
        const string Settings = LowerCenter + "/Settings/";
        Do("click Garage Settings", "frames 30");
        Assert.Equal("Music: On", Text(Settings + "btnMusic/ButtonGraphic/Text"));
        Assert.Equal("Units: km/h", Text(Settings + "btnUnits/ButtonGraphic/Text"));
        Do("click Garage ChangeMusic", "click Garage ChangeSounds", "click Garage ChangeUnits");
        Assert.Equal("Music: Off", Text(Settings + "btnMusic/ButtonGraphic/Text"));
        Assert.Equal("Sounds: Off", Text(Settings + "btnSounds/ButtonGraphic/Text"));
        Assert.Equal("Units: mph", Text(Settings + "btnUnits/ButtonGraphic/Text"));
        // Turning music off sets the first audio source's volume to 0. After the restart the same
        // volume is expected, read back from the save.
        Assert.Equal(0f, Common.audioSource[0].volume);

        Start(keepSave: true);
        Assert.False(Common.music);
        Assert.False(Common.sounds);
        Assert.False(Common.kmh);
        Assert.Equal(0f, Common.audioSource[0].volume);
    }

    [Fact]
    public void SavedGameSurvivesARestart()
    {
        Start();
        Common.playerMoney = 50000;
        Do("click Garage DealerClicked", "frames 30", "click Garage NextCar", "click Garage BuyCarClicked", "click Garage BackClicked", "frames 30");
        // With $50,000, car 1 is bought, nitro tier 1 is bought, and neon paint is bought. The
        // money after all of these is captured to compare once the save is reloaded.
        Do("click Garage UpgradeClicked", "frames 30", "click " + Upgrades + " ActionTier1Clicked");
        Do("click Garage BackClicked", "frames 30", "click Garage CustomizeClicked", "frames 30", "click " + Paint + " NeonClicked", "frames 30", "click " + Paint + " BuyColor");
        int money = Common.playerMoney;

        Start(keepSave: true);
        Assert.Equal(money, Common.playerMoney);
        Assert.Equal(1, Common.carSelected);
        Assert.True(Common.carData[1].owned);
        Assert.Equal(ColorType.NEON, Common.carData[1].colorType);
        // Nitro's first tier is equipped and its second is still for sale. The tutorial flag is
        // saved along with them.
        Assert.Equal(UPGRADE_STATE.EQUIPPED, Common.carData[1].upgrade[UPGRADE.NITRO][0]);
        Assert.Equal(UPGRADE_STATE.BUY, Common.carData[1].upgrade[UPGRADE.NITRO][1]);
        Assert.True(Common.SaveGetBool("tutorialCompleted2"));
    }
}
