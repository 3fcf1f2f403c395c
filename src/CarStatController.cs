/*
 * Draws four garage stat bars (power, shifting, grip, weight) for the selected car. Awake
 * registers the component with the garage and caches each bar's value and overlay sprite by child
 * path. OnEnable redraws, and UpdateCarStats reads stat values from CommonScript for the car's
 * setup and data. In upgrade mode it pairs each stat's current value with its value at the
 * selected tier, and SetStatBar turns each pair into a base width plus a colored overlay.
 */
using HutongGames.PlayMaker;
using System.Collections.Generic;
using UnityEngine;
public class CarStatController : MonoBehaviour {
	private Garage garage;
	private float maxBarW;
	public AnimatedUI animatedUI;
	private Dictionary<STAT, tk2dSlicedSprite> statValue = new Dictionary<STAT, tk2dSlicedSprite> ();
	private Dictionary<STAT, tk2dSlicedSprite> statUpgrade = new Dictionary<STAT, tk2dSlicedSprite> ();
	/// <summary>
	/// Each range maps x to an empty bar and y to one of full background width; SetStatBar does no
	/// clamping, so a value outside the range gives a negative or oversized width.
	/// </summary>
	public Vector2 powerRange = new Vector2 (1f, 5000f);
	public Vector2 shiftingRange = new Vector2 (0f, 1f);
	public Vector2 gripRange =new Vector2 (0f, 4f);
	public Vector2 weightRange = new Vector2 (500f, 2500f);
	private void Awake () {
		animatedUI = GetComponent <AnimatedUI> ();
		// CommonScript.i and its garageScript must already exist when this Awake runs.
		garage = CommonScript.i.garageScript;
		garage.carStatController = this;
		// Every bar width is this background width times the stat's fraction of its range.
		maxBarW = transform.Find ("stat1Bg").GetComponent <tk2dSlicedSprite> ().dimensions.x;
		statValue.Add (STAT.POWER, transform.Find ("stat1Bg/stat1Value").GetComponent <tk2dSlicedSprite> ());
		statValue.Add (STAT.SHIFTING, transform.Find ("stat2Bg/stat2Value").GetComponent <tk2dSlicedSprite> ());
		statValue.Add (STAT.GRIP, transform.Find ("stat3Bg/stat3Value").GetComponent <tk2dSlicedSprite> ());
		statValue.Add (STAT.WEIGHT, transform.Find ("stat4Bg/stat4Value").GetComponent <tk2dSlicedSprite> ());
		statUpgrade.Add (STAT.POWER, transform.Find ("stat1Bg/stat1Upgrade").GetComponent <tk2dSlicedSprite> ());
		statUpgrade.Add (STAT.SHIFTING, transform.Find ("stat2Bg/stat2Upgrade").GetComponent <tk2dSlicedSprite> ());
		statUpgrade.Add (STAT.GRIP, transform.Find ("stat3Bg/stat3Upgrade").GetComponent <tk2dSlicedSprite> ());
		statUpgrade.Add (STAT.WEIGHT, transform.Find ("stat4Bg/stat4Upgrade").GetComponent <tk2dSlicedSprite> ());
	}
	private void OnEnable () {
		UpdateCarStats ();
	}
	private void Update () {
	}
	public void UpdateCarStats() {
		CarSetup _carSetup = garage.carSetup;
		// carSelected indexes carData, so it must be a valid index here.
		CarData _carData = CommonScript.i.carData [CommonScript.i.carSelected];
		// The dealer zeroes the overlay widths, and the full stat pass below still runs for it.
		if (garage.mode == Garage.MODE_DEALER)
		{
			statUpgrade[STAT.POWER].dimensions = new Vector2(0f, statUpgrade[STAT.POWER].dimensions.y);
			statUpgrade[STAT.SHIFTING].dimensions = new Vector2(0f, statUpgrade[STAT.SHIFTING].dimensions.y);
			statUpgrade[STAT.GRIP].dimensions = new Vector2(0f, statUpgrade[STAT.GRIP].dimensions.y);
			statUpgrade[STAT.WEIGHT].dimensions = new Vector2(0f, statUpgrade[STAT.WEIGHT].dimensions.y);
		}
		if (garage.mode == Garage.MODE_UPGRADE) {
			float _storePowerValue = CommonScript.i.GetStatValue (_carSetup, _carData, STAT.POWER, garage.upgradeController.upgradeSelected, -1);
			// The selected tier is passed only for the stat that the selected upgrade changes
			// (engine or nitro for power), and -1 elsewhere. The -1 result is the value side of
			// the bar and the tier result is the upgrade side.
			float _tierPowerValue = CommonScript.i.GetStatValue (_carSetup, _carData, STAT.POWER, garage.upgradeController.upgradeSelected, (garage.upgradeController.upgradeSelected == UPGRADE.ENGINE
																																					   || garage.upgradeController.upgradeSelected == UPGRADE.NITRO) ? garage.upgradeController.tierSelected : -1);
			float _storeShiftingValue = CommonScript.i.GetStatValue (_carSetup, _carData, STAT.SHIFTING, garage.upgradeController.upgradeSelected, -1);
			float _tierShiftingValue = CommonScript.i.GetStatValue (_carSetup, _carData, STAT.SHIFTING, garage.upgradeController.upgradeSelected, garage.upgradeController.upgradeSelected == UPGRADE.GEARBOX ? garage.upgradeController.tierSelected : -1);
			float _storeGripValue = CommonScript.i.GetStatValue (_carSetup, _carData, STAT.GRIP, garage.upgradeController.upgradeSelected, -1);
			float _tierGripValue = CommonScript.i.GetStatValue (_carSetup, _carData, STAT.GRIP, garage.upgradeController.upgradeSelected, garage.upgradeController.upgradeSelected == UPGRADE.TYRES ? garage.upgradeController.tierSelected : -1);
			float _storeWeightValue = CommonScript.i.GetStatValue (_carSetup, _carData, STAT.WEIGHT, garage.upgradeController.upgradeSelected, -1);
			float _tierWeightValue = CommonScript.i.GetStatValue (_carSetup, _carData, STAT.WEIGHT, garage.upgradeController.upgradeSelected, garage.upgradeController.upgradeSelected == UPGRADE.WEIGHT ? garage.upgradeController.tierSelected : -1);
			SetStatBar (statValue [STAT.POWER], statUpgrade [STAT.POWER], _storePowerValue, _tierPowerValue, powerRange, false);
			// Shifting is passed as 1 minus the value, so a smaller raw value draws a longer bar;
			// with range 0..1, a raw 0.25 becomes 0.75, three quarters of the width.
			SetStatBar (statValue [STAT.SHIFTING], statUpgrade [STAT.SHIFTING], 1 - _storeShiftingValue, 1 - _tierShiftingValue, shiftingRange, false);
			SetStatBar (statValue [STAT.GRIP], statUpgrade [STAT.GRIP], _storeGripValue, _tierGripValue, gripRange, false);
			// With invert true, a heavier tier (value below upgrade) takes the red sprite and a
			// lighter one the green.
			SetStatBar (statValue [STAT.WEIGHT], statUpgrade [STAT.WEIGHT], _storeWeightValue, _tierWeightValue, weightRange, true);
		} else {
		// Outside the upgrade mode, value and upgrade are the same, so SetStatBar hides every overlay.
		float _carPower = CommonScript.i.GetStatValue (_carSetup, _carData, STAT.POWER, 0, -1);
		float _carShifting = CommonScript.i.GetStatValue (_carSetup, _carData, STAT.SHIFTING, 0, -1);
		float _carGrip = CommonScript.i.GetStatValue (_carSetup, _carData, STAT.GRIP, 0, -1);
		float _carWeight = CommonScript.i.GetStatValue (_carSetup, _carData, STAT.WEIGHT, 0, -1);
		SetStatBar (statValue[STAT.POWER], statUpgrade[STAT.POWER], _carPower, _carPower, powerRange, false);
		SetStatBar (statValue[STAT.SHIFTING], statUpgrade[STAT.SHIFTING], 1 - _carShifting, 1 - _carShifting, shiftingRange, true);
		SetStatBar (statValue[STAT.GRIP], statUpgrade[STAT.GRIP], _carGrip, _carGrip, gripRange, false);
		SetStatBar (statValue[STAT.WEIGHT], statUpgrade[STAT.WEIGHT], _carWeight, _carWeight, weightRange, true);
		}
	}
	private void SetStatBar(tk2dSlicedSprite barValue, tk2dSlicedSprite barUpgrade, float value, float upgrade, Vector2 range, bool invert) {
		// Exact float equality picks this branch, so only identical values hide the overlay.
		if (value == upgrade) {
			barUpgrade.gameObject.SetActive (false);
			barValue.dimensions = new Vector2 (maxBarW * ((value - range.x) / (range.y - range.x)), barValue.dimensions.y);
		}
		else if (value > upgrade) {
			barUpgrade.gameObject.SetActive (true);
			barUpgrade.SetSprite (invert ? "bar_fill_green" : "bar_fill_red");
			// The overlay is moved to x 0 so that it starts at the same left edge as the base bar
			// and only its part beyond the base bar's end stands out.
			barUpgrade.transform.localPosition = new Vector3 (0f, barUpgrade.transform.localPosition.y, barUpgrade.transform.localPosition.z);
			// value minus (value minus upgrade) equals upgrade, so the base bar shrinks to the
			// upgrade and the overlay reaches back to the current value, marking the loss. With
			// grip range 0..4 and maxBarW 200, value 3 and upgrade 2 give a base of 100 and an
			// overlay of 150.
			barValue.dimensions = new Vector2 (maxBarW * (((value - (value - upgrade)) - range.x) / (range.y - range.x)), barValue.dimensions.y);
			barUpgrade.dimensions = new Vector2 (maxBarW * ((value - range.x) / (range.y - range.x)), barUpgrade.dimensions.y);
		}
		else if (value < upgrade) {
			barUpgrade.gameObject.SetActive (true);
			barUpgrade.SetSprite (!invert ? "bar_fill_green" : "bar_fill_red");
			barUpgrade.transform.localPosition = new Vector3 (0f, barUpgrade.transform.localPosition.y, barUpgrade.transform.localPosition.z);
			// The base bar stays at the current value and the overlay stretches to the upgrade.
			// With weight range 500..2500 and maxBarW 200, value 1000 and upgrade 1500 give widths
			// of 50 and 100.
			barValue.dimensions = new Vector2 (maxBarW * ((value - range.x) / (range.y - range.x)), barValue.dimensions.y);
			barUpgrade.dimensions = new Vector2 (maxBarW * ((upgrade - range.x) / (range.y - range.x)), barUpgrade.dimensions.y);
		}
	}
}
