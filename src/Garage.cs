/*
 * Runs the garage scene. It finds its UI pieces by hierarchy path, spawns the selected car, and
 * switches between the menu, dealer, upgrade, customize, map and settings screens by setting mode
 * and showing or hiding panels. Car selection, ownership, money and settings are kept in
 * CommonScript.i and saved through it after each purchase or toggle. Awake must call InitUI first,
 * because every other method uses the fields it fills. LoadCar reads carData at carSelected, so
 * callers must set carSelected before calling it. Each frame, Update handles the Escape key and
 * turns the camera pivots from touch drags, with inertia and an idle auto-spin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Garage : MonoBehaviour {
	
	public AudioClip sndBuyUpgrade;
	public AudioClip sndBuyCar;
	
	GameObject defaultCar;
	Transform carSpawn;
	/// <summary>
	/// Spawned car instance. LoadCar destroys it before spawning the next one, so only one car
	/// stands in the garage at a time.
	/// </summary>
	GameObject playerCar;
	[HideInInspector]
	public MyCarController carController;
	[HideInInspector]
	public CarSetup carSetup;
	[HideInInspector]
	public UpgradeController upgradeController;
	[HideInInspector]
	public CarStatController carStatController;
	[HideInInspector]
	public PaintController paintController;
	AnimatedUI upgradeInfo;
	[HideInInspector]
	public tk2dTextMesh txtUpgradeInfo;

	AnimatedUI menuButtons;
	AnimatedUI btnRace;
	AnimatedUI settings;
	AnimatedUI settingsBtn;
	[HideInInspector]
	public Transform objNoMoney;
	Transform btnBuyCar;
	Transform btnCarPrice;
	Transform upgradeButtons;
	Transform map;
	Transform infoTier;
	Transform infoQuickRace;
	tk2dTextMesh txtCarPrice;
	tk2dTextMesh txtPlayerMoney;

	tk2dTextMesh txtCarTier;

	tk2dTextMesh txtMusic;
	tk2dTextMesh txtSounds;
	tk2dTextMesh txtUnits;

	tk2dTiledSprite bottomBar;
	tk2dSlicedSprite bottomBarBg;

	AnimatedUI btnBack;
	GameObject nextCarBtn;
	GameObject previousCarBtn;

	/// <summary>
	/// Current screen, one of the MODE_ constants. LoadCar, NextCar, PreviousCar, BackClicked and
	/// CheckCarSwitchButtons all branch on it.
	/// </summary>
	[HideInInspector]
	public int mode;
	[HideInInspector]
	public const int MODE_MENU = 0;
	[HideInInspector]
	public const int MODE_DEALER = 1;
	[HideInInspector]
	public const int MODE_UPGRADE = 2;
	[HideInInspector]
	public const int MODE_CUSTOMIZE = 3;
	[HideInInspector]
	public const int MODE_MAP = 4;
	[HideInInspector]
	public const int MODE_SETTINGS = 5;
	/// <summary>
	/// True between CameraRotationClicked and CameraRotationReleased. While it is true,
	/// UpdateCarRotation follows the finger; otherwise it runs inertia or the idle spin.
	/// </summary>
	bool activeCameraRotation;

	/// <summary>
	/// Yaw pivot, turned about local Y. cameraPivotY is its child and holds the pitch on local Z,
	/// with the camera under it.
	/// </summary>
	Transform cameraPivotX;
	Transform cameraPivotY;
	Vector2 lastTouchPos;
	tk2dAlphaControl fadeAlpha;
	[HideInInspector]
	public Tutorial tutorial;
	GameObject tutorialMapItem;
	GameObject tutorialMapItem2;
	RenderTexture camTexture;

	public RawImage renderImage;

	public int guiDepth;
	/// <summary>
	/// The last frame's drag angles in degrees. deltaX also seeds the inertia after the finger is
	/// released.
	/// </summary>
	float deltaX;
	float deltaY;
	/// <summary>
	/// rotationSpeed is the yaw in degrees applied each frame while not dragging.
	/// rotationInactivity counts the seconds since the last drag frame.
	/// </summary>
	float rotationSpeed;
	float rotationInactivity;
	/// <summary>
	/// Car index to fall back to when the player leaves the dealer on an unowned car. It is set on
	/// entering the dealer and after each purchase.
	/// </summary>
	int lastSelected;

	void Awake () {
		CommonScript.i.garageScript = this;
		// InitUI fills the references that every later call here uses, so it must run first.
		InitUI();
		if(CommonScript.i.quality == QUALITY.LOW) {
			cameraPivotY.Find("Camera").gameObject.GetComponent<Camera>().renderingPath = RenderingPath.VertexLit;
		}
		// ModeMenu sets mode before LoadCar runs, so LoadCar's mode switch refreshes no dealer,
		// upgrade or paint panel.
		ModeMenu();
		LoadCar(CommonScript.i.carIDs[CommonScript.i.carSelected]);
		UpdateMoney();
		CheckCarSwitchButtons();
		Debug.Log(Screen.width);
		// The fade overlay is enabled and fades from opaque to clear over half a second.
		fadeAlpha.gameObject.SetActive(true);
		StartCoroutine(fadeAlpha.Fade(1, 0, 0.5f));
		SetPauseButtons();
		// This message is shown only once: careerProgress moves past 25 and is saved, so later
		// visits skip it.
		if(CommonScript.i.careerProgress == 25) {
			tutorial.ShowTutorial(Tutorial.RIGHT, LocalizationManager.i.GetText("GAME_COMPLETED"), null);
			CommonScript.i.careerProgress = 26;
			CommonScript.i.SavePlayerData();
		}

	}

	void Start () {
		// Tutorial steps depend on saved flags. Without the first flag, the tutorial points at the
		// race button. With the first but not the second, it opens the upgrade screen and points
		// at the Tier1 upgrade button.
		if(!CommonScript.i.SaveGetBool("tutorialCompleted1")) {
			tutorial.ShowTutorial(Tutorial.LEFT, LocalizationManager.i.GetText("TUTORIAL_1"), btnRace.gameObject);
		}
		else if(!CommonScript.i.SaveGetBool("tutorialCompleted2")) {
			ModeUpgrade();

			tutorial.ShowTutorial(Tutorial.RIGHT, LocalizationManager.i.GetText("TUTORIAL_4"), upgradeController.transform.Find("UpgradeTierButtons/Tier1").gameObject);
		}

	}

	/// <summary>
	/// Sends the garage camera into a new RenderTexture, sized by resolutionAspect, and shows it on
	/// renderImage. When the argument is false it hides renderImage instead.
	/// </summary>
	void RenderToTexture(bool renderToTexture) {
		if(renderToTexture) {
			Camera playerCamera = cameraPivotY.Find("Camera").gameObject.GetComponent<Camera>();
			// The third argument is the depth buffer size in bits.
			camTexture = new RenderTexture((int)(Screen.width * CommonScript.i.resolutionAspect), (int)(Screen.height * CommonScript.i.resolutionAspect), 8);
			playerCamera.targetTexture = camTexture;
			renderImage.color = Color.white;
			renderImage.texture = camTexture;

			// Width is fixed at 1280 UI units and height follows the screen aspect. For 1920x1080,
			// 1280 / 1.777… gives 720.
			renderImage.rectTransform.sizeDelta = new Vector2(1280, 1280 / ( (float)Screen.width / (float)Screen.height) );
		}
		else {
			renderImage.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Every lookup is by hierarchy path. If any of these objects is renamed or moved, Find returns
	/// null and later calls that use the field fail.
	/// </summary>
	void InitUI () {
		cameraPivotX = transform.Find("cameraPivotX");
		cameraPivotY = transform.Find("cameraPivotX/cameraPivotY");
		transform.Find("tk2dCamera/Anchor (LowerLeft)/MenuButtons").gameObject.SetActive(true);
		settings = transform.Find("tk2dCamera/Anchor (LowerCenter)/Settings").gameObject.GetComponent<AnimatedUI>();
		settingsBtn = transform.Find("tk2dCamera/Anchor (UpperLeft)/SettingsBtn").gameObject.GetComponent<AnimatedUI>();
		upgradeButtons = transform.Find("tk2dCamera/Anchor (LowerCenter)/UpgradeButtons");
		objNoMoney = transform.Find("tk2dCamera/Anchor (LowerCenter)/noMoney");
		menuButtons = transform.Find("tk2dCamera/Anchor (LowerLeft)/MenuButtons").gameObject.GetComponent<AnimatedUI>();
		tutorial = transform.Find("tk2dCamera/Anchor (LowerLeft)/tutorial_1").GetComponent<Tutorial>();
		btnBack = transform.Find("tk2dCamera/Anchor (LowerLeft)/BackButton").GetComponent<AnimatedUI>();
		btnRace = transform.Find("tk2dCamera/Anchor (LowerRight)/RaceButton").gameObject.GetComponent<AnimatedUI>();
		btnBuyCar = transform.Find("tk2dCamera/Anchor (LowerCenter)/BuyCarButton");
		btnCarPrice = transform.Find("tk2dCamera/Anchor (LowerCenter)/CarPrice");
		txtCarPrice = transform.Find("tk2dCamera/Anchor (LowerCenter)/CarPrice/Text").gameObject.GetComponent<tk2dTextMesh>();
		txtPlayerMoney = transform.Find("tk2dCamera/Anchor (UpperRight)/money/TextMesh").gameObject.GetComponent<tk2dTextMesh>();
		map = transform.Find("tk2dCamera/Anchor (MiddleCenter)/map");
		tutorialMapItem = map.Find("Easy").gameObject;
		tutorialMapItem2 = map.Find("Tier1").gameObject;
		infoTier = transform.Find("tk2dCamera/Anchor (LowerCenter)/TierInfo");
		infoQuickRace = transform.Find("tk2dCamera/Anchor (LowerCenter)/QuickRaceInfo");
		fadeAlpha = transform.Find("tk2dCamera/Anchor (MiddleCenter)/fade").gameObject.GetComponent<tk2dAlphaControl>();
		// Must run before the first Fade call in Awake.
		fadeAlpha.initLists();
		bottomBar = transform.Find("tk2dCamera/Anchor (LowerCenter)/bottomBar").gameObject.GetComponent<tk2dTiledSprite>();
		bottomBarBg = transform.Find("tk2dCamera/Anchor (LowerCenter)/bottomBar/bg").gameObject.GetComponent<tk2dSlicedSprite>();
		// Stretches the bottom bar and its background to the 1280-unit UI width while keeping
		// their heights.
		bottomBar.dimensions = new Vector2(1280, bottomBar.dimensions.y);
		bottomBarBg.dimensions = new Vector2(1280, bottomBarBg.dimensions.y);

		carStatController = transform.Find("tk2dCamera/Anchor (UpperLeft)/CarStats").gameObject.GetComponent<CarStatController>();
		txtCarTier = carStatController.transform.Find("TierTitle").gameObject.GetComponent<tk2dTextMesh>();
		paintController = transform.Find("tk2dCamera/Anchor (LowerLeft)/PaintButtons").gameObject.GetComponent<PaintController>();

		upgradeInfo = transform.Find("tk2dCamera/Anchor (UpperLeft)/UpgradeInfo").gameObject.GetComponent<AnimatedUI>();
		txtUpgradeInfo = upgradeInfo.transform.Find("text").gameObject.GetComponent<tk2dTextMesh>();
		nextCarBtn = transform.Find("tk2dCamera/Anchor (MiddleRight)/NextButton").gameObject;
		previousCarBtn = transform.Find("tk2dCamera/Anchor (MiddleLeft)/PreviousButton").gameObject;
		txtMusic = settings.transform.Find("btnMusic/ButtonGraphic/Text").gameObject.GetComponent<tk2dTextMesh>();
		txtSounds = settings.transform.Find("btnSounds/ButtonGraphic/Text").gameObject.GetComponent<tk2dTextMesh>();
		txtUnits = settings.transform.Find("btnUnits/ButtonGraphic/Text").gameObject.GetComponent<tk2dTextMesh>();
	}

	void LoadCar (int id) {
		Destroy(playerCar);
		carSpawn = transform.Find("CarSpawn");
		// Every car starts from the same DefaultCar prefab. LoadCarModel then fits the model for
		// the given id onto it.
		defaultCar = Resources.Load("Cars/DefaultCar", typeof(GameObject)) as GameObject;
		playerCar = Instantiate(defaultCar, carSpawn.transform.position, Quaternion.identity);
		carController = playerCar.GetComponent<MyCarController>();
		carController.LoadCarModel(id, false);
		playerCar.transform.parent = transform;
		carSetup = carController.carSetup;
		txtCarTier.text = LocalizationManager.i.GetText("CAR_TIER") + " " + carSetup.tier;
		CarData carData = CommonScript.i.carData[CommonScript.i.carSelected];
		// An owned car shows its saved paint. An unowned car is previewed in glossy paint with its
		// default color.
		if(carData.owned) {
			carController.SetColor(carData.colorType, carData.colorID);
		}
		else {
			carController.SetColor(ColorType.GLOSSY, carSetup.defaultColorID);
		}
		// Only the current screen's panel is refreshed. Menu, map and settings need nothing here.
		switch(mode) {
			case MODE_DEALER:
				UpdateDealerValues();
				carStatController.UpdateCarStats();
				break;
			case MODE_UPGRADE:
				UpdateUpgradeValues();
				carStatController.UpdateCarStats();
				break;
			case MODE_CUSTOMIZE:
				// Switches the palette type only when it differs from the saved one, then selects
				// the saved color.
				if(paintController.colorTypeSelected != CommonScript.i.carData[CommonScript.i.carSelected].colorType) {
					paintController.SelectColorType(CommonScript.i.carData[CommonScript.i.carSelected].colorType);
				}
				paintController.SelectColor(CommonScript.i.carData[CommonScript.i.carSelected].colorID);
				break;
		}		
	}

	/// <summary>
	/// Upgrade cost is the car's price times the factor stored for this upgrade and tier, truncated
	/// toward zero. A price of 10000 with a factor of 0.15 gives 1500.
	/// </summary>
	public int GetUpgradePrice (UPGRADE _upgrade, int _tier) {
		return (int)(carSetup.price * CommonScript.i.upgradePrice[_upgrade][_tier]);
	}

	void UpdateDealerValues () {
		
		// For an owned car, the price and buy button are hidden. For an unowned car, they are
		// shown with the formatted price.
		if(CommonScript.i.carData[CommonScript.i.carSelected].owned) {
			btnCarPrice.gameObject.SetActive(false);
			btnBuyCar.gameObject.SetActive(false);
		}
		else {
			btnCarPrice.gameObject.SetActive(true);
			btnBuyCar.gameObject.SetActive(true);
			txtCarPrice.text = CommonScript.i.GetMoneyString(carSetup.price);
		}
	}

	void UpdateUpgradeValues () {
		upgradeController.UpdateActionButtons();
	}

	void Update () {
		UpdateInput();
		UpdateCarRotation();
	}

	void UpdateInput () {
		// Escape quits the app from the main menu and acts like the back button on every other
		// screen.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if(mode == MODE_MENU) {
				Application.Quit();
			}
			else {
				BackClicked();
			}
		}
	}

	void UpdateCarRotation () {
		if(activeCameraRotation) {
			// Drag distance, as a fraction of the screen, becomes degrees: a full-width drag yaws
			// 200 and a full-height drag pitches 50. On a 1280-wide screen, a 64 px drag to the
			// right gives deltaX = 10.
			deltaX = -(lastTouchPos.x - GetTouchPos().x)/Screen.width * 200;
			deltaY = (lastTouchPos.y - GetTouchPos().y)/Screen.height * 50;
			cameraPivotX.Rotate(0, deltaX, 0);
			// Pitch is kept out of the band between 7 and 350 degrees (angles wrap at 360). If a
			// step would land inside the band, the angle snaps to 350 when moving down or 7 when
			// moving up. From z = 5 with deltaY = 4, the target 9 is inside, so z becomes 7. From
			// z = 2 with deltaY = -4, the target -2 is outside, so Rotate brings it to 358.
			if(deltaY < 0 && cameraPivotY.localEulerAngles.z + deltaY < 350 && cameraPivotY.localEulerAngles.z + deltaY > 7) {
				cameraPivotY.localEulerAngles = new Vector3(0, 0, 350);
			}
			else if(deltaY > 0 && cameraPivotY.localEulerAngles.z + deltaY < 350 && cameraPivotY.localEulerAngles.z + deltaY > 7) {
				cameraPivotY.localEulerAngles = new Vector3(0, 0, 7);
			}
			else {
				cameraPivotY.Rotate(0, 0, deltaY);
			}
			// The last drag step becomes the starting yaw speed for inertia after release.
			rotationSpeed = deltaX;
			lastTouchPos = GetTouchPos();
			rotationInactivity = 0;
		}
		else {
			rotationInactivity += Time.smoothDeltaTime;
			// After 10 idle seconds the camera spins by itself. The speed grows by 0.05 degrees
			// per second of frame time until it reaches 0.2 degrees per frame, which takes about 4
			// seconds from zero.
			if(rotationInactivity > 10) {
				if(rotationSpeed < 0.2f) {
					rotationSpeed += Time.deltaTime/20f;
				}
				cameraPivotX.Rotate(0, rotationSpeed, 0);
			}
			else if(rotationSpeed != 0) {
				// Inertia: the last drag step, clamped to ±5 degrees, eases to 0 over 3 seconds
				// through SmoothStep. After that, rotationSpeed stays 0 until the idle spin
				// starts.
				if(deltaX < -5) {
					deltaX = -5;
				}
				else if(deltaX > 5) {
					deltaX = 5;
				}
				rotationSpeed = Mathf.SmoothStep(deltaX, 0, rotationInactivity/3);
				cameraPivotX.Rotate(0, rotationSpeed, 0);
			}
		}
	}
		
	public void NextCar () {
		// In menu, upgrade and customize, only owned cars can be reached. On other screens every
		// car is shown, wrapping from the last index to 0; with 5 cars, index 4 goes to 0.
		if( (mode == MODE_MENU) || (mode == MODE_UPGRADE) || (mode == MODE_CUSTOMIZE) ) {
			NextOwnedCar();
		}
		else {
			CommonScript.i.carSelected++;
			if(CommonScript.i.carSelected >= CommonScript.i.carIDs.Length) {
				CommonScript.i.carSelected = 0;
			}
			LoadCar(CommonScript.i.carIDs[CommonScript.i.carSelected]);
		}
	}

	/// <summary>
	/// Steps forward with wraparound, skips cars whose carData is not owned, and loads the first
	/// owned car it reaches.
	/// </summary>
	public void NextOwnedCar () {
		CommonScript.i.carSelected++;
		if(CommonScript.i.carSelected >= CommonScript.i.carIDs.Length) {
			CommonScript.i.carSelected = 0;
		}
		while(!CommonScript.i.carData[CommonScript.i.carSelected].owned) {
			CommonScript.i.carSelected++;
			if(CommonScript.i.carSelected >= CommonScript.i.carIDs.Length) {
				CommonScript.i.carSelected = 0;
			}
		}
		LoadCar(CommonScript.i.carIDs[CommonScript.i.carSelected]);
	}

	public void PreviousCar () {
		// Same split as NextCar, moving backward; the all-cars branch wraps from index 0 to the
		// last index.
		if( (mode == MODE_MENU) || (mode == MODE_UPGRADE) || (mode == MODE_CUSTOMIZE) ) {
			PreviousOwnedCar();
		}
		else {

			CommonScript.i.carSelected--;
			if(CommonScript.i.carSelected < 0) {
				CommonScript.i.carSelected = CommonScript.i.carIDs.Length - 1;
			}
			LoadCar(CommonScript.i.carIDs[CommonScript.i.carSelected]);
		}
	}

	/// <summary>
	/// Mirror of NextOwnedCar: steps backward with wraparound until it reaches an owned car.
	/// </summary>
	public void PreviousOwnedCar () {
		CommonScript.i.carSelected--;
		if(CommonScript.i.carSelected < 0) {
			CommonScript.i.carSelected = CommonScript.i.carIDs.Length - 1;
		}
		while(!CommonScript.i.carData[CommonScript.i.carSelected].owned) {
			CommonScript.i.carSelected--;
			if(CommonScript.i.carSelected < 0) {
				CommonScript.i.carSelected = CommonScript.i.carIDs.Length - 1;
			}
		}
		LoadCar(CommonScript.i.carIDs[CommonScript.i.carSelected]);
	}

	public void StartGame() {
		// From the menu, the race button opens the map, advancing a tutorial step where the saved
		// flags call for it. From any other screen it fades out and loads the race.
		if(mode == MODE_MENU) {
			if(!CommonScript.i.SaveGetBool("tutorialCompleted1")) {
				// Only when the first tutorial is showing: it is hidden, then shown again on the
				// right side pointing at the map's Easy item.
				if(tutorial.gameObject.activeInHierarchy) {
					tutorial.gameObject.SetActive(false);
					tutorial.ShowTutorial(Tutorial.RIGHT, LocalizationManager.i.GetText("TUTORIAL_2"), tutorialMapItem);
				}
			}
			else if(!CommonScript.i.SaveGetBool("tutorialCompleted3")) {
				tutorial.ShowTutorial(Tutorial.RIGHT, LocalizationManager.i.GetText("TUTORIAL_5"), tutorialMapItem2);
			}
			ModeMap();
		}
		else {
			StartCoroutine(HideAndLoadGame());
		}
	}

	public void StartGame12() {
		// Sets the race length before fading into the race.
		CommonScript.i.raceLength = RaceLength.RACE_1_2;
		StartCoroutine(HideAndLoadGame());
	}

	public void StartGame14() {
		CommonScript.i.raceLength = RaceLength.RACE_1_4;
		StartCoroutine(HideAndLoadGame());
	}

	public IEnumerator HideAndLoadGame() {
		// Waits for the overlay to fade to opaque over 0.3 s, pins its alpha at 1 so the screen
		// stays covered, then asks CommonScript to load the race.
		yield return StartCoroutine(fadeAlpha.Fade(0, 1, 0.3f));
		fadeAlpha.setAlpha(1);
		CommonScript.i.LoadGame();
	}

	public void DealerClicked() {
		// The click is ignored while CommonScript reports an active animation, so screens don't
		// switch mid-transition. Upgrade, customize and back clicks follow the same rule.
		if(CommonScript.i.activeAnimation) {
			return;
		}
		ModeDealer();
	}

	public void UpgradeClicked() {
		if(CommonScript.i.activeAnimation) {
			return;
		}
		ModeUpgrade();
	}

	public void CustomizeClicked () {
		if(CommonScript.i.activeAnimation) {
			return;
		}
		ModeCustomize();
	}

	public void BackClicked () {
		if(CommonScript.i.activeAnimation) {
			return;
		}
		switch(mode) {
			case MODE_DEALER:
				// Leaving the dealer also restores the last owned car if an unowned one is on
				// display.
				ModeMenu();
				LoadLastOwned();
				break;
			case MODE_UPGRADE:
				ModeMenu();
				break;
			case MODE_MAP:
				// On the map, the first back press closes any open race info and the race button.
				// Only a back press with no info open returns to the menu.
				if( infoTier.gameObject.activeInHierarchy || infoQuickRace.gameObject.activeInHierarchy ) {
					if(infoQuickRace.gameObject.activeInHierarchy) {
						infoQuickRace.gameObject.GetComponent<AnimatedUI>().Hide();
					}
					if(infoTier.gameObject.activeInHierarchy) {
						infoTier.gameObject.GetComponent<AnimatedUI>().Hide();
					}
					if(btnRace.gameObject.activeInHierarchy) {
						btnRace.Hide();
					}
				}
				else {
					ModeMenu();
				}
				break;
			case MODE_SETTINGS:
				if(settings.gameObject.activeInHierarchy) {
					settings.Hide();
				}
				ModeMenu();
				break;
			case MODE_CUSTOMIZE:
				paintController.animatedUI.Hide();
				paintController.HideAllPaletts();
				// Leaving customize drops the previewed paint and reapplies the car's saved color.
				carController.SetColor(CommonScript.i.carData[CommonScript.i.carSelected].colorType, CommonScript.i.carData[CommonScript.i.carSelected].colorID);
				ModeMenu();
				break;
		}
	}

	public void BuyCarClicked () {
		BuyCar();
	}

	void LoadLastOwned () {
		// If the dealer was left on an unowned car, reloads the car stored in lastSelected so the
		// menu shows that car instead.
		if(!CommonScript.i.carData[CommonScript.i.carSelected].owned) {
			CommonScript.i.carSelected = lastSelected;
			LoadCar(CommonScript.i.carIDs[CommonScript.i.carSelected]);
		}
	}

	void BuyCar () {
		// A purchase needs money at least equal to the price. The car becomes owned with glossy
		// default paint and becomes lastSelected, so leaving the dealer keeps it. Player data and
		// car data are both saved.
		if(CommonScript.i.playerMoney >= carSetup.price) {
			CommonScript.i.playSound(sndBuyCar, 1);
			CommonScript.i.playerMoney -= carSetup.price;
			CommonScript.i.carData[CommonScript.i.carSelected].owned = true;
			CommonScript.i.carData[CommonScript.i.carSelected].colorType = ColorType.GLOSSY;
			CommonScript.i.carData[CommonScript.i.carSelected].colorID = carSetup.defaultColorID;
			lastSelected = CommonScript.i.carSelected;
			UpdateDealerValues();
			UpdateMoney();
			CommonScript.i.SavePlayerData();
			CommonScript.i.SaveCar();
		}
		else {
			// Shows the not-enough-money popup, which CloseNoMoney hides.
			objNoMoney.gameObject.SetActive(true);
			Debug.Log ("NOT ENOUGH MONEY");
		}
	}

	void ModeDealer () {
		mode = MODE_DEALER;
		// Remembers the current car so BackClicked can return to it.
		lastSelected = CommonScript.i.carSelected;

		CheckCarSwitchButtons();

		btnBack.gameObject.SetActive(true);
		btnBuyCar.gameObject.SetActive(true);
		btnCarPrice.gameObject.SetActive(true);
		carStatController.gameObject.SetActive(true);
		if(menuButtons.gameObject.activeInHierarchy) {
			menuButtons.Hide();
		}
		if(btnRace.gameObject.activeInHierarchy) {
			btnRace.Hide();
		}
		if(settingsBtn.gameObject.activeInHierarchy) {
			settingsBtn.Hide();
		}

		// Corrects the price and buy-button visibility for the current car, since both were just
		// shown unconditionally.
		UpdateDealerValues();

	}

	void ModeSettings () {
		mode = MODE_SETTINGS;
		txtUnits.text = LocalizationManager.i.GetText("UNITS") + ": " + (CommonScript.i.kmh ? "km/h" : "mph");
		settings.gameObject.SetActive(true);
		btnBack.gameObject.SetActive(true);
		if(menuButtons.gameObject.activeInHierarchy) {
			menuButtons.Hide();
		}
		if(btnRace.gameObject.activeInHierarchy) {
			btnRace.Hide();
		}
	}

	public void UpdateMoney() {
		txtPlayerMoney.text = CommonScript.i.GetMoneyString(CommonScript.i.playerMoney);
	}

	void ModeMenu () {
		// Shows the menu, race and settings buttons and hides the dealer controls and map. Each
		// other panel is hidden with its animation only if it is active.
		mode = MODE_MENU;		
		CheckCarSwitchButtons();
		menuButtons.gameObject.SetActive(true);
		btnRace.gameObject.SetActive(true);
		settingsBtn.gameObject.SetActive(true);
		if(btnBack.gameObject.activeInHierarchy) {
			btnBack.Hide();
		}
		btnBuyCar.gameObject.SetActive(false);
		btnCarPrice.gameObject.SetActive(false);
		if(carStatController.gameObject.activeInHierarchy) {
			carStatController.animatedUI.Hide();
		}
		if(upgradeButtons.gameObject.activeInHierarchy) {
			upgradeController.animatedUI.Hide();
		}
		if(upgradeInfo.gameObject.activeInHierarchy) {
			upgradeInfo.Hide();
		}
		map.gameObject.SetActive(false);
	}

	void ModeUpgrade () {
		mode = MODE_UPGRADE;
		upgradeButtons.gameObject.SetActive(true);
		btnBack.gameObject.SetActive(true);
		carStatController.gameObject.SetActive(true);
		upgradeInfo.gameObject.SetActive(true);
		if(menuButtons.gameObject.activeInHierarchy) {
			menuButtons.Hide();
		}
		if(btnRace.gameObject.activeInHierarchy) {
			btnRace.Hide();
		}
		if(settingsBtn.gameObject.activeInHierarchy) {
			settingsBtn.Hide();
		}
		// During the second tutorial the nitro upgrade is preselected; otherwise the engine
		// upgrade is.
		if(!CommonScript.i.SaveGetBool("tutorialCompleted2")) {
			upgradeController.SelectUpgrade(UPGRADE.NITRO);
		}
		else {
			upgradeController.SelectUpgrade(UPGRADE.ENGINE);
		}
		upgradeController.UpdateActionButtons();
	}

	void ModeCustomize () {
		mode = MODE_CUSTOMIZE;
		paintController.gameObject.SetActive(true);
		btnBack.gameObject.SetActive(true);
		if(menuButtons.gameObject.activeInHierarchy) {
			menuButtons.Hide();
		}
		if(btnRace.gameObject.activeInHierarchy) {
			btnRace.Hide();
		}
		if(settingsBtn.gameObject.activeInHierarchy) {
			settingsBtn.Hide();
		}
	}

	void ModeMap () {
		mode = MODE_MAP;
		// The back button appears only once tutorial flags 1 and 3 are both saved. The race button
		// stays hidden until ShowRaceInfo picks a race.
		if(CommonScript.i.SaveGetBool("tutorialCompleted1") && CommonScript.i.SaveGetBool("tutorialCompleted3")) {
			btnBack.gameObject.SetActive(true);
		}
		btnRace.gameObject.SetActive(false);

		map.gameObject.SetActive(true);
		if(menuButtons.gameObject.activeInHierarchy) {
			menuButtons.Hide();
		}
		if(settingsBtn.gameObject.activeInHierarchy) {
			settingsBtn.Hide();
		}
	}

	public void CameraRotationClicked () {
		activeCameraRotation = true;
		// Starts the drag from the current touch, so the first frame's delta is zero.
		lastTouchPos = GetTouchPos();
	}

	Vector2 GetTouchPos () {
		// Only the first touch is read. It returns (0,0) when no finger is down.
		if(Input.touchCount > 0) {
			return Input.touches[0].position;
		}
		return Vector2.zero;
	}

	public void CameraRotationReleased () {
		activeCameraRotation = false;
	}

	public void ShowRaceInfo () {
		// Shows the info panel for the chosen race type and brings back the race button. In map
		// mode, pressing that button runs StartGame's loading branch.
		if(CommonScript.i.raceType == RaceType.TIER) {
			infoTier.gameObject.SetActive(true);
		}
		else {
			infoQuickRace.gameObject.SetActive(true);
		}
		btnRace.gameObject.SetActive(true);
	}

	void CheckCarSwitchButtons () {
		// The dealer always shows the arrows because it browses unowned cars too.
		if( CommonScript.i.GetOwnedCars() == 1 && mode != MODE_DEALER) {
			nextCarBtn.SetActive(false);
			previousCarBtn.SetActive(false);
		}
		else {
			nextCarBtn.SetActive(true);
			previousCarBtn.SetActive(true);
		}
	}

	public void Settings () {
		ModeSettings ();
	}

	public void SetPauseButtons () {
		// Builds the localized music and sounds labels, with ON or OFF taken from the current
		// flags. Called at startup and after each toggle.
		string musText = LocalizationManager.i.GetText("MUSIC") + ": " + (CommonScript.i.music ? LocalizationManager.i.GetText("ON") : LocalizationManager.i.GetText("OFF") );
		string soundsText = LocalizationManager.i.GetText("SOUNDS") + ": " + (CommonScript.i.sounds ? LocalizationManager.i.GetText("ON") : LocalizationManager.i.GetText("OFF") );
		settings.transform.Find("btnSounds/ButtonGraphic/Text").gameObject.GetComponent<tk2dTextMesh>().text = soundsText;
		settings.transform.Find("btnMusic/ButtonGraphic/Text").gameObject.GetComponent<tk2dTextMesh>().text = musText;	
	}

	public void ChangeMusic () {
		CommonScript.i.music = !CommonScript.i.music;
		SetPauseButtons();
		// Toggling music sets audioSource[0] to volume 0.3 when on and 0 when off.
		if(CommonScript.i.music) {
			CommonScript.i.audioSource[0].volume = 0.3f;
		}
		else {
			CommonScript.i.audioSource[0].volume = 0;
		}
		// Each toggle is saved immediately.
		CommonScript.i.SaveSettings();
	}

	public void ChangeSounds () {
		CommonScript.i.sounds = !CommonScript.i.sounds;
		SetPauseButtons();
		CommonScript.i.SaveSettings();
	}

	public void ChangeUnits () {
		CommonScript.i.kmh = !CommonScript.i.kmh;
		// Uses the same label format as ModeSettings.
		txtUnits.text = LocalizationManager.i.GetText("UNITS") + ": " + (CommonScript.i.kmh ? "km/h" : "mph");
		CommonScript.i.SaveSettings();
	}

	public void CloseNoMoney () {
		objNoMoney.gameObject.SetActive(false);
	}
}
