// Stand-in for Realistic Car Controller's RCC_CarControllerV3: only its WheelType enum is used (by CarSetup).
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour {
	public enum WheelType { RWD }
}
