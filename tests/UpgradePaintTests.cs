/*
 * Exercises the garage upgrade and paint screens. Tabs change tier prices, stat previews and info
 * text. Action buttons buy, fit or refuse for lack of money while Common.carData records each
 * tier's state. Paint finishes change the preview and price until bought or abandoned. Purchases
 * are checked again after restarting with the save kept.
 */
using Xunit;
using static Harness;

public class UpgradePaintTests
{
    /// <summary>
    /// Reads the caption of a tier's action button, which shows a price, Locked, Fit or Fitted.
    /// </summary>
    static string Row(int tier) => Text(Upgrades + "/UpgradeTierButtons/Tier" + tier + "/ButtonGraphic/ActionButton/ButtonGraphic/Text");
    const string Info = "Garage/tk2dCamera/Anchor (UpperLeft)/UpgradeInfo/text";
    const string Stats = "Garage/tk2dCamera/Anchor (UpperLeft)/CarStats";
    const string Price = "Garage/tk2dCamera/Anchor (LowerRight)/BuyColor/ColorPrice/Text";

    [Fact]
    public void UpgradeTabsShowTierRowsPreviewStatsAndInfo()
    {
        Start();
        // The upgrade screen opens on nitro: tier 1 is buyable at $500 and tier 2 is locked.
        Do("click Garage UpgradeClicked", "frames 30");
        Assert.Equal("$500", Row(1));
        Assert.Equal("Locked", Row(2));
        Assert.Contains("nitro", Text(Info).ToLower());
        Do("click " + Upgrades + " EngineClicked");
        Assert.Equal("$1,000", Row(1));
        Assert.Contains("engine", Text(Info).ToLower());
        // The selected upgrade previews its effect as a green bar on its stat: stat 1 for engine
        // and stat 4 for weight, and switching removes the previous preview.
        Assert.Contains("stat1Upgrade sprite=bar_fill_green", Do("show " + Stats));
        Do("click " + Upgrades + " WeightClicked");
        Assert.Contains("stat4Upgrade sprite=bar_fill_green", Do("show " + Stats));
        Assert.DoesNotContain("stat1Upgrade", Do("show " + Stats));
    }

    [Fact]
    public void ActionBuysOpensTheNextTierFitsOwnedTiersAndNeedsMoney()
    {
        Start();
        Common.SaveSetBool("tutorialCompleted2", true);
        // With the second tutorial marked done, tier 1's action buys the engine for $1,000,
        // spending all of the starting $1,000, fits it and opens tier 2 for purchase.
        Do("click Garage UpgradeClicked", "frames 30", "click " + Upgrades + " ActionTier1Clicked");
        UPGRADE_STATE[] engine = Common.carData[0].upgrade[UPGRADE.ENGINE];
        Assert.Equal(new[] { UPGRADE_STATE.EQUIPPED, UPGRADE_STATE.BUY, UPGRADE_STATE.LOCKED, UPGRADE_STATE.LOCKED, UPGRADE_STATE.LOCKED }, engine);
        Assert.Equal("Fitted", Row(1));
        Assert.Equal("$1,500", Row(2));
        Assert.Equal(0, Common.playerMoney);

        Do("click " + Upgrades + " ActionTier2Clicked");
        Assert.Equal(UPGRADE_STATE.BUY, engine[1]);
        // Tier 2 costs $1,500, so with no money the state stays BUY and the no-money panel opens.
        Assert.True(Active(LowerCenter + "/noMoney"));

        Common.playerMoney = 1500;
        // With $1,500, tier 2 is bought and fitted, then tier 1's action fits tier 1 again,
        // leaving tier 2 owned and tier 3 open to BUY.
        Do("click Garage CloseNoMoney", "click " + Upgrades + " ActionTier2Clicked", "click " + Upgrades + " ActionTier1Clicked");
        Assert.Equal(new[] { UPGRADE_STATE.EQUIPPED, UPGRADE_STATE.OWNED, UPGRADE_STATE.BUY }, engine[..3]);
        Assert.Equal("Fit", Row(2));
        Do("click " + Upgrades + " ActionTier3Clicked");
        // Nothing is left to pay for tier 3, so it stays BUY.
        Assert.Equal(UPGRADE_STATE.BUY, engine[2]);
    }

    [Fact]
    public void PaintPreviewsColoursPricesFinishesBuysAndBackRestores()
    {
        Start();
        const string Body = "show Garage/DefaultCar(Clone)/Car1(Clone)";
        Do("click Garage CustomizeClicked", "frames 30");
        // The buy panel stays hidden while the shown colour is the one already on the car.
        Assert.False(Active("Garage/tk2dCamera/Anchor (LowerRight)/BuyColor"));
        // Each finish has its own price: $100 for the first, $110 satin, $150 neon and $400
        // polarized; switching finish also previews its first colour.
        Assert.Equal("Price $100", Text(Price));
        Do("click " + Paint + " SatinClicked", "frames 30");
        Assert.Equal("Price $110", Text(Price));
        Assert.Contains("paint=(0.40, 0.40, 0.45, 1.00)", Do(Body));
        Do("click " + LowerCenter + "/Satin/ColorItem(Clone)[1] Clicked");
        Assert.Contains("paint=(0.20, 0.35, 0.20, 1.00)", Do(Body));
        Do("frames 30", "click " + Paint + " NeonClicked", "frames 30");
        Assert.Equal("Price $150", Text(Price));
        Do("click " + Paint + " PolarizedClicked", "frames 30");
        Assert.Equal("Price $400", Text(Price));
        Assert.Contains("paint=(0.50, 0.00, 0.80, 1.00)", Do(Body));

        // Leaving the paint screen without buying restores the car's original red.
        Do("click Garage BackClicked", "frames 30");
        Assert.Contains("paint=(0.80, 0.10, 0.10, 1.00)", Do(Body));

        Do("click Garage CustomizeClicked", "frames 30", "click " + Paint + " NeonClicked", "frames 30", "click " + Paint + " BuyColor", "frames 30");
        // Buying neon takes $150 from the starting $1,000, leaving $850; after a restart the money
        // and the neon green colour remain.
        Assert.Equal(850, Common.playerMoney);
        Assert.False(Active("Garage/tk2dCamera/Anchor (LowerRight)/BuyColor"));
        Start(keepSave: true);
        Assert.Equal(850, Common.playerMoney);
        Assert.Contains("paint=(0.20, 1.00, 0.20, 1.00)", Do(Body));
    }
}
