/*
 * Shows one paint swatch button. SetColor takes the swatch colors from CommonScript's palette for
 * the given paint type and index, Clicked passes the index to the paint controller and the car,
 * and Select swaps the button sprite.
 */
using UnityEngine;
public class ColorItem : MonoBehaviour
{
	public tk2dSprite colorSprite;
	public tk2dSprite colorSprite2;
	public tk2dSlicedSprite btnSprite;
	private Color color;
	private ColorType colorType;
	[HideInInspector]public bool selected;
	[HideInInspector]public PaintController controller;
	[HideInInspector]public int id;
	private void Awake()
	{
	}
	private void Update()
	{
	}
	public void SetColor(ColorType _type, int _id)
	{
		id = _id;
		colorType = _type;
		if (colorType == ColorType.GLOSSY)
		{
			color = CommonScript.i.glossyColors[id];
			colorSprite2.color = Color.black;
		}
		else if (colorType == ColorType.SATIN)
		{
			color = CommonScript.i.satinColors[id];
			colorSprite2.color = Color.black;
		}
		else if (colorType == ColorType.NEON)
		{
			color = CommonScript.i.neonColors[id];
			colorSprite2.color = Color.black;
		}
		else if (colorType == ColorType.POLARIZED)
		{
			// Polarized swatches use a gradient's first two color keys, so that gradient needs at
			// least two keys; the other types use black for the second sprite.
			color = CommonScript.i.polarizedColors[id].colorKeys[0].color;
			colorSprite2.color = CommonScript.i.polarizedColors[id].colorKeys[1].color;
		}
		colorSprite.color = color;
	}
	public void Clicked() 
	{
		// The controller must be assigned before this runs.
		controller.SelectColor(id);
		CommonScript.i.garageScript.carController.SetColor(colorType, id);
	}
	public void Select(bool select) 
	{
		selected = select;
		if (selected) 
		{
			btnSprite.SetSprite("btn_normal");
		}
		else 
		{
			btnSprite.SetSprite("btn_tabs");
		}
	}
}
