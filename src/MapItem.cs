/*
 * Drives one selectable race marker on the garage map. Awake reads the object's name to choose a
 * tier race or a quick race and its level, sets the shared race length from the car's tier, and
 * greys out or fades markers against career progress. Each enable fades and pulses the marker in
 * with a delay that staggers by level. A click on an open marker writes the choice into
 * CommonScript and asks the garage to show race details.
 */
using System;
using UnityEngine;
using System.Collections;


public class MapItem : MonoBehaviour
{
	private Garage garage;
	private RaceType raceType;
	private int raceTier;

	private bool locked;
	private bool completed;

	private tk2dAlphaControl alphaControl;

	private void Awake()
	{
		garage = CommonScript.i.garageScript;

		if( name.ToLower().Contains("tier")){
			raceType = RaceType.TIER;
			// Cars below tier 4 get RACE_1_4, all others RACE_1_2; every marker writes the same
			// shared value.
			if(CommonScript.i.garageScript.carSetup.tier < 4){
				CommonScript.i.raceLength = RaceLength.RACE_1_4;
			}
			else{
				CommonScript.i.raceLength = RaceLength.RACE_1_2;
			}
			// Digits are tested from 1 upward and the first hit wins, so "tier12" gives 1. A name
			// with none leaves raceTier at 0.
			if( name.ToLower().Contains("1")){
				raceTier = 1;
			} else if( name.ToLower().Contains("2")){
				raceTier = 2;
			} else if( name.ToLower().Contains("3")){
				raceTier = 3;
			} else if( name.ToLower().Contains("4")){
				raceTier = 4;
			} else if( name.ToLower().Contains("5")){
				raceTier = 5;
			}


			// Integer division counts finished tiers: careerProgress 7 gives 1, so tier 1 is
			// completed, tier 2 is open and tiers 3 to 5 are locked.
			if( CommonScript.i.careerProgress / 5 < raceTier-1){
				transform.Find("badge").gameObject.GetComponent<tk2dSprite>().color = new Color(0.25f,0.25f,0.25f,1);
				transform.Find("glow").gameObject.GetComponent<tk2dSprite>().color = new Color(1,1,1,0.6f);
				locked = true;
				transform.localScale = Vector3.one * 0.5f;
				transform.Find("particles").gameObject.SetActive(false);

			}
			else if( CommonScript.i.careerProgress / 5 > raceTier-1){
				transform.Find("badge").gameObject.GetComponent<tk2dSprite>().color = new Color(1,1,1,0.2f);
				transform.Find("particles").gameObject.SetActive(false);
				completed = true;
			}

		}
		else{
			if(CommonScript.i.garageScript.carSetup.tier < 4){
				CommonScript.i.raceLength = RaceLength.RACE_1_4;
			}
			else{
				CommonScript.i.raceLength = RaceLength.RACE_1_2;
			}

			raceType = RaceType.QUICK_RACE;
			// A name with none of these words leaves raceTier at 0, which also removes the fade
			// delay.
			if( name.ToLower().Contains("easy")){
				raceTier = 1;

			} else if( name.ToLower().Contains("medium")){
				raceTier = 2;
				
			} else if( name.ToLower().Contains("hard") ){
				raceTier = 3;
			}
		}


		alphaControl = GetComponent<tk2dAlphaControl>();
		// Awake runs before OnEnable, so alphaControl is ready when OnEnable first uses it.
		alphaControl.initLists();
	}

	                     
	
	private void OnEnable(){
		alphaControl.setAlpha(0);

		StartCoroutine( Fade() );



		
	}

	IEnumerator Fade ()
	{
		// A tier 3 marker waits 0.3 s; quick races wait an extra 0.5 s on top.
		yield return new WaitForSeconds(0.1f*raceTier);
		if( raceType == RaceType.QUICK_RACE){
			yield return new WaitForSeconds(0.5f);
		}
		StartCoroutine( alphaControl.Fade(0,1,0.4f));

		StartCoroutine( AnimateScale(transform,1.2f,0.6f));

	}



	private void Update()
	{

	}

	public void OnClicked()
	{
		// Locked and completed markers ignore clicks, so CommonScript keeps its earlier choice.
		if( locked || completed){
			return;
		}
		
		CommonScript.i.raceType = raceType;
		CommonScript.i.raceTier = raceTier;
		
		garage.ShowRaceInfo();

		if( CommonScript.i.garageScript.tutorial.gameObject.activeInHierarchy){
			CommonScript.i.garageScript.tutorial.gameObject.SetActive(false);
		}

	}

	/// <summary>
	/// Scales up to targetScale times the starting scale over half the duration, then back down.
	/// With 0.6 s, each half lasts 0.3 s, and a locked marker at 0.5 grows to 0.6 before it returns
	/// to 0.5.
	/// </summary>
	IEnumerator AnimateScale(Transform t,float targetScale, float targetDuration){
		float duration = 0;
		Vector3 defaultScale = transform.localScale;
		while(duration < targetDuration*0.5f){
			duration += Time.deltaTime;
			t.transform.localScale =  new Vector3(Mathf.SmoothStep(defaultScale.x, defaultScale.x*targetScale, duration / (targetDuration*0.5f) ), 
			                                       Mathf.SmoothStep(defaultScale.y, defaultScale.y*targetScale, duration / (targetDuration*0.5f) ),
			                                       defaultScale.z);
			yield return null;
		}
		
		duration = 0;
		
		while(duration < targetDuration*0.5f){
			duration += Time.deltaTime;
			t.transform.localScale =  new Vector3(Mathf.SmoothStep(defaultScale.x * targetScale,defaultScale.x, duration / (targetDuration*0.5f) ), 
			                                       Mathf.SmoothStep(defaultScale.y*targetScale, defaultScale.y, duration / (targetDuration*0.5f) ),
			                                       defaultScale.z);
			yield return null;
		}
	}


}
