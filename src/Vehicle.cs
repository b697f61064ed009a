/*
 * Serializable data for one vehicle. Every field except vehicleId starts non-null (an empty
 * upgrade array, fresh specs and fresh camera settings), and level starts at 1.
 */
using System;

[Serializable]
public class Vehicle
{
    public string vehicleId;
    public int level = 1;
    public int maxUpgradeLevel;
    public VehicleSpec[] upgrades = new VehicleSpec[0];
    public VehicleSpec defaultSpecs = new VehicleSpec();
    public VehicleSpec currentSpec = new VehicleSpec();
    public CameraSettings cameraSettings = new CameraSettings();
}
