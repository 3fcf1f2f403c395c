/*
 * Holds one car's ownership flag, paint choice and upgrade states; a new instance starts as glossy
 * paint index 0.
 */
using MarchingBytes;
using System.Collections.Generic;
using UnityEngine;

public class CarData
{
	public int id;
	public bool owned;
	public Dictionary<UPGRADE, UPGRADE_STATE[]> upgrade = new Dictionary<UPGRADE, UPGRADE_STATE[]> ();
	public ColorType colorType;
	public int colorID;
	public CarData()
    {
		colorType = ColorType.GLOSSY;
		colorID = 0;
		// Each of the five upgrade kinds gets five slots, each holding the enum's default value.
		upgrade.Add (UPGRADE.ENGINE, new UPGRADE_STATE[5]);
		upgrade.Add (UPGRADE.GEARBOX, new UPGRADE_STATE[5]);
		upgrade.Add (UPGRADE.NITRO, new UPGRADE_STATE[5]);
		upgrade.Add (UPGRADE.TYRES, new UPGRADE_STATE[5]);
		upgrade.Add (UPGRADE.WEIGHT, new UPGRADE_STATE[5]);
    }
}
