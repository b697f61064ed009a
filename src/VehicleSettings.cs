/*
 * Serializable wrapper holding one Vehicle, which is created non-null by default.
 */
using System;

[Serializable]
public class VehicleSettings
{
    public Vehicle vehicle = new Vehicle();
}
