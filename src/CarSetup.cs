/*
 * Holds per-car tuning values with their defaults, to be set in the inspector. Nothing in this
 * class reads them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CarSetup : MonoBehaviour
{
    public int defaultColorID;
    public int price = 1000;
    public RCC_CarControllerV3.WheelType _wheelTypeChoise = RCC_CarControllerV3.WheelType.RWD;
    public int _totalGearsCount = 5;
    public int _topSpeed = 250;
    public int _maxEngineTorque = 2500;
    public int _mass = 1500;
    public float _shiftingDelay = 0.5f;
    public float _grip = 1.5f;
    public int tier = 1;
    public float engineInertia = 1f;

}
