/*
 * Serializable record of one power interval: average, start and end power, and length.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Interval
{
    public float AveragePower;
    public float StartPower;
    public float EndPower;
    public int Duration;

}
