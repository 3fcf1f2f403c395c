using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game's shared state, on an object of the loading scene that is kept across scenes. Awake
/// reads the saved game; the Save methods write it back through PlayerPrefs.
/// </summary>
public class CommonScript : MonoBehaviour {

	public static CommonScript i;

	public int[] carIDs;
	public Color[] glossyColors;
	public Color[] satinColors;
	public Color[] neonColors;
	public Gradient[] polarizedColors;
	// One opponent name per career race.
	public string[] enemyName;
	public CareerConfig careerConfig;
	// 0 music, 1 sounds
	public AudioSource[] audioSource;
	public QUALITY quality = QUALITY.HIGH;
	public float groundPos;
	public float resolutionAspect = 1f;

	// Each part's five tier prices as shares of the car's price.
	[HideInInspector] public Dictionary<UPGRADE, float[]> upgradePrice = new Dictionary<UPGRADE, float[]>();
	[HideInInspector] public CarData[] carData;
	[HideInInspector] public int carSelected;
	[HideInInspector] public int playerMoney;
	[HideInInspector] public int careerProgress;
	[HideInInspector] public RaceType raceType;
	[HideInInspector] public int raceTier = 1;
	[HideInInspector] public RaceLength raceLength;
	[HideInInspector] public bool music;
	[HideInInspector] public bool sounds;
	[HideInInspector] public bool kmh;
	[HideInInspector] public bool activeAnimation;
	[HideInInspector] public Garage garageScript;
	[HideInInspector] public Game gameScript;

	// A new player can pay for the nitro upgrade that the tutorial asks for.
	const int START_MONEY = 1000;

	void Awake () {
		if(i != null && i != this) {
			Destroy(gameObject);
			return;
		}
		i = this;
		DontDestroyOnLoad(gameObject);
		// ENGINE, GEARBOX, NITRO, TYRES, WEIGHT: the first tier's share, the later tiers rise from it.
		float[] firstShare = {0.1f, 0.08f, 0.05f, 0.06f, 0.07f};
		foreach(UPGRADE upgrade in Enum.GetValues(typeof(UPGRADE))) {
			float share = firstShare[(int)upgrade];
			upgradePrice[upgrade] = new float[] {share, share * 1.5f, share * 2f, share * 3f, share * 4f};
		}
		LoadData();
		audioSource[0].volume = music ? 0.3f : 0;
		audioSource[0].Play();
	}

	void LoadData () {
		playerMoney = PlayerPrefs.GetInt("playerMoney", START_MONEY);
		careerProgress = PlayerPrefs.GetInt("careerProgress", 0);
		carSelected = PlayerPrefs.GetInt("carSelected", 0);
		music = PlayerPrefs.GetInt("music", 1) == 1;
		sounds = PlayerPrefs.GetInt("sounds", 1) == 1;
		kmh = PlayerPrefs.GetInt("kmh", 1) == 1;
		carData = new CarData[carIDs.Length];
		for(int c = 0; c < carIDs.Length; c++) {
			carData[c] = new CarData();
			carData[c].id = carIDs[c];
			carData[c].owned = PlayerPrefs.GetInt("car" + c + "_owned", c == 0 ? 1 : 0) == 1;
			carData[c].colorType = (ColorType)PlayerPrefs.GetInt("car" + c + "_colorType", 0);
			carData[c].colorID = PlayerPrefs.GetInt("car" + c + "_colorID", 0);
			foreach(UPGRADE upgrade in Enum.GetValues(typeof(UPGRADE))) {
				// One digit per tier: a new car can buy the first tier, the others are locked.
				string states = PlayerPrefs.GetString("car" + c + "_" + upgrade, "10000");
				for(int t = 0; t < states.Length; t++) {
					carData[c].upgrade[upgrade][t] = (UPGRADE_STATE)(states[t] - '0');
				}
			}
		}
	}

	public void SavePlayerData () {
		PlayerPrefs.SetInt("playerMoney", playerMoney);
		PlayerPrefs.SetInt("careerProgress", careerProgress);
		PlayerPrefs.SetInt("carSelected", carSelected);
		PlayerPrefs.Save();
	}

	public void SaveCar () {
		SaveCar(carSelected);
	}

	public void SaveCar (int index) {
		PlayerPrefs.SetInt("car" + index + "_owned", carData[index].owned ? 1 : 0);
		PlayerPrefs.SetInt("car" + index + "_colorType", (int)carData[index].colorType);
		PlayerPrefs.SetInt("car" + index + "_colorID", carData[index].colorID);
		foreach(KeyValuePair<UPGRADE, UPGRADE_STATE[]> upgrade in carData[index].upgrade) {
			string states = "";
			foreach(UPGRADE_STATE state in upgrade.Value) {
				states += (int)state;
			}
			PlayerPrefs.SetString("car" + index + "_" + upgrade.Key, states);
		}
		PlayerPrefs.Save();
	}

	public void SaveSettings () {
		SaveSetBool("music", music);
		SaveSetBool("sounds", sounds);
		SaveSetBool("kmh", kmh);
	}

	public bool SaveGetBool (string key) {
		return PlayerPrefs.GetInt(key, 0) == 1;
	}

	public void SaveSetBool (string key, bool value) {
		PlayerPrefs.SetInt(key, value ? 1 : 0);
		PlayerPrefs.Save();
	}

	public string GetMoneyString (int money) {
		return "$" + money.ToString("N0", CultureInfo.InvariantCulture);
	}

	public int GetOwnedCars () {
		int owned = 0;
		foreach(CarData car in carData) {
			if(car.owned) {
				owned++;
			}
		}
		return owned;
	}

	public void playSound (AudioClip clip, float volume) {
		if(sounds) {
			audioSource[1].PlayOneShot(clip, volume);
		}
	}

	public void LoadGame () {
		SceneManager.LoadScene("race");
	}

	/// <summary>
	/// The car's stat with its equipped upgrades. Each upgrade level adds 10% of the base to POWER
	/// and GRIP and takes 10% off SHIFTING and WEIGHT. A tier of 0 or more stands in for the equipped
	/// tier of the part named by upgrade (the preview); -1 keeps the equipped one.
	/// </summary>
	public float GetStatValue (CarSetup carSetup, CarData carData, STAT stat, UPGRADE upgrade, int tier) {
		float baseValue;
		UPGRADE[] parts;
		switch(stat) {
			case STAT.POWER:
				baseValue = carSetup._maxEngineTorque;
				parts = new UPGRADE[] {UPGRADE.ENGINE, UPGRADE.NITRO};
				break;
			case STAT.SHIFTING:
				baseValue = carSetup._shiftingDelay;
				parts = new UPGRADE[] {UPGRADE.GEARBOX};
				break;
			case STAT.GRIP:
				baseValue = carSetup._grip;
				parts = new UPGRADE[] {UPGRADE.TYRES};
				break;
			default:
				baseValue = carSetup._mass;
				parts = new UPGRADE[] {UPGRADE.WEIGHT};
				break;
		}
		int level = 0;
		foreach(UPGRADE part in parts) {
			if(part == upgrade && tier >= 0) {
				level += tier + 1;
			}
			else {
				level += Array.IndexOf(carData.upgrade[part], UPGRADE_STATE.EQUIPPED) + 1;
			}
		}
		if(stat == STAT.POWER || stat == STAT.GRIP) {
			return baseValue * (1 + 0.1f * level);
		}
		return baseValue * (1 - 0.1f * level);
	}
}
