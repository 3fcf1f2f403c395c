/*
 * Fills a race info panel each time it is enabled, filling a badge, a title and a text, with a
 * layout that depends on CommonScript.raceType. Tier races show up to five opponents, taken from
 * children named with "enemy", with their avatars, prizes and completion state derived from
 * careerProgress. Other races show one prize computed from the current car's price and the race
 * tier.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RaceInfo : MonoBehaviour {

	private tk2dSprite badge;
	private tk2dTextMesh title;
	private tk2dTextMesh text;
	private tk2dTextMesh quickPrize;

	private List<Transform> enemy;

	private int langSelected;
	/// <summary>
	/// Indexed both by raceTier-1 and by enemy position, so raceTier and the enemy count must not
	/// go past five.
	/// </summary>
	private string[] charId = {"1","2","3","4","6"};
	private string[] langName = {"English","German","French","Spanish","Portuguese","Italian"};
	void Awake() {
	}

	void OnEnable() {
		InitInfoGraphics();
	}

	private void InitInfoGraphics() {
		// Looked up again on every enable rather than cached in Awake.
		badge = transform.Find("Sprite0").gameObject.GetComponent<tk2dSprite>();
		title = transform.Find("Title").gameObject.GetComponent<tk2dTextMesh>();
		text = transform.Find("Text").gameObject.GetComponent<tk2dTextMesh>();

		if (CommonScript.i.raceType==RaceType.TIER) {
			enemy = new List<Transform>();
			// Enemies are collected in hierarchy order, and that order decides which career step
			// each slot shows.
			foreach (Transform child in transform) {
				if (child.name.ToLower().Contains("enemy")) {
					enemy.Add(child);
				}
			}

			for (int i=0;i<enemy.Count;i++) {
				enemy[i].Find("avatar").gameObject.GetComponent<tk2dSprite>().SetSprite("char "+charId[CommonScript.i.raceTier-1]+"_"+charId[i]);
				// careerProgress%5 is the step within a tier, and careerProgress/5 picks the prize
				// set. For progress 7, set 1 is used: slots 0 and 1 are dimmed and completed, slot
				// 2 is selected with a green prize, and later slots show grey prizes.
				if (CommonScript.i.careerProgress%5>i) {
					enemy[i].Find("avatar").gameObject.GetComponent<tk2dSprite>().color = new Color(0.4f,0.4f,0.4f,0.5f);
				}
				if (CommonScript.i.careerProgress%5<=i) {
					tk2dTextMesh obj = enemy[i].Find("prize").gameObject.GetComponent<tk2dTextMesh>();
					int prize = CommonScript.i.careerConfig.careerPrizeSet[CommonScript.i.careerProgress/5].prize[i];
					obj.gameObject.SetActive(true);
					obj.text = CommonScript.i.GetMoneyString(prize);
					if (CommonScript.i.careerProgress%5==i) {
						obj.color = Color.green;
					} else {
						obj.color = Color.grey;
					}
				} else {
					enemy[i].Find("prize").gameObject.SetActive(false);
				}
				enemy[i].Find("selected").gameObject.SetActive(CommonScript.i.careerProgress%5==i);
				enemy[i].Find("completed").gameObject.SetActive(CommonScript.i.careerProgress%5>i);
			}

			badge.SetSprite("icn_tier"+CommonScript.i.raceTier);
			Debug.Log(CommonScript.i.careerProgress+" NAME "+CommonScript.i.enemyName[CommonScript.i.careerProgress]);
			// The opponent name is indexed by the full careerProgress, not by the step within the
			// tier.
			title.text = LocalizationManager.i.GetText("TIER_"+CommonScript.i.raceTier+"_TITLE")+": "+CommonScript.i.enemyName[CommonScript.i.careerProgress];
			text.text = LocalizationManager.i.GetText("TIER_TEXT_"+CommonScript.i.raceTier+"_"+(CommonScript.i.careerProgress%5+1));
		} else {
			int prize = 0;
			// Tiers 1, 2 and 3 pay 1%, 2% and 5% of the car price, truncated. Any other tier
			// leaves the prize at 0.
			if (CommonScript.i.raceTier==1) {
				prize = (int)(CommonScript.i.garageScript.carSetup.price*0.01f);
			} else if (CommonScript.i.raceTier==2) {
				prize = (int)(CommonScript.i.garageScript.carSetup.price*0.02f);
			}  else if (CommonScript.i.raceTier==3) {
				prize = (int)(CommonScript.i.garageScript.carSetup.price*0.05f);
			}
			quickPrize = transform.Find("prize").gameObject.GetComponent<tk2dTextMesh>();
			quickPrize.text = CommonScript.i.GetMoneyString(prize);
			badge.SetSprite("icn_quick"+CommonScript.i.raceTier);
			title.text = LocalizationManager.i.GetText("QUICK_"+CommonScript.i.raceTier+"_TITLE");
			text.text = LocalizationManager.i.GetText("QUICK_"+CommonScript.i.raceTier+"_TEXT");	
		}
	}

	void Update()
	{
	}
}
