using System;

[Serializable]
public class TechnicSpec
{
    public float maxSpeed;
    public float acceleration;
    public float handling;
    public float brake;

    public void Clone(VehicleLevelSpec level)
    {
        maxSpeed = level.maxSpeed;
        acceleration = level.acceleration;
        handling = level.handling;
        brake = level.brake;
    }

    public void Clone(TechnicSpec other)
    {
        maxSpeed = other.maxSpeed;
        acceleration = other.acceleration;
        handling = other.handling;
        brake = other.brake;
    }
}
