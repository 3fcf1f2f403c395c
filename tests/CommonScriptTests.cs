/*
 * Checks CommonScript's stat arithmetic and its money formatting. Each test first calls
 * Harness.Start, so that CommonScript.i and the garage's CarSetup exist before the static helpers
 * are called.
 */
using Xunit;
using static Harness;

public class CommonScriptTests
{
    [Fact]
    public void StatValuesGrowOrShrinkTenPercentALevelWithThePreviewTierStandingIn()
    {
        Start();
        CarSetup setup = Common.garageScript.carSetup;
        CarData car = new CarData();
        car.upgrade[UPGRADE.ENGINE][1] = UPGRADE_STATE.EQUIPPED;
        car.upgrade[UPGRADE.NITRO][0] = UPGRADE_STATE.EQUIPPED;
        car.upgrade[UPGRADE.WEIGHT][0] = UPGRADE_STATE.EQUIPPED;
        Assert.Equal(2250 * 1.3f, Common.GetStatValue(setup, car, STAT.POWER, UPGRADE.ENGINE, -1), 2);
        Assert.Equal(2250 * 1.6f, Common.GetStatValue(setup, car, STAT.POWER, UPGRADE.ENGINE, 4), 2);
        Assert.Equal(2250 * 1.5f, Common.GetStatValue(setup, car, STAT.POWER, UPGRADE.NITRO, 2), 2);
        Assert.Equal(0.5f, Common.GetStatValue(setup, car, STAT.SHIFTING, UPGRADE.ENGINE, 4), 3);
        Assert.Equal(0.5f * 0.7f, Common.GetStatValue(setup, car, STAT.SHIFTING, UPGRADE.GEARBOX, 2), 3);
        Assert.Equal(1.4f, Common.GetStatValue(setup, car, STAT.GRIP, UPGRADE.TYRES, -1), 3);
        Assert.Equal(1500 * 0.9f, Common.GetStatValue(setup, car, STAT.WEIGHT, UPGRADE.ENGINE, 3), 2);
    }

    [Fact]
    public void MoneyStringsHaveADollarAndCommaThousands()
    {
        Start();
        Assert.Equal("$0", Common.GetMoneyString(0));
        Assert.Equal("$12,345", Common.GetMoneyString(12345));
        Assert.Equal("$1,234,567", Common.GetMoneyString(1234567));
    }
}
