/*
 * Builds the post-race results screen: it looks up the screen's text meshes, works out and pays
 * out the prize money, fills in times and stats, then fades and pulses the rows in. Awake runs
 * these steps in a fixed order, since UpdateData and SetValues write into meshes that InitGraphics
 * finds first. The public race fields must already hold the race's numbers when Awake runs. Prize
 * money is added to the shared player data and saved at once, while the shown total counts up from
 * zero in AnimateTotal. A tied time counts as a win throughout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Result : MonoBehaviour
{
	/// <summary>
	/// Each label array is walked by its own length, and the matching value array is read at the
	/// same index, so each value array needs at least as many entries as its label array.
	/// </summary>
	public tk2dAlphaControl[] alphaLeftLabels;

    public tk2dAlphaControl[] alphaLeftValues;

    public tk2dAlphaControl[] alphaRightLabels;

    public tk2dAlphaControl[] alphaRightValues;

    [HideInInspector]
	public float playerTime, enemyTime,  maxSpeed, acc1 , acc2;

	[HideInInspector]
	public int perfectShifts, totalShifts;

	[HideInInspector]
	public bool perfectStart;

	[HideInInspector]
	public int totalMoney;

    tk2dTextMesh txtResultLabel;

    tk2dTextMesh txtYourTime;

    tk2dTextMesh txtOponentTime;

    tk2dTextMesh txtMaxSpeed;

    tk2dTextMesh txtAcc1;

    tk2dTextMesh txtAcc2;

    tk2dTextMesh txtPerfectShifts;

    tk2dTextMesh txtAcc1Label;

    tk2dTextMesh txtAcc2Label;

    tk2dTextMesh txtRacePrizeValue;

    tk2dTextMesh txtPerfectStartValue;

    tk2dTextMesh txtPerfectShiftsValue;

	tk2dTextMesh txtTotalWonValue;

    
    /// <summary>
    /// The full startAnimDelay comes before the left rows, half of it before the right rows, and
    /// the full amount again before the final right row; labelAnimDelay staggers each row after
    /// that.
    /// </summary>
    private float startAnimDelay = 0.3f;

    private float labelAnimDelay = 0.1f;

    private float labelFadeSpeed = 0.5f;


	
	void Awake () {
	
		InitGraphics();
        UpdateData();
		SetValues();

		// This check runs after UpdateData has already advanced careerProgress, and a won tier
		// race hides the restart button.
		if(CommonScript.i.raceType == RaceType.TIER && playerTime <= enemyTime)
		{
			transform.Find("btnRestart").gameObject.SetActive(false);
		}

		StartCoroutine(AnimateResult());
	}

	void UpdateData()
	{
        bool playerWon = false;
        if(playerTime <= enemyTime)
        {
            playerWon = true;
        }


        int racePrize = 0;
        int startPrize = 0;
        int shiftsPrize = 0;

        if(perfectStart)
        {
            // For example, careerProgress 4 gives 200 + 100 = 300.
            startPrize = 200 + CommonScript.i.careerProgress * 25;
        }

        // Three perfect shifts at careerProgress 4 pay 3 * (50 + 20) = 210; zero perfect shifts
        // pay nothing.
        shiftsPrize = perfectShifts * (50 + CommonScript.i.careerProgress * 5);

        if(playerWon)
        {
            if(CommonScript.i.raceType == RaceType.TIER)
            {
                // Prize sets hold five prizes each, so careerProgress 7 reads set 1, entry 2, and
                // the increment below moves the career on to the next tier race.
                racePrize = CommonScript.i.careerConfig.careerPrizeSet[CommonScript.i.careerProgress/5].prize[CommonScript.i.careerProgress%5];
                CommonScript.i.careerProgress++;
            }
            else
            {
                // Non-tier races pay a share of the player's car price by tier, so 2% of a 50000
                // car is 1000; any other tier pays no race prize.
                if(CommonScript.i.raceTier == 1)
                {
                    racePrize = (int)(CommonScript.i.gameScript.playerScript.carSetup.price * 0.01f);
                }
                else if(CommonScript.i.raceTier == 2)
                {
                    racePrize = (int)(CommonScript.i.gameScript.playerScript.carSetup.price * 0.02f);
                }
                else if(CommonScript.i.raceTier == 3)
                {
                    racePrize = (int)(CommonScript.i.gameScript.playerScript.carSetup.price * 0.05f);
                }
            }
        }

        txtRacePrizeValue.text = "+" + CommonScript.i.GetMoneyString( racePrize);

        txtPerfectStartValue.text = "+" + CommonScript.i.GetMoneyString(startPrize);

        txtPerfectShiftsValue.text = "+" + CommonScript.i.GetMoneyString(shiftsPrize);

        totalMoney = racePrize + startPrize + shiftsPrize;

        // Starts at zero because AnimateTotal counts the total up later.
        txtTotalWonValue.text = "+$0";

        // Money is credited and saved here, during Awake, so each results screen instance pays out
        // once.
        CommonScript.i.playerMoney += racePrize;
        CommonScript.i.playerMoney += startPrize;
        CommonScript.i.playerMoney += shiftsPrize;

        CommonScript.i.SavePlayerData();
    }

    void InitGraphics()
    {

        txtResultLabel = transform.Find("Title/TextMesh").GetComponent<tk2dTextMesh>();

        txtYourTime = transform.Find("left_labels/value_player_time").GetComponent<tk2dTextMesh>();

        txtOponentTime = transform.Find("left_labels/value_enemy_time").GetComponent<tk2dTextMesh>();

        txtMaxSpeed = transform.Find("left_labels/value_max_speed").GetComponent<tk2dTextMesh>();

        txtAcc1 = transform.Find("left_labels/value_acc1").GetComponent<tk2dTextMesh>();

        txtAcc2 = transform.Find("left_labels/value_acc2").GetComponent<tk2dTextMesh>();

        txtPerfectShifts = transform.Find("left_labels/value_perfect_shifts").GetComponent<tk2dTextMesh>();

        txtAcc1Label = transform.Find("left_labels/label_acc1").GetComponent<tk2dTextMesh>();

        txtAcc2Label = transform.Find("left_labels/label_acc2").GetComponent<tk2dTextMesh>();


        txtRacePrizeValue = transform.Find("right_labels/value_race_prize").GetComponent<tk2dTextMesh>();

        txtPerfectStartValue = transform.Find("right_labels/value_perfect_start").GetComponent<tk2dTextMesh>();

        txtPerfectShiftsValue = transform.Find("right_labels/value_perfect_shift").GetComponent<tk2dTextMesh>();

        txtTotalWonValue = transform.Find("right_labels/value_total").GetComponent<tk2dTextMesh>();



        // Every row starts fully transparent so AnimateResult can fade it in.
        for(int i=0;i<alphaLeftLabels.Length;i++)
        {
            alphaLeftLabels[i].initLists();
            alphaLeftValues[i].initLists();
            alphaLeftLabels[i].setAlpha(0);
            alphaLeftValues[i].setAlpha(0);
        }

        for (int i = 0; i < alphaRightLabels.Length; i++)
        {
            alphaRightLabels[i].initLists();
            alphaRightValues[i].initLists();
            alphaRightLabels[i].setAlpha(0);
            alphaRightValues[i].setAlpha(0);
        }

 
    }

	void SetValues()
	{
		// A tie counts as a win, matching the check in UpdateData.
		if(playerTime <= enemyTime)
		{
			txtResultLabel.text = LocalizationManager.i.GetText("YOU_WIN").ToUpper();
		}
		else
		{
			txtResultLabel.text = LocalizationManager.i.GetText("YOU_LOST").ToUpper();
		}

		// "n3" gives three decimals in the current culture's number format, so 12.3456 shows as
		// 12.346s.
		txtYourTime.text = playerTime.ToString("n3") + "s";
		txtOponentTime.text = enemyTime.ToString("n3") + "s";
		
		if(CommonScript.i.kmh)
		{
			txtAcc1Label.text = "0-100 km/h";
			txtAcc2Label.text = "0-160 km/h";
			txtMaxSpeed.text = (int)maxSpeed + "km/h";
		}
		else
		{
			txtAcc1Label.text = "0-60 mph";
			txtAcc2Label.text = "0-100 mph";
			// 0.62 converts km/h to mph, so 200 km/h shows as 124mph.
			txtMaxSpeed.text = (int)(maxSpeed*0.62f) + "mph";
		}
		
		if(acc1 == 0f)
		{
			txtAcc1.text = "---";
		}
		else
		{
			txtAcc1.text = acc1.ToString("n3") + "s";
		}
		
		if(acc2 == 0f)
		{
			txtAcc2.text = "---";
		}
		else
		{
			txtAcc2.text = acc2.ToString("n3") + "s";
		}
		
		txtPerfectShifts.text = perfectShifts + "/" + totalShifts;

	}
	
	// Update is called once per frame
	void Update () {
	
	}


    /// <summary>
    /// The left rows fade in and pulse first, then the right rows, with labelAnimDelay between
    /// rows. The right loop stops one short of the array's end. Index 3 is then revealed last with
    /// a slower one-second pulse while the total counts up; with four right rows, that is the one
    /// the loop skipped.
    /// </summary>
    IEnumerator AnimateResult()
    {
        yield return new WaitForSeconds(startAnimDelay);

        for(int i=0;i<alphaLeftLabels.Length;i++)
        {
            StartCoroutine(alphaLeftLabels[i].Fade(0, 1, labelFadeSpeed));
            StartCoroutine(alphaLeftValues[i].Fade(0, 1, labelFadeSpeed));

            StartCoroutine(AnimateScale(alphaLeftLabels[i].transform, 1.1f,0.5f));
            StartCoroutine(AnimateScale(alphaLeftValues[i].transform, 1.1f,0.5f));

            yield return new WaitForSeconds(labelAnimDelay);
        }


        yield return new WaitForSeconds(startAnimDelay * 0.5f);

        for (int i = 0; i < alphaRightLabels.Length-1; i++)
        {
            StartCoroutine(alphaRightLabels[i].Fade(0, 1, labelFadeSpeed));
            StartCoroutine(alphaRightValues[i].Fade(0, 1, labelFadeSpeed));

            StartCoroutine(AnimateScale(alphaRightLabels[i].transform, 1.1f,0.5f));
            StartCoroutine(AnimateScale(alphaRightValues[i].transform, 1.1f,0.5f));

            yield return new WaitForSeconds(labelAnimDelay);
        }

        yield return new WaitForSeconds(startAnimDelay);

        StartCoroutine(alphaRightLabels[3].Fade(0, 1, labelFadeSpeed));
        StartCoroutine(alphaRightValues[3].Fade(0, 1, labelFadeSpeed));

        StartCoroutine(AnimateScale(alphaRightLabels[3].transform, 1.1f,1));
        StartCoroutine(AnimateScale(alphaRightValues[3].transform, 1.1f,1));

        StartCoroutine(AnimateTotal(1));


    }

    /// <summary>
    /// Grows x and y to targetScale times the starting scale over the first half of targetDuration,
    /// then shrinks back over the second half. SmoothStep clamps its fraction, so the last frame of
    /// each half lands exactly on the end scale, and z is left unchanged.
    /// </summary>
    IEnumerator AnimateScale(Transform t, float targetScale, float targetDuration)
    {
        float duration = 0;

        Vector3 defaultScale = t.localScale;

        while(duration < targetDuration * 0.5f)
        {

            duration += Time.deltaTime;

            t.transform.localScale = new Vector3(
                Mathf.SmoothStep(defaultScale.x, defaultScale.x * targetScale, duration / (targetDuration * 0.5f)),
                Mathf.SmoothStep(defaultScale.y, defaultScale.y * targetScale, duration / (targetDuration * 0.5f)),
                defaultScale.z);

            yield return null;
        }

        duration = 0;

        while (duration < targetDuration * 0.5f)
        {

            duration += Time.deltaTime;

            t.transform.localScale = new Vector3(
                Mathf.SmoothStep(defaultScale.x * targetScale, defaultScale.x, duration / (targetDuration * 0.5f)),
                Mathf.SmoothStep(defaultScale.y * targetScale, defaultScale.y, duration / (targetDuration * 0.5f)),
                defaultScale.z);

            yield return null;
        }
        
    }



	/// <summary>
	/// Eases the shown total from 0 to totalMoney. On the final frame the fraction reaches at least
	/// 1 and SmoothStep clamps it, so the full amount is shown.
	/// </summary>
	IEnumerator AnimateTotal(float targetDuration)
    {
        float duration = 0;
        
        while(duration < targetDuration)
        {
            duration += Time.deltaTime;

            txtTotalWonValue.text  = "+" + CommonScript.i.GetMoneyString((int)Mathf.SmoothStep(0, totalMoney, duration / targetDuration));

            yield return null;
        }
    }
}
