/*
 * Simulates a drag-race car's straight-line motion each frame and writes the resulting speed into
 * the forward (z) velocity of the RearWheelDrive rigidbody. Update runs a fixed order: optional
 * automatic shifting, gear ratio lookup, nitro countdown, input resolution, drive force, then
 * engine and physics integration. Because of that order, force uses the previous frame's torque
 * and speed uses the previous frame's acceleration. Engine speed is held in an internal unit where
 * ValueToRPM(v) = v*500-500, and shift timing is judged as rpm divided by rpmValue. ChangeGear
 * coroutines share changingGear and bonusValue with the input and force code, so shifting cuts
 * throttle and a poor upshift both slows the next shift and lowers force.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

public class Engine : MonoBehaviour
{
    public Color baseColor;
    public Color glossColor;
    public Color glossColor2;
    public float shinese;
    public float matt;
    /// <summary>
    /// Bude hrac ridit auto alebo to bude robit AI?
    /// </summary>
    public bool AI;
    /// <summary>
    /// Cena auta v centoch
    /// </summary>
    public int price = 1000;

    public float force;
    public float velo;
    public float mass;
    public float torque;
    public float resist;
    public float drag;
    /// <summary>
    /// Index n-1 holds the ratio for gear n, so the list length is the number of forward gears;
    /// gear 0 is neutral.
    /// </summary>
    public List<float> gearRatio;

    public Drive drive;

    /// <summary>
    /// Ratio of the gear currently engaged, refreshed by SetXG every frame; 0 in neutral, which
    /// makes both rpm and drive force zero.
    /// </summary>
    public float xG;
    public int currentGear = 0;

    bool throttle;
    bool brake;

    public float wheel_r = 0.34f;
    public float kph;

    float speed1Time;

    AudioSource[] audio;

    public bool automaticGearbox;

    public float acc = 4f;
    /// <summary>
    /// Engine speed in the internal unit, not real rpm: a value v means v*500-500 rpm, so 3 means
    /// 1000 rpm.
    /// </summary>
    public float rpm = 3f;
    public float xD = 3.44f;

    public float maxRPM = 7800f;

    //Chci aby se kolo protocilo (tzn nemusi aplikovat stejnou silu na oba hnaci kola)
    bool tractionActive;
    public float tractionTreshold = 2.5f;
    float tractionInactiveDuration;

    float smoothRPM;

    float accTime;

    public float gearboxSpeed = 0.5f;

    int SND_ENGINE;
    int SND_HIGH_RPM = 1;
    int SND_SKID = 2;
    int SND_LIMITTER = 3;

    public float HP = 60f;

    public float distance;

    /// <summary>
    /// Limiter in the internal unit, set in ResetValues: with maxRPM 7800 it is (7800+500)/500 =
    /// 16.6, and it is the divisor for every rpm progress check.
    /// </summary>
    public float rpmValue;

    public float laneScale = 1f;

    public bool autoGas = false;

    List<ParticleSystem> smoke;

    [HideInInspector] public bool finished;

    [HideInInspector] public float maxSpeed = 0;

    public bool showMaterials;
    public bool showEngine;
    public bool showUpgrades;

    [HideInInspector] public string accTime1 = "---";
    [HideInInspector] public string accTime2 = "---";

    public float mile = 1609.344f;

    public float ratio = 1f;

    public float linear = 1f;

    public float length1;
    public float length2;
    public float length3;

    public bool recalculateGears;

    public Difficulty AIDifficulty = Difficulty.EASY;

    /// <summary>
    /// Multiplier left by the last upshift (0.3, 0.7, 1.2 or 2). It scales both gearbox wait phases
    /// and a force penalty, and Update lowers it by 0.1 per second while it is above zero.
    /// </summary>
    float bonusValue = 0f;

    public float perfectShift = 0.8f;

    public float perfectRange = 0.1f;

    public float goodRange = 0.1f;

    public float badRange = 0.1f;

    float shiftPrecision;

    GameObject nitroObj;

    float startPrecission;

    RearWheelDrive driveScript;

    float hardRange;

    public float engineUpgradePercent = 0.1f;
    public float gearboxUpgradePercent = 0.1f;
    public float gripUpgradePercent = 0.1f;

    bool nitroActive;

    float nitroDuration;

    float nitroPower;

    float AINitroStartRpm;

    int AINitroStartGear;

    float lastKph;

    /// <summary>
    /// Raw button states set by the public press and release methods; UpdateInput copies them into
    /// throttle and brake and then overrides them.
    /// </summary>
    bool throttlePressed;

    bool brakePressed;

    /// <summary>
    /// True for the whole ChangeGear coroutine. While set, throttle is forced off, further shifts
    /// are refused and the minimum-acceleration floor is lifted.
    /// </summary>
    bool changingGear;

    [HideInInspector] public int launchBonus = 0;

    public bool menu = true;

    private float easyRange = 0.2f;

    private float mediumRange = 0.15f;

    private float perfectStart = 0.7f;

    private float perfectStartRange = 0.2f;

    private float goodStartRange = 0.2f;

    #region Upgrade settings

    public float upgradedHP;
    public float upgradedMass;

    public float upgradedGearboxSpeed;

    public float upgradedGrip;


    public int upgradedHPLevel;

    public int upgradedMassLevel;

    public int upgradedNitroLevel;

    public int upgradedGearboxSpeedLevel;

    public int upgradedGripLevel;

    #endregion

    #region Statistic

    [HideInInspector] public float raceTime;

    [HideInInspector] public int shiftCount;
    [HideInInspector] public int perfectShiftCount;

    [HideInInspector] public int goodShiftCount;

    #endregion

    void Awake()
    {
        // The rigidbody of this component is what Update drives, so RearWheelDrive must be on the
        // same GameObject.
        driveScript = GetComponent<RearWheelDrive>();
        Application.targetFrameRate = 60;

        ResetValues();



        automaticGearbox = false;

        // Upgraded stats start as copies of the base values; physics reads the upgraded ones,
        // while nitro still adds 30% of the base HP.
        upgradedHP = HP;

        upgradedGearboxSpeed = gearboxSpeed;

        nitroPower = 0;

        nitroPower /= 10;
        upgradedGrip = tractionTreshold;

        upgradedMass = mass;
    }
    public void InitGameFeatures()
    {
        SetXG();

        // Only AI cars get a random start precision, its spread narrowing from ±0.05 (EASY) to
        // ±0.01 (HARD), plus a random nitro start point.
        if (AI)
        {
            if (AIDifficulty == Difficulty.HARD)
                startPrecission = Random.Range(-0.01f, 0.01f);
            else if (AIDifficulty == Difficulty.MEDIUM)
                startPrecission = Random.Range(-0.03f, 0.03f);
            else if (AIDifficulty == Difficulty.EASY)
                startPrecission = Random.Range(-0.05f, 0.05f);

            AINitroStartGear = Random.Range(3, 4);
            AINitroStartRpm = Random.Range(0.5f, 0.85f);
        }
    }

    void UpdateInput()
    {
        // Auto gas holds the throttle button down for good, since ThrottlePress and
        // ThrottleRelease do nothing while autoGas is set.
        if (autoGas)
        {
            throttlePressed = true;
        }

        throttle = throttlePressed;
        brake = brakePressed;

        //Automatic engine stop after finish
        if (finished)
        {
            throttle = false;
            brake = true;
            return;
        }

        //Cant press gas until you change gear
        if (changingGear)
        {
            throttle = false;
            return;
        }

        if (AI)
        {
            return;
        }
    }

    void SetXG()
    {
        // Gear n reads gearRatio[n-1]; any gear above the list length would throw, which GearUp
        // and the automatic gearbox prevent by checking the count.
        if (currentGear > 0) xG = gearRatio[currentGear - 1];
        else xG = 0f;
    }

    void UpdateEngine()
    {
        //Not in gear - engine and car dont move
        if (currentGear == 0)
        {
            UpdateStartRPM();
            return;
        }

        // Rpm follows wheel speed first, and velocity is then integrated with acc from the
        // previous frame's CalculatePhysicValues call.
        CalculateRPM();

        if (rpm < 1.5f)
            rpm = 1.5f + Random.Range(-1f, 1f) / 10f;

        // Over the limiter, rpm jitters around rpmValue and only negative acceleration is still
        // applied, so the car cannot gain speed until it shifts up.
        if (ValueToRPM(rpm) > maxRPM)
        {
            rpm = rpmValue + Random.Range(-1f, 1f) / 10f;

            if (acc < 0)
            {
                velo += acc * 0.1f;
            }
        }
        else
        {
            velo += acc * 0.1f;
        }

        CalculatePhysicValues(Time.deltaTime);

        UpdateTractionControl(Time.deltaTime);

        // Speed is floored at zero so braking never reverses the car.
        if (velo + (acc * 0.1f) < 0f) velo = 0;

        kph = velo * 3.6f;

        distance += velo * Time.deltaTime;

        UpdateChasisMovement();

    }

    void UpdateStartRPM()
    {
        //rpm by mala idle
        if (throttle)
        {
            // The factors are per 60 fps frame scaled by deltaTime: revving climbs 30 units per
            // second and falls back 15 per second, with a floor near 1.5 (250 rpm) and a limiter
            // bounce at rpmValue.
            rpm += 0.5f * (Time.deltaTime * 60f);
        }
        else if (rpm > 0)
        {
            rpm -= 0.25f * (Time.deltaTime * 60f);
        }

        if (rpm < 1.5f) rpm = 1.5f + Random.Range(-1f, 1f) / 10f;

        if (ValueToRPM(rpm) > maxRPM)
        {
            rpm = rpmValue + Random.Range(-1f, 1f) / 10f;
        }
    }

    void CalculatePhysicValues(float step)
    {
        // Rolling resistance is 3% of weight, and drag grows with the square of speed: at 30 m/s
        // drag is 30*30*0.2 = 180.
        resist = 0.03f * (9.81f * upgradedMass);
        drag = velo * velo * 0.2f;

        acc = ((force - resist - drag) / upgradedMass) * (step * 60f);

        Debug.Log("acc " + acc);

        // From second gear on, while not shifting and before finishing, acceleration never drops
        // below 0.05 per frame.
        if (!changingGear && currentGear > 1 && !finished)
            if (acc < 0.05f) acc = 0.05f;

        // Cubic torque curve over the internal rpm value; negative results are clamped to zero.
        torque = 0.2298f * (rpm * rpm * rpm) - 9.4027f * (rpm * rpm) + 117.99f * rpm - 90.515f;

        if (torque < 0f) torque = 0f;

    }

    void CalculateRPM()
    {
        // Wheel angular speed times gear and final drive ratio, converted to revolutions per
        // minute and divided by 500. Example: velo 10, ratio 3, xD 3.44 gives
        // 10/0.34*3*3.44*60/6.2831/500 ≈ 5.80, shown as about 2400 rpm.
        rpm = ((((((velo / wheel_r) * xG) * xD) * 60f) / 6.2831f) / 500f);
    }

    //Chci aby se pri tomhle mensil akcelerace
    void UpdateTractionControl(float step)
    {
        // Uses raw acceleration without the frame-rate factor; with tractionTreshold 2.5 the limit
        // is 0.0025, and above it this frame's acc is cut to 70%.
        float accStep = (force - resist - drag) / upgradedMass;
        if (accStep > (upgradedGrip / 1000f))
        {
            tractionActive = true;

            acc *= 0.7f;
            tractionInactiveDuration = 0;
        }
        else
        {
            tractionActive = false;
            tractionInactiveDuration += step;
        }


    }


    void UpdateChasisMovement()
    {
        float rockMov = 1.5f;
        float engineRockMovWhenIdle = rockMov - (smoothRPM / rpmValue) * rockMov;

    }

    void UpdateAutomaticGearbox()
    {
        if (finished) return;
        if (changingGear || currentGear == 0) return;
        // Upshifts once progress reaches perfectShift plus this AI's random offset, and downshifts
        // below 40% of the limiter (6.64, about 2820 rpm).
        if (GetRpmProgress(rpm) >= perfectShift + shiftPrecision && currentGear < gearRatio.Count)
        {
            UpdateShiftPrecision();
            StartCoroutine(ChangeGear(1));

        }
        if (rpm < rpmValue * 0.4f && currentGear > 1)
        {
            StartCoroutine(ChangeGear(-1));
        }
    }

    float GetShiftingBonus(float shiftRPM)
    {

        // Distance from the ideal shift point, doubled. Example with 0.1 ranges: progress 0.83
        // gives 0.06, a perfect 0.3; progress 0.85 gives exactly 0.1, which fails the strict check
        // and earns 0.7.
        float value = Mathf.Abs((GetRpmProgress(shiftRPM) - perfectShift) * 2);
        if (value < perfectRange)
        {
            perfectShiftCount++;
            return 0.3f;
        }
        else if (value < perfectRange + goodRange)
        {
            goodShiftCount++;
            return 0.7f;
        }
        else if (value < perfectRange + goodRange + badRange)
            return 1.2f;

        return 2f;
    }

    float GetRpmProgress(float value)
    {
        return value / rpmValue;
    }

    void UpdateShiftPrecision()
    {
        // Each upshift draws a new offset for the next one; hardRange is never assigned here, so
        // HARD keeps its default 0 and always shifts exactly at perfectShift.
        if (!AI) return;
        if (AIDifficulty == Difficulty.EASY)
        {
            shiftPrecision = Random.Range(-easyRange, easyRange);
        }
        else if (AIDifficulty == Difficulty.MEDIUM)
        {
            shiftPrecision = Random.Range(-mediumRange, mediumRange);
        }
        else
        {
            shiftPrecision = Random.Range(-hardRange, hardRange);
        }
    }

    void Update()
    {
        if (automaticGearbox)
        {
            UpdateAutomaticGearbox();
        }
        SetXG();
        UpdateNitro(Time.deltaTime);
        UpdateInput();
        UpdateForce(Time.deltaTime);
        UpdateEngine();

        //Vypocet "realnych" RPM za sekuundu.
        smoothRPM = Mathf.Lerp(smoothRPM, rpm, Time.deltaTime * 20f);

        //Vypocet casu trvajiciho od nuly do stovky
        if (kph == 0f)
        {
            speed1Time = 0f;
            accTime = 0f;
        }
        else
        {
            if (kph > maxSpeed)
                maxSpeed = kph;

            accTime += Time.deltaTime;
        }

        if (bonusValue > 0)
            bonusValue -= Time.deltaTime * 0.1f;

        lastKph = kph;

        Debug.Log("rpm:" + rpm + " gr:" + currentGear + " trq:" + torque + " acc" + acc + " velo:" + velo);

        // Only the forward axis is replaced; x and y velocity stay under the rigidbody's own
        // physics.
        driveScript.rb.velocity = new Vector3(driveScript.rb.velocity.x, driveScript.rb.velocity.y, velo);

    }

    void UpdateNitro(float step)
    {
        if (!nitroActive) return;
        // nitroPower is a remaining duration in seconds, counted down while nitro is active; when
        // it runs out nitro switches off and the nitro object is hidden.
        if (nitroPower > 0)
        {
            nitroPower -= Time.deltaTime;
            if (nitroPower <= 0)
            {
                nitroActive = false;
            }

            if (nitroObj != null) nitroObj.SetActive(nitroActive);
        }
        else nitroActive = false;

    }

    void UpdateForce(float step)
    {

        if (throttle)
        {
            // Poor upshifts lower effective horsepower: with HP 60 and bonusValue 2 that is 6 HP
            // off. Revving past perfectShift costs more: at progress 0.9 it is 60*2*0.1 = 12 HP.
            // Nitro adds 30% of base HP.
            float bonusY = -upgradedHP * 0.05f * bonusValue;
            float bonusPerfectShift = GetRpmProgress(rpm) > perfectShift ? upgradedHP * 2 * (GetRpmProgress(rpm) - perfectShift) : 0f;
            force = torque * (xG * (xD * ((0.00425f * (upgradedHP + (nitroActive ? HP * 0.3f : 0f) + bonusY - bonusPerfectShift))) / wheel_r));
        }
        else if (brake)
        {
            force = -10000f;
        }
        else
        {
            // When coasting, force decays toward zero by 0.05 of the gap per 60 fps frame instead
            // of dropping at once.
            force = Mathf.Lerp(force, 0, 0.1f * (step * 30f));
        }
    }

    public void ActivateNitro()
    {
        nitroActive = true;

    }

    public void ThrottlePress()
    {
        if (autoGas) return;
        throttlePressed = true;
    }

    public void ThrottleRelease()
    {
        if (autoGas) return;
        throttlePressed = false;
    }

    public void BrakePress()
    {
        brakePressed = true;
    }

    public void BrakeRelease()
    {
        brakePressed = false;
    }

    public void GearUp()
    {

        if (finished || changingGear) return;
        if (currentGear < gearRatio.Count)
            StartCoroutine(ChangeGear(1));
    }

    public void GearDown()
    {
        if (finished || changingGear) return;
        // A downshift is refused once the engine is at 90% of maxRPM (7020 rpm) or above, since
        // the lower gear would raise rpm further.
        if (currentGear > 1 && ValueToRPM(rpm) < maxRPM * 0.9f)
            StartCoroutine(ChangeGear(-1));
    }

    IEnumerator ChangeGear(int inc)
    {
        changingGear = true;
        // Leaving neutral is the launch: the closer progress is to perfectStart (0.7), the higher
        // the starting speed. Example: exact hit gives velo 3.5 and a 50 bonus; an error of 0.15
        // gives 2.75 and a 10 bonus.
        if (currentGear == 0)
        {
            //startovacka
            float current = Mathf.Abs(GetRpmProgress(rpm) - perfectStart);
            float res = (0.7f - current) * 5f;
            velo = res;

            if (!AI)
            {
                if (current <= perfectStartRange / 2)
                {
                    launchBonus = 50;
                }
                else if (current <= perfectStartRange / 2 + goodStartRange / 2)
                {
                    launchBonus = 10;
                }
            }
        }
        else if (inc > 0)
        {
            //dokonaly preraz
            shiftCount++;
            // Only upshifts are scored; launches and downshifts reuse whatever bonusValue is left.
            bonusValue = GetShiftingBonus(rpm);
        }

        //1st phase: slowdown
        yield return new WaitForSeconds((upgradedGearboxSpeed * 0.25f) * bonusValue);
        //changing gear in the middle
        currentGear += inc;

        //2nd phase :speedup
        yield return new WaitForSeconds((upgradedGearboxSpeed * 0.75f) * bonusValue);
        changingGear = false;
    }

    void ResetValues()
    {
        currentGear = 0;
        distance = 0f;
        // rpmValue must be set before any progress or limiter check, which is why Awake calls this
        // first.
        rpmValue = RPMToValue(maxRPM);
        acc = 0f;
        velo = 0f;
        rpm = 0f;
        tractionActive = false;
        kph = 0f;
    }

    /// <summary>
    /// Converts the internal rpm value to displayed rpm; RPMToValue below is its exact inverse.
    /// </summary>
    public float ValueToRPM(float value)
    {
        return value * 500 - 500;
    }

    float RPMToValue(float value)
    {
        return (value + 500) / 500;
    }


}
