/*
 * Runs a drag race. Awake spawns the player's car and an opponent from the DefaultCar prefab,
 * applies upgrade stats and makes the opponent an AI. Start's countdown then launches the opponent
 * and starts timing. Update adds frame time to each unfinished car, marks it finished when its
 * distance reaches the race length, and records the player's two acceleration times. Once both
 * cars finish, it copies the figures into Result. CommonScript.i supplies the selected car, race
 * settings and stat formulas, and stores the tutorial flags.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The race scene's controller: spawns the player's car and an AI car of the same model, launches
/// the AI after a countdown, times both over the race length and shows the result.
/// </summary>
public class Game : MonoBehaviour {

	public Transform playerSpawn;
	public Transform enemySpawn;
	public CameraFollowTransform cameraFollow;
	public Result result;
	public float countdown = 2f;

	[HideInInspector] public MyCarController playerScript;

	Engine player;
	Engine enemy;
	float raceDistance;
	bool started;
	float acc1;
	float acc2;

	void Awake () {
		CommonScript.i.gameScript = this;
		CarData carData = CommonScript.i.carData[CommonScript.i.carSelected];
		playerScript = SpawnCar("Player", playerSpawn, carData);
		playerScript.SetColor(carData.colorType, carData.colorID);
		// The opponent drives the same model with no upgrades, in its default paint.
		MyCarController enemyScript = SpawnCar("Opponent", enemySpawn, new CarData());
		enemyScript.SetColor(ColorType.GLOSSY, enemyScript.carSetup.defaultColorID);
		player = playerScript.GetComponent<Engine>();
		enemy = enemyScript.GetComponent<Engine>();
		enemy.AI = true;
		// Race tier 1 gives EASY, tier 2 gives MEDIUM, and any other tier gives HARD.
		enemy.AIDifficulty = CommonScript.i.raceTier == 1 ? Difficulty.EASY : CommonScript.i.raceTier == 2 ? Difficulty.MEDIUM : Difficulty.HARD;
		enemy.autoGas = true;
		enemy.automaticGearbox = true;
		player.InitGameFeatures();
		enemy.InitGameFeatures();
		cameraFollow.target = playerScript.transform;
		// A quarter-mile race needs a distance of mile * 0.25; a half-mile race needs mile * 0.5.
		raceDistance = player.mile * (CommonScript.i.raceLength == RaceLength.RACE_1_4 ? 0.25f : 0.5f);
	}

	MyCarController SpawnCar (string carName, Transform spawn, CarData carData) {
		GameObject car = Instantiate(Resources.Load("Cars/DefaultCar", typeof(GameObject)) as GameObject, spawn.position, Quaternion.identity);
		car.name = carName;
		MyCarController controller = car.GetComponent<MyCarController>();
		// Both cars load the player's selected model, so the opponent differs only in upgrades and
		// paint.
		controller.LoadCarModel(CommonScript.i.carIDs[CommonScript.i.carSelected], true);
		CarSetup carSetup = controller.carSetup;
		Engine engine = car.GetComponent<Engine>();
		// Power and grip are applied as ratios to the base. Two engine levels make GetStatValue
		// return torque * 1.2, so upgradedHP = HP * 1.2. Shifting and weight are used as returned.
		// Tier -1 means the equipped tiers are used.
		engine.upgradedHP = engine.HP * CommonScript.i.GetStatValue(carSetup, carData, STAT.POWER, UPGRADE.ENGINE, -1) / carSetup._maxEngineTorque;
		engine.upgradedGearboxSpeed = CommonScript.i.GetStatValue(carSetup, carData, STAT.SHIFTING, UPGRADE.GEARBOX, -1);
		engine.upgradedGrip = engine.tractionTreshold * CommonScript.i.GetStatValue(carSetup, carData, STAT.GRIP, UPGRADE.TYRES, -1) / carSetup._grip;
		engine.upgradedMass = CommonScript.i.GetStatValue(carSetup, carData, STAT.WEIGHT, UPGRADE.WEIGHT, -1);
		return controller;
	}

	void Start () {
		StartCoroutine(Countdown());
	}

	IEnumerator Countdown () {
		yield return new WaitForSeconds(countdown);
		// Only the opponent is put into gear here.
		enemy.GearUp();
		started = true;
	}

	void Update () {
		if(!started) {
			return;
		}
		UpdateCar(player);
		UpdateCar(enemy);
		// 100 and 160 km/h, or 60 and 100 mph; Engine's kph is always km/h.
		if(acc1 == 0 && player.kph >= (CommonScript.i.kmh ? 100f : 96.56f)) {
			// acc1 stays 0 until it is reached, so each time is recorded once.
			acc1 = player.raceTime;
		}
		if(acc2 == 0 && player.kph >= (CommonScript.i.kmh ? 160f : 160.93f)) {
			acc2 = player.raceTime;
		}
		if(player.finished && enemy.finished && !result.gameObject.activeSelf) {
			ShowResult();
		}
	}

	void UpdateCar (Engine car) {
		if(car.finished) {
			return;
		}
		car.raceTime += Time.deltaTime;
		if(car.distance >= raceDistance) {
			// Taking overshoot / velocity back off the time gives the moment of crossing.
			// Overshooting by 2 at velo 40 removes 0.05 s.
			car.finished = true;
			// The line was crossed during this frame.
			car.raceTime -= (car.distance - raceDistance) / car.velo;
		}
	}

	void ShowResult () {
		result.playerTime = player.raceTime;
		result.enemyTime = enemy.raceTime;
		result.maxSpeed = player.maxSpeed;
		result.acc1 = acc1;
		result.acc2 = acc2;
		result.perfectShifts = player.perfectShiftCount;
		result.totalShifts = player.shiftCount;
		// Only a launch bonus of exactly 50 counts as a perfect start.
		result.perfectStart = player.launchBonus == 50;
		CommonScript.i.SaveSetBool("tutorialCompleted1", true);
		if(CommonScript.i.raceType == RaceType.TIER) {
			CommonScript.i.SaveSetBool("tutorialCompleted3", true);
		}
		result.gameObject.SetActive(true);
	}
}
