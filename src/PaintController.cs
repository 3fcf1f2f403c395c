/*
 * Runs a garage paint screen. Four tab buttons switch between four colour palettes. Each palette
 * is filled in Awake with one spawned ColorItem per entry in the matching CommonScript colour
 * array, and picking an item shows a buy button whose price depends on the palette type. OnEnable
 * matches the view to the selected car's saved colorType and colorID. SelectColorType and
 * SelectColor share colorTypeSelected and colorIDSelected, and BuyColor copies those two fields
 * into the car's data before charging the player and saving.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PaintController : MonoBehaviour {

	public GameObject colorItem;

	/// <summary>
	/// These four dictionaries are filled once during Awake with exactly the four ColorType keys,
	/// so a lookup for any other key throws.
	/// </summary>
	private Dictionary<ColorType,Transform> btn = new Dictionary<ColorType,Transform>();
	private Dictionary<ColorType,AnimatedUI> palette = new Dictionary<ColorType,AnimatedUI>();
	private Dictionary<ColorType, tk2dSlicedSprite> btnSprite = new Dictionary<ColorType, tk2dSlicedSprite>();
	private Dictionary<ColorType,List<ColorItem>> colorItems = new Dictionary<ColorType, List<ColorItem>>();

	[HideInInspector]
	public AnimatedUI animatedUI;
	private AnimatedUI buyColorBtn;
	[HideInInspector]
	public ColorType colorTypeSelected = ColorType.POLARIZED;
	[HideInInspector]
	public int colorIDSelected;
	private tk2dTextMesh txtColorPrice;

	void Awake() {
		animatedUI = GetComponent<AnimatedUI>();
		// These paths are fixed. If a child is renamed or missing, Find returns null and the
		// .gameObject access throws inside Awake.
		buyColorBtn = CommonScript.i.garageScript.transform.Find("tk2dCamera/Anchor (LowerRight)/BuyColor").gameObject.GetComponent<AnimatedUI>();
		txtColorPrice = buyColorBtn.transform.Find("ColorPrice/Text").gameObject.GetComponent<tk2dTextMesh>();
		btn.Add(ColorType.GLOSSY,transform.Find("Glossy"));
		btn.Add(ColorType.SATIN,transform.Find("Satin"));
		btn.Add(ColorType.NEON,transform.Find("Neon"));
		btn.Add(ColorType.POLARIZED,transform.Find("Polarized"));
		btnSprite.Add(ColorType.GLOSSY,btn[ColorType.GLOSSY].Find("ButtonGraphic").gameObject.GetComponent<tk2dSlicedSprite>());
		btnSprite.Add(ColorType.SATIN,btn[ColorType.SATIN].Find("ButtonGraphic").gameObject.GetComponent<tk2dSlicedSprite>());
		btnSprite.Add(ColorType.NEON,btn[ColorType.NEON].Find("ButtonGraphic").gameObject.GetComponent<tk2dSlicedSprite>());
		btnSprite.Add(ColorType.POLARIZED,btn[ColorType.POLARIZED].Find("ButtonGraphic").gameObject.GetComponent<tk2dSlicedSprite>());
		InitPalette();
	}

	void OnEnable() {
		// The type is set before the colour so that SelectColor indexes the item list of the car's
		// saved palette.
		SelectColorType(CommonScript.i.carData[CommonScript.i.carSelected].colorType);
		SelectColor(CommonScript.i.carData[CommonScript.i.carSelected].colorID);
	}

	private void InitPalette() {
		colorItems.Add(ColorType.GLOSSY,new List<ColorItem>());
		colorItems.Add(ColorType.SATIN,new List<ColorItem>());
		colorItems.Add(ColorType.NEON,new List<ColorItem>());
		colorItems.Add(ColorType.POLARIZED,new List<ColorItem>());
		palette.Add(ColorType.GLOSSY,CommonScript.i.garageScript.transform.Find("tk2dCamera/Anchor (LowerCenter)/Glossy").gameObject.GetComponent<AnimatedUI>());
		palette.Add(ColorType.SATIN,CommonScript.i.garageScript.transform.Find("tk2dCamera/Anchor (LowerCenter)/Satin").gameObject.GetComponent<AnimatedUI>());
		palette.Add(ColorType.NEON,CommonScript.i.garageScript.transform.Find("tk2dCamera/Anchor (LowerCenter)/Neon").gameObject.GetComponent<AnimatedUI>());
		palette.Add(ColorType.POLARIZED,CommonScript.i.garageScript.transform.Find("tk2dCamera/Anchor (LowerCenter)/Polarized").gameObject.GetComponent<AnimatedUI>());
		SetColorsForPalette(ColorType.GLOSSY,CommonScript.i.glossyColors.Length);
		SetColorsForPalette(ColorType.SATIN,CommonScript.i.satinColors.Length);
		SetColorsForPalette(ColorType.NEON,CommonScript.i.neonColors.Length);
		SetColorsForPalette(ColorType.POLARIZED,CommonScript.i.polarizedColors.Length);
	}

	private void SetColorsForPalette(ColorType _type, int len) {
		// Centres the row on the palette's origin, with items 0.7 apart. For len 4, xPos is -1.4
		// and the items land at x -1.05, -0.35, 0.35 and 1.05.
		float xPos = -(len*0.7f*0.5f);
		for (int i=0;i<len;i++) {
			GameObject go = Instantiate(colorItem,Vector3.zero,Quaternion.identity);
			// Parented under the palette, so the items appear and hide together with their
			// palette.
			go.transform.parent = palette[_type].transform;
			go.transform.localPosition = new Vector3(xPos+0.7f*i+0.35f,0.6f,-0.1f);
			colorItems[_type].Add(go.GetComponent<ColorItem>());
			colorItems[_type][colorItems[_type].Count-1].SetColor(_type,i);
			colorItems[_type][colorItems[_type].Count-1].controller = this;
		}
	}

	public void SelectColorType(ColorType select) {
		if (palette[colorTypeSelected].gameObject.activeInHierarchy) {
			palette[colorTypeSelected].gameObject.GetComponent<AnimatedUI>().Hide();
		}
		btnSprite[colorTypeSelected].SetSprite("btn_tabs");
		colorTypeSelected = select;	
		palette[colorTypeSelected].gameObject.SetActive(true);
		btnSprite[colorTypeSelected].SetSprite("btn_normal");
		// Every palette must hold at least one item. Item 0 is picked unless this is the car's
		// saved type, in which case the saved colorID is used.
		DeselectColorItems();
		if (CommonScript.i.carData[CommonScript.i.carSelected].colorType!=colorTypeSelected) {
			colorItems[colorTypeSelected][0].Clicked();
		} else {
			colorItems[colorTypeSelected][CommonScript.i.carData[CommonScript.i.carSelected].colorID].Clicked();
		}
		// The price label is rebuilt on every tab switch, because GetColorPrice depends on
		// colorTypeSelected.
		txtColorPrice.text = LocalizationManager.i.GetText("PRICE")+" "+CommonScript.i.GetMoneyString(GetColorPrice());
	}

	void Update()
	{
	
	}

	public void GlossyClicked() {
		// Taps are ignored while an animation runs, and reselecting the current tab is a no-op.
		if (CommonScript.i.activeAnimation) return;
		if (colorTypeSelected==ColorType.GLOSSY) return;
		SelectColorType(ColorType.GLOSSY);
	}

	public void SatinClicked() {
		if (CommonScript.i.activeAnimation) return;
		if (colorTypeSelected==ColorType.SATIN) return;
		SelectColorType(ColorType.SATIN);
	}

	public void NeonClicked() {
		if (CommonScript.i.activeAnimation) return;
		if (colorTypeSelected==ColorType.NEON) return;
		SelectColorType(ColorType.NEON);
	}

	public void PolarizedClicked() {
		if (CommonScript.i.activeAnimation) return;
		if (colorTypeSelected==ColorType.POLARIZED) return;
		SelectColorType(ColorType.POLARIZED);
	}

	/// <summary>
	/// Hides every active palette and the buy button, leaving the selection fields unchanged.
	/// </summary>
	public void HideAllPaletts() {
		if (palette[ColorType.GLOSSY].gameObject.activeInHierarchy) {
			palette[ColorType.GLOSSY].gameObject.GetComponent<AnimatedUI>().Hide();
		}
		if (palette[ColorType.SATIN].gameObject.activeInHierarchy) {
			palette[ColorType.SATIN].gameObject.GetComponent<AnimatedUI>().Hide();
		}
		if (palette[ColorType.NEON].gameObject.activeInHierarchy) {
			palette[ColorType.NEON].gameObject.GetComponent<AnimatedUI>().Hide();
		}
		if (palette[ColorType.POLARIZED].gameObject.activeInHierarchy) {
			palette[ColorType.POLARIZED].gameObject.GetComponent<AnimatedUI>().Hide();
		}
		if (buyColorBtn.gameObject.activeInHierarchy) {
			buyColorBtn.Hide();
		}
	}

	public void DeselectColorItems() {
		for (int i=0;i<colorItems[colorTypeSelected].Count;i++) {
			if (colorItems[colorTypeSelected][i].selected) {
				colorItems[colorTypeSelected][i].Select(false);
			}
		}
	}

	public void SelectColor(int _id) {
		// Coming from a palette with more items, the old index can be out of range for the current
		// list. For example, id 8 left over from a 10-item palette would be out of range in a
		// 5-item one, so deselecting is skipped.
		if (colorIDSelected<colorItems[colorTypeSelected].Count) {
			colorItems[colorTypeSelected][colorIDSelected].Select(false);
		}
		colorIDSelected = _id;
		colorItems[colorTypeSelected][colorIDSelected].Select(true);
		// The buy button is hidden only when the selection equals the car's saved colour.
		// Otherwise it is activated.
		if (CommonScript.i.carData[CommonScript.i.carSelected].colorType==colorTypeSelected && CommonScript.i.carData[CommonScript.i.carSelected].colorID==colorIDSelected) {
			if (buyColorBtn.gameObject.activeInHierarchy) {
				buyColorBtn.Hide();
			}
		} else {
			if (!buyColorBtn.gameObject.activeInHierarchy) {
				buyColorBtn.gameObject.SetActive(true);
			}
		}
	}

	public void BuyColor() {
		if (CommonScript.i.activeAnimation) return;
		if (CommonScript.i.playerMoney>=GetColorPrice()) {
			CommonScript.i.carData[CommonScript.i.carSelected].colorType = colorTypeSelected;
			CommonScript.i.carData[CommonScript.i.carSelected].colorID = colorIDSelected;
			CommonScript.i.SaveCar(CommonScript.i.carSelected);
			// Runs after the car data changes, so the selection now equals the saved colour and
			// the buy button hides.
			SelectColor(colorIDSelected);
			// The price is computed again with the same colorTypeSelected, so it matches the
			// amount checked above.
			CommonScript.i.playerMoney -= GetColorPrice();
			CommonScript.i.garageScript.UpdateMoney();
			CommonScript.i.SavePlayerData();
		} else {
			// With too little money nothing is saved, and only the no-money object is shown.
			CommonScript.i.garageScript.objNoMoney.gameObject.SetActive(true);
		}
	}

	private int GetColorPrice() {
		// Glossy, satin and neon cost 1%, 1.1% and 1.5% of the current car's price, and any other
		// type costs 4%. Each result is truncated to int. A car priced 50000 gives 500 for glossy
		// and 2000 for polarized.
		if (colorTypeSelected==ColorType.GLOSSY) {
			return (int)(CommonScript.i.garageScript.carSetup.price*0.01f);
		} else if (colorTypeSelected==ColorType.SATIN) {
			return (int)(CommonScript.i.garageScript.carSetup.price*0.011f);
		} else  if (colorTypeSelected==ColorType.NEON) {
			return (int)(CommonScript.i.garageScript.carSetup.price*0.015f);
		}
		return (int)(CommonScript.i.garageScript.carSetup.price*0.04f);
	}
}
