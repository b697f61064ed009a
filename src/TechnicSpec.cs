using System;

[Serializable]
public class TechnicSpec
{
    public float maxSpeed;
    public float acceleration;
    public float handling;
    public float brake;

    /// <summary>
    /// Copies the technical values of another spec, or of a level (VehicleLevelSpec).
    /// </summary>
    public void Clone(TechnicSpec other)
    {
        maxSpeed = other.maxSpeed;
        acceleration = other.acceleration;
        handling = other.handling;
        brake = other.brake;
    }
}
