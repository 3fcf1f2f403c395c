using UnityEngine;

/// <summary>
/// On the prefab Cars/DefaultCar: carries a car model and its paint. In the garage the car stands
/// still; in a race its Engine and RearWheelDrive drive it.
/// </summary>
public class MyCarController : MonoBehaviour {

	[HideInInspector] public CarSetup carSetup;
	GameObject model;

	public void LoadCarModel (int id, bool race) {
		GameObject prefab = Resources.Load("Cars/Car" + id, typeof(GameObject)) as GameObject;
		model = Instantiate(prefab, transform.position, transform.rotation);
		model.transform.parent = transform;
		carSetup = model.GetComponent<CarSetup>();
		GetComponent<Engine>().enabled = race;
		GetComponent<RearWheelDrive>().enabled = race;
	}

	public void SetColor (ColorType colorType, int id) {
		Color color;
		if(colorType == ColorType.SATIN) {
			color = CommonScript.i.satinColors[id];
		}
		else if(colorType == ColorType.NEON) {
			color = CommonScript.i.neonColors[id];
		}
		else if(colorType == ColorType.POLARIZED) {
			color = CommonScript.i.polarizedColors[id].colorKeys[0].color;
		}
		else {
			color = CommonScript.i.glossyColors[id];
		}
		model.GetComponentInChildren<MeshRenderer>().material.color = color;
	}
}
