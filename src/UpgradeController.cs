/*
 * Drives the garage upgrade screen: five category buttons (engine, gearbox, nitro, tyres, weight)
 * and five tier rows for the chosen category. Awake finds the child widgets by path, registers
 * this controller with the garage and fills the sprite-prefix and info-text tables. Selecting a
 * category or tier swaps sprites and refreshes stats through garage.carStatController.
 * ActionPressed buys or fits a tier by editing the selected car's per-tier state array in
 * CommonScript, then saves and repaints through UpdateActionButtons. The category and TierN tab
 * handlers and ActionPressed do nothing while CommonScript.i.activeAnimation is true.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class UpgradeController : MonoBehaviour
{

	public Color fittedColor;
	public Color lockedColor;
	public Color buyColor;
	[HideInInspector] public UPGRADE upgradeSelected;
	/// <summary>
	/// Index 0-4 into the tier arrays. It starts at 0 because int fields default to zero.
	/// </summary>
	[HideInInspector] public int tierSelected;
	private Garage garage;
	public AnimatedUI animatedUI;
	/// <summary>
	/// Category buttons found by child name. btnSprite holds each button's ButtonGraphic so the
	/// selected one can switch between "btn_normal" and "btn_tabs".
	/// </summary>
	private Dictionary<UPGRADE, Transform> btn = new Dictionary<UPGRADE, Transform> ();
	private Dictionary<UPGRADE, tk2dSlicedSprite> btnSprite = new Dictionary<UPGRADE, tk2dSlicedSprite> ();
	/// <summary>
	/// Fixed length 5, indexed by tier 0-4, filled in Awake from UpgradeTierButtons/Tier1 to Tier5.
	/// </summary>
	private tk2dSlicedSprite[] tierTab = new tk2dSlicedSprite[5];
	private tk2dSprite[] tierIcon = new tk2dSprite[5];
	private tk2dTextMesh[] actionBtnTxt = new tk2dTextMesh[5];
	private tk2dSlicedSprite[] actionBtnGraphics = new tk2dSlicedSprite[5];
	/// <summary>
	/// Prefix plus tier number 1-5 gives the icon sprite name, e.g. NITRO at index 2 gives
	/// "nitro3".
	/// </summary>
	private Dictionary<UPGRADE, string> tierSpritePrefix = new Dictionary<UPGRADE, string> ();
		
	/// <summary>
	/// Keys looked up in LocalizationManager for the info text of each category.
	/// </summary>
	private Dictionary<UPGRADE, string> upgradeInfoTxtID = new Dictionary<UPGRADE, string> ();

	// Use this for initialization
	void Awake ()
	{
		// Replaces any Inspector value of animatedUI with the component on this same object.
		animatedUI = gameObject.GetComponent<AnimatedUI> ();

		garage = CommonScript.i.garageScript;
		garage.upgradeController = this;
		upgradeSelected = UPGRADE.ENGINE;
		btn.Add (UPGRADE.ENGINE, transform.Find ("UpgradeEngine"));
		btn.Add (UPGRADE.GEARBOX, transform.Find ("UpgradeGearbox"));
		btn.Add (UPGRADE.NITRO, transform.Find ("UpgradeNitro"));
		btn.Add (UPGRADE.TYRES, transform.Find ("UpgradeTyres"));
		btn.Add (UPGRADE.WEIGHT, transform.Find ("UpgradeWeight"));
		// Each Find must return a child, otherwise reading .gameObject throws during Awake.
		btnSprite.Add (UPGRADE.ENGINE, btn [UPGRADE.ENGINE].Find ("ButtonGraphic").gameObject.GetComponent<tk2dSlicedSprite> ());
		btnSprite.Add (UPGRADE.GEARBOX, btn [UPGRADE.GEARBOX].Find ("ButtonGraphic").gameObject.GetComponent<tk2dSlicedSprite> ());
		btnSprite.Add (UPGRADE.NITRO, btn [UPGRADE.NITRO].Find ("ButtonGraphic").gameObject.GetComponent<tk2dSlicedSprite> ());
		btnSprite.Add (UPGRADE.TYRES, btn [UPGRADE.TYRES].Find ("ButtonGraphic").gameObject.GetComponent<tk2dSlicedSprite> ());
		btnSprite.Add (UPGRADE.WEIGHT, btn [UPGRADE.WEIGHT].Find ("ButtonGraphic").gameObject.GetComponent<tk2dSlicedSprite> ());

		// Builds paths by tier number, e.g. i = 0 gives "UpgradeTierButtons/Tier1/ButtonGraphic".
		for (int i=0; i<5; i++) {
			tierTab [i] = transform.Find ("UpgradeTierButtons/Tier" + (i + 1) + "/ButtonGraphic").gameObject.GetComponent<tk2dSlicedSprite> ();
			tierIcon [i] = transform.Find ("UpgradeTierButtons/Tier" + (i + 1) + "/ButtonGraphic/Sprite").gameObject.GetComponent<tk2dSprite> ();
			actionBtnTxt [i] = transform.Find ("UpgradeTierButtons/Tier" + (i + 1) + "/ButtonGraphic/ActionButton/ButtonGraphic/Text").gameObject.GetComponent<tk2dTextMesh> ();
			actionBtnGraphics [i] = transform.Find ("UpgradeTierButtons/Tier" + (i + 1) + "/ButtonGraphic/ActionButton/ButtonGraphic").gameObject.GetComponent<tk2dSlicedSprite> ();
		}

		tierSpritePrefix [UPGRADE.ENGINE] = "engine";
		tierSpritePrefix [UPGRADE.GEARBOX] = "gear";
		tierSpritePrefix [UPGRADE.NITRO] = "nitro";
		tierSpritePrefix [UPGRADE.TYRES] = "tire";
		tierSpritePrefix [UPGRADE.WEIGHT] = "weight";

		upgradeInfoTxtID [UPGRADE.ENGINE] = "ENGINE_INFO";
		upgradeInfoTxtID [UPGRADE.GEARBOX] = "GEARBOX_INFO";
		upgradeInfoTxtID [UPGRADE.NITRO] = "NITRO_INFO";
		upgradeInfoTxtID [UPGRADE.TYRES] = "TYRES_INFO";
		upgradeInfoTxtID [UPGRADE.WEIGHT] = "WEIGHT_INFO";

		// Paints the rows for ENGINE. Tier icons are not reassigned here.
		UpdateActionButtons ();
		garage.txtUpgradeInfo.text = LocalizationManager.i.GetText (upgradeInfoTxtID[upgradeSelected]);
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	public void SelectUpgrade (UPGRADE select)
	{
		// Re-selecting the current category does nothing, so the stats and text are not refreshed.
		if (upgradeSelected == select) {
			return;
		}
		btnSprite [upgradeSelected].SetSprite ("btn_tabs");
		upgradeSelected = select;
		btnSprite [upgradeSelected].SetSprite ("btn_normal");

		for (int i=0; i<5; i++) {
			tierIcon [i].SetSprite (tierSpritePrefix [upgradeSelected] + (i + 1));
		}
		// If tier 0 is already selected, SelectTier returns early. UpdateCarStats below still
		// refreshes the stats for the new category.
		SelectTier (0);

		UpdateActionButtons ();
		garage.carStatController.UpdateCarStats ();
		garage.txtUpgradeInfo.text = LocalizationManager.i.GetText (upgradeInfoTxtID[upgradeSelected]);
	}

	private void SelectTier (int select)
	{
		// select must be 0-4 because it indexes tierTab. The previous tab is reset before the new
		// one is highlighted.
		if (tierSelected == select) {
			return;
		}
		tierTab [tierSelected].SetSprite ("tbl_upgrades");
		tierSelected = select;
		tierTab [tierSelected].SetSprite ("tbl_upgrades_select");

		garage.carStatController.UpdateCarStats ();		
	}

	private void EngineClicked ()
	{
		// Each tab handler follows one pattern: ignore the click while an animation is running,
		// then select its category or tier.
		if (CommonScript.i.activeAnimation) {
			return;
		}
		SelectUpgrade (UPGRADE.ENGINE);
	}

	private void GearboxClicked ()
	{
		if (CommonScript.i.activeAnimation) {
			return;
		}
		SelectUpgrade (UPGRADE.GEARBOX);
	}

	private void NitroClicked ()
	{
		if (CommonScript.i.activeAnimation) {
			return;
		}
		SelectUpgrade (UPGRADE.NITRO);
	}

	private void TyresClicked ()
	{
		if (CommonScript.i.activeAnimation) {
			return;
		}
		SelectUpgrade (UPGRADE.TYRES);
	}

	private void WeightClicked ()
	{
		if (CommonScript.i.activeAnimation) {
			return;
		}
		SelectUpgrade (UPGRADE.WEIGHT);
	}

	// ===============================================================================================
	//  SELECT TIERS
	// ===============================================================================================
	private void Tier1Clicked ()
	{
		if (CommonScript.i.activeAnimation) {
			return;
		}
		SelectTier (0);
	}

	private void Tier2Clicked ()
	{
		if (CommonScript.i.activeAnimation) {
			return;
		}
		SelectTier (1);
	}

	private void Tier3Clicked ()
	{
		if (CommonScript.i.activeAnimation) {
			return;
		}
		SelectTier (2);
	}

	private void Tier4Clicked ()
	{
		if (CommonScript.i.activeAnimation) {
			return;
		}
		SelectTier (3);
	}

	private void Tier5Clicked ()
	{
		if (CommonScript.i.activeAnimation) {
			return;
		}
		SelectTier (4);
	}

	// ===============================================================================================
	//  ACTION
	// ===============================================================================================
	private void ActionPressed ()
	{
		// Acts on upgradeSelected and tierSelected, so callers set both first.
		if (CommonScript.i.activeAnimation) {
			return;
		}
		// The array comes straight from carData, so the writes below change the car's stored
		// states.
		UPGRADE_STATE[] upgStates = CommonScript.i.carData [CommonScript.i.carSelected].upgrade [upgradeSelected];
		// An EQUIPPED tier returns here without repainting or refreshing stats.
		if (upgStates [tierSelected] == UPGRADE_STATE.EQUIPPED) {
			return;
		}
		if (upgStates [tierSelected] == UPGRADE_STATE.BUY) {
			// The price is read twice, once to check and once to subtract, e.g. money 1000 and
			// price 400 leaves 600.
			if (CommonScript.i.playerMoney >= garage.GetUpgradePrice (upgradeSelected, tierSelected)) {
				CommonScript.i.playSound (CommonScript.i.garageScript.sndBuyUpgrade, 1);
				CommonScript.i.playerMoney -= garage.GetUpgradePrice (upgradeSelected, tierSelected);
				garage.UpdateMoney ();
				// Keeps at most one EQUIPPED tier per category by demoting the current one to
				// OWNED first.
				for (int i=0; i<upgStates.Length; i++) {
					if (upgStates [i] == UPGRADE_STATE.EQUIPPED) {
						upgStates [i] = UPGRADE_STATE.OWNED;
					}
				}
				upgStates [tierSelected] = UPGRADE_STATE.EQUIPPED;
				// Buying opens the next tier for purchase, e.g. buying index 1 sets index 2 to
				// BUY. The last tier has no next one.
				if (tierSelected < upgStates.Length - 1) {
					upgStates [tierSelected + 1] = UPGRADE_STATE.BUY;
				}
				CommonScript.i.SaveCar ();
				CommonScript.i.SavePlayerData ();

				// The first purchase sets the second tutorial flag and hides the garage tutorial.
				if (!CommonScript.i.SaveGetBool ("tutorialCompleted2")) {
					CommonScript.i.SaveSetBool ("tutorialCompleted2", true);
					garage.tutorial.gameObject.SetActive (false);
				}
			} else {
				// Not enough money: the no-money object is shown and no state changes.
				garage.objNoMoney.gameObject.SetActive (true);
			}
		} else if (upgStates [tierSelected] == UPGRADE_STATE.OWNED) {
			// An OWNED tier is fitted only if it is the first tier or the tier before it is not
			// LOCKED. Otherwise the car is still saved and the sound still plays.
			if (tierSelected == 0 || upgStates [tierSelected - 1] != UPGRADE_STATE.LOCKED) {
				for (int i=0; i<upgStates.Length; i++) {
					if (upgStates [i] == UPGRADE_STATE.EQUIPPED) {
						upgStates [i] = UPGRADE_STATE.OWNED;
					}
				}
				upgStates [tierSelected] = UPGRADE_STATE.EQUIPPED;
			}
			//otherwise tier is locked
			CommonScript.i.SaveCar ();
			CommonScript.i.playSound (CommonScript.i.garageScript.sndBuyUpgrade, 1);
		}
		// Runs after buying, failing to buy, fitting or a LOCKED tier, so the rows always match
		// the stored states.
		UpdateActionButtons ();
		garage.carStatController.UpdateCarStats ();
	}

	private void ActionTier1Clicked ()
	{
		// Selects the clicked row first so ActionPressed acts on it. SelectTier has no animation
		// check, so the tier changes even while ActionPressed ignores the click.
		SelectTier (0);
		ActionPressed ();
	}

	private void ActionTier2Clicked ()
	{
		SelectTier (1);
		ActionPressed ();
	}

	private void ActionTier3Clicked ()
	{
		SelectTier (2);
		ActionPressed ();
	}

	private void ActionTier4Clicked ()
	{
		SelectTier (3);
		ActionPressed ();
	}

	private void ActionTier5Clicked ()
	{
		SelectTier (4);
		ActionPressed ();
	}

	public void UpdateActionButtons ()
	{
		// Reads the five states of the selected car and category, so each state array needs at
		// least five entries. Rows with BUY show the price, OWNED shows "FIT", EQUIPPED shows
		// "FITTED" and LOCKED shows "LOCKED".
		for (int i=0; i<5; i++) {
			if (CommonScript.i.carData [CommonScript.i.carSelected].upgrade [upgradeSelected] [i] == UPGRADE_STATE.BUY) {
				actionBtnTxt [i].text = CommonScript.i.GetMoneyString (garage.GetUpgradePrice (upgradeSelected, i));
				actionBtnTxt [i].color = buyColor;
				actionBtnGraphics [i].GetComponent<MeshRenderer> ().enabled = true;
				actionBtnGraphics [i].color = new Color (1, 1, 1, 1);
				actionBtnGraphics [i].SetSprite ("btn_play");
			} else if (CommonScript.i.carData [CommonScript.i.carSelected].upgrade [upgradeSelected] [i] == UPGRADE_STATE.OWNED) {
				actionBtnTxt [i].text = LocalizationManager.i.GetText ("FIT");
				actionBtnTxt [i].color = buyColor;
				actionBtnGraphics [i].GetComponent<MeshRenderer> ().enabled = true;
				actionBtnGraphics [i].color = new Color (1, 1, 1, 1);
				actionBtnGraphics [i].SetSprite ("btn_play");
			} else if (CommonScript.i.carData [CommonScript.i.carSelected].upgrade [upgradeSelected] [i] == UPGRADE_STATE.EQUIPPED) {
				actionBtnTxt [i].text = LocalizationManager.i.GetText ("FITTED");
				actionBtnTxt [i].color = fittedColor;
				// The fitted row hides its button renderer and keeps its old sprite.
				actionBtnGraphics [i].GetComponent<MeshRenderer> ().enabled = false;
				actionBtnGraphics [i].color = new Color (1, 1, 1, 1);
			} else if (CommonScript.i.carData [CommonScript.i.carSelected].upgrade [upgradeSelected] [i] == UPGRADE_STATE.LOCKED) {
				actionBtnTxt [i].text = LocalizationManager.i.GetText ("LOCKED");
				actionBtnTxt [i].color = lockedColor;
				actionBtnGraphics [i].GetComponent<MeshRenderer> ().enabled = true;
				// The locked row keeps its renderer on but sets color alpha to 0, so the button
				// graphic is invisible while the text still shows.
				actionBtnGraphics [i].color = new Color (0, 0, 0, 0);
				actionBtnGraphics [i].SetSprite ("btn_tabs");
			}
		}
	}

}
