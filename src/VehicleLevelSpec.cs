using System;

/// <summary>
/// The technical values of one vehicle level.
/// </summary>
[Serializable]
public class VehicleLevelSpec : TechnicSpec
{
}
