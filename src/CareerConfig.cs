/*
 * Declares serializable data classes for career races and prize sets, which the inspector can fill
 * in. CareerConfig holds arrays of them. Its Awake and Update do nothing, and CarPrize has no
 * fields.
 */
using UnityEngine;
using System;


[Serializable]
public class CareerPrizeSet
{
    public int engineUpgradesCount;
    public int nitroUpgradesCount;
    public int gearboxUpgradesCount;
    public int tyresUpgradesCount;
    public int weightUpgradesCount;
    public int[] prize;
}

[Serializable]
public class CarPrize
{
}


[Serializable]
public class CareerSet
{
    public Sprite opponentImage;
    public CarPrize carPrize;

    public CareerSet()
    {
    }
}

public class CareerConfig : MonoBehaviour
{
    public CareerSet[] careerSet;
    public CareerPrizeSet[] careerPrizeSet;

    void Awake()
    {

    }
    void Update()
    {

    }
}
