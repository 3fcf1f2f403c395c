/*
 * Runs whole drag races against the opponent. ToRace fakes career state and enters the race scene,
 * Drive presses GearUp from a frame loop until both cars finish, and the tests then read Engine
 * fields, the Result screen and Common's saved money and progress. Some tests skip driving and
 * write rpm, gear or result fields directly before pressing a button or activating the object, so
 * the payout and shift rules can be checked with chosen numbers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Harness;

public class RaceTests
{
    const string ResultLeft = "Result/left_labels/";
    const string ResultRight = "Result/right_labels/";

    static Engine Car(string name) => Find(name).GetComponent<Engine>();

    /// <summary>
    /// Career progress, race type and tier must be set before StartGame14 starts the race; 40
    /// frames are allowed for the race scene to load.
    /// </summary>
    static void ToRace(RaceType type, int tier, int progress = 0)
    {
        Start();
        Common.careerProgress = progress;
        Common.raceType = type;
        Common.raceTier = tier;
        Do("click Garage StartGame14", "frames 40");
        Assert.Equal("race", SceneManager.GetSceneAt(0).name);
    }

    // Shifts up whenever the rpm reaches progress 0.8, until both cars have finished.
    static void Drive(Engine player, Engine ai)
    {
        // Starting at -100 lets the first shift happen on frame 0, since 0 - (-100) = 100 is over
        // the 30-frame gap.
        int lastShift = -100;
        // The 3000-frame cap ends the loop even if a car never finishes.
        for (int frame = 0; frame < 3000 && !(player.finished && ai.finished); frame++)
        {
            // Gear 0 is left to the test's own launch shift, and no shift is made from gear 5 or
            // above.
            if (frame - lastShift > 30 && player.currentGear > 0 && player.currentGear < 5 && player.rpm / player.rpmValue >= 0.8f)
            {
                lastShift = frame;
                Do("click Player GearUp");
            }
            Do("frames 1");
        }
    }

    [Fact]
    public void CarsRaceToTheFinishWithLaunchShiftsBrakeWheelsShadowAndCamera()
    {
        ToRace(RaceType.QUICK_RACE, 1);
        Engine player = Car("Player"), ai = Car("Opponent");
        Do("frames 1");
        Assert.NotNull(Player.Find("Player/a1r/Wheel(Clone)"));
        // After the 90-frame wait and 20 frames of throttle, the opponent has launched into first
        // while the player is still in gear 0.
        Do("frames 90", "click Player ThrottlePress", "frames 20");
        Assert.Equal(1, ai.currentGear);
        Assert.Equal(0, player.currentGear);
        // The launch shift is rated by rpm; this one earns the top bonus of 50.
        Do("click Player GearUp", "frames 30");
        Assert.Equal(50, player.launchBonus);
        // Releasing the throttle before braking lets the 10-frame check see the brake alone lower
        // kph.
        Do("click Player ThrottleRelease", "click Player BrakePress");
        float speed = player.kph;
        Do("frames 10");
        Assert.True(player.kph < speed);
        Do("click Player BrakeRelease", "click Player ThrottlePress", "click Player ActivateNitro");
        float torque = player.torque;
        Do("frames 1");
        // No nitro is loaded, so activating it adds no power.
        Assert.Equal(1f, player.force / (torque * player.xG * player.xD * 0.00425f * player.upgradedHP / player.wheel_r), 3);
        Drive(player, ai);
        Assert.True(player.finished && ai.finished);
        // 402.3 m is about a quarter mile, the least distance a finished car must have covered.
        Assert.InRange(player.distance, 402.3f, 440f);
        Assert.InRange(player.raceTime, 8f, 20f);
        Assert.Equal(3, player.perfectShiftCount);
        Assert.True(ai.shiftCount >= 2);
        // Camera and shadow follow the car, sitting within one unit behind it along z.
        Assert.InRange(Find("Main Camera").transform.position.z - player.transform.position.z, -1f, 0f);
        Assert.InRange(Find("shadow").transform.position.z - player.transform.position.z, -1f, 0f);
        // 120 more frames bring the finished car to a stop and open the Result screen.
        Do("frames 120");
        Assert.Equal(0f, player.velo);
        Assert.True(Active("Result"));
    }

    [Fact]
    public void ResultShowsTimesSpeedsShiftsAndPaysAndSavesTheCareerPrize()
    {
        ToRace(RaceType.TIER, 1);
        Do("frames 91", "click Player ThrottlePress", "frames 20", "click Player GearUp");
        Drive(Car("Player"), Car("Opponent"));
        Do("frames 180");
        Result result = Find("Result").GetComponent<Result>();
        Assert.True(result.playerTime < result.enemyTime);
        Assert.Equal("YOU WIN!", Text("Result/Title/TextMesh"));
        Assert.Equal(result.playerTime.ToString("n3") + "s", Text(ResultLeft + "value_player_time"));
        Assert.Equal((int)result.maxSpeed + "km/h", Text(ResultLeft + "value_max_speed"));
        Assert.Equal("0-100 km/h", Text(ResultLeft + "label_acc1"));
        Assert.EndsWith("s", Text(ResultLeft + "value_acc1"));
        Assert.Equal("3/3", Text(ResultLeft + "value_perfect_shifts"));
        // A tier 1 win pays the $500 race prize and $200 for the perfect start plus the shift
        // bonus, added to the starting $1,000, and moves career progress from 0 to 1.
        Assert.Equal("+$500", Text(ResultRight + "value_race_prize"));
        Assert.Equal("+$200", Text(ResultRight + "value_perfect_start"));
        Assert.Equal("+" + Common.GetMoneyString(result.totalMoney), Text(ResultRight + "value_total"));
        Assert.Equal(1000 + result.totalMoney, Common.playerMoney);
        Assert.Equal(1, Common.careerProgress);
        Assert.False(Active("Result/btnRestart"));
        // Finishing a career race also marks tutorials 1 and 3 as completed.
        Assert.True(Common.SaveGetBool("tutorialCompleted1") && Common.SaveGetBool("tutorialCompleted3"));

        // Going back to the garage must not pay or advance the career a second time.
        Do("click MenuUI(Clone) SceneLoad game", "frames 60");
        Assert.Equal(1000 + result.totalMoney, Common.playerMoney);
        Assert.Equal(1, Common.careerProgress);
    }

    [Fact]
    public void LaunchBonusAndShiftRatingFollowTheRpm()
    {
        ToRace(RaceType.QUICK_RACE, 1);
        Engine player = Car("Player");
        // Launch bonus by rpm fraction at the gear-0 shift: 0.75 gives 50, 0.85 gives 10, and 1.0
        // gives nothing.
        foreach (var (progress, bonus) in new[] { (0.75f, 50), (0.85f, 10), (1f, 0) })
        {
            player.currentGear = 0;
            player.launchBonus = 0;
            player.rpm = player.rpmValue * progress;
            Do("click Player GearUp", "frames 3");
            Assert.Equal(bonus, player.launchBonus);
        }
        // The counts are cumulative: 0.84 is perfect (1, 0), 0.9 adds only a good shift (1, 1),
        // and 1.0 adds neither; 60 frames let each shift complete.
        foreach (var (progress, perfect, good) in new[] { (0.84f, 1, 0), (0.9f, 1, 1), (1f, 1, 1) })
        {
            player.currentGear = 1;
            player.rpm = player.rpmValue * progress;
            Do("click Player GearUp", "frames 60");
            Assert.Equal(perfect, player.perfectShiftCount);
            Assert.Equal(good, player.goodShiftCount);
        }
        // Six GearUps were pressed but only the three from gear 1 are counted, so launches from
        // gear 0 are not shifts.
        Assert.Equal(3, player.shiftCount);
        // A second press during a shift is ignored, so neither the top gear nor first is passed.
        Do("frames 60");
        // Gears run up to gearRatio.Count, one past the last list index, which is the highest gear
        // reachable.
        player.currentGear = player.gearRatio.Count - 1;
        Do("click Player GearUp", "click Player GearUp", "frames 60");
        Assert.Equal(player.gearRatio.Count, player.currentGear);
        Do("frames 60");
        player.currentGear = 2;
        Do("click Player GearDown", "click Player GearDown", "frames 60");
        Assert.Equal(1, player.currentGear);
    }

    /// <summary>
    /// Each row races a fixed enemy time of 11 s. A tier race at progress 7 won in 10 s pays the
    /// $1,400 prize, $375 start and $170 for two perfect shifts, and advances to 8. Lost in 12 s,
    /// it pays only the bonuses and keeps progress 7. A tier-3 quick race pays $500, $200 and $150
    /// for three shifts without touching progress.
    /// </summary>
    [Theory]
    [InlineData(RaceType.TIER, 7, 10f, 2, 1400 + 375 + 170, 8)]
    [InlineData(RaceType.TIER, 7, 12f, 2, 375 + 170, 7)]
    [InlineData(RaceType.QUICK_RACE, 0, 10f, 3, 500 + 200 + 150, 0)]
    public void ResultPaysTheRacePrizeStartAndShifts(RaceType type, int progress, float playerTime, int tier, int paid, int progressAfter)
    {
        ToRace(type, tier, progress);
        // Money is zeroed so that playerMoney afterwards equals the payout alone.
        Common.playerMoney = 0;
        Result result = Find("Result").GetComponent<Result>();
        result.playerTime = playerTime;
        result.enemyTime = 11f;
        result.perfectStart = true;
        result.perfectShifts = type == RaceType.TIER ? 2 : 3;
        // Activating Result after its fields are set makes it pay from those values.
        result.gameObject.SetActive(true);
        Assert.Equal(paid, Common.playerMoney);
        Assert.Equal(progressAfter, Common.careerProgress);
        // Restart is offered for every quick race and for a lost tier race.
        Assert.Equal(type != RaceType.TIER || playerTime > 11f, Active("Result/btnRestart"));
        // Restarting with the save kept shows the payout and progress were saved.
        Start(keepSave: true);
        Assert.Equal(paid, Common.playerMoney);
        Assert.Equal(progressAfter, Common.careerProgress);
    }

    [Fact]
    public void RaceMenuSwitchesCamerasOpensUrlsResetsAndLeaves()
    {
        ToRace(RaceType.QUICK_RACE, 1);
        Assert.Equal("Main Camera", Find("CameraSwitch/Text").GetComponent<UnityEngine.UI.Text>().text);
        // NextCamera switches to the side camera and deactivates the main one.
        Do("click CameraSwitch NextCamera");
        Assert.Equal("Side Camera", Find("CameraSwitch/Text").GetComponent<UnityEngine.UI.Text>().text);
        Assert.False(Active("Main Camera"));
        Do("click MenuUI(Clone) LoadURL https://example.org/more-games");
        Assert.Equal("https://example.org/more-games", Application.lastOpenedURL);

        GameObject game = Find("Game");
        Do("click MenuUI(Clone)/LevelReset", "frames 1");
        // Unity's == reports a destroyed object as null, so the reset destroyed the old Game and
        // built a new one.
        Assert.True(game == null);
        Assert.NotNull(Player.Find("Game"));
        // Loading a scene sets a paused time scale back to 1.
        Time.timeScale = 0;
        Do("click MenuUI(Clone) SceneLoad game", "frames 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("game", SceneManager.GetSceneAt(0).name);
    }

    [Fact]
    public void MouseClickOnTheGroundPlacesTheTargetAboveTheHitPoint()
    {
        ToRace(RaceType.QUICK_RACE, 1);
        Transform target = Find("Target").transform;
        // A click higher on the screen hits the ground farther ahead, so the target moves to a
        // larger z; it sits at y 1.5.
        Do("mouse 640 200", "frames 1");
        Assert.Equal(1.5f, target.position.y, 3);
        float near = target.position.z;
        Do("mouse 640 340", "frames 1");
        Assert.True(target.position.z > near);
    }
}
