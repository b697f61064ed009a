using System;

[Serializable]
public class VehicleLevelSpec
{
    public float maxSpeed;
    public float acceleration;
    public float handling;
    public float brake;
}
