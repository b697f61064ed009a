/*
 * Serializable holder for an AI vehicle's prefab reference.
 */
using System;
using UnityEngine;

[Serializable]
public class VehicleAISelf
{
    public GameObject prefab;
}
