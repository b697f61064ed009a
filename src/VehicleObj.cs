/*
 * Wraps a vehicle's settings asset and fills its upgrade, default and current specs from a shared
 * list of per-level specs.
 */
using UnityEngine;
using System.Collections.Generic;

public class VehicleObj : ScriptableObject
{
    public Vehicle vehicle
    {
        get
        {
            return this.vehicleSettinngs.vehicle;
        }
    }

    public CameraSettings cameraSettings
    {
        get
        {
            return this.vehicleSettinngs.vehicle.cameraSettings;
        }
    }
        
    [HideInInspector]
    [SerializeField]
    private UIAtlas mAtlas;

    [HideInInspector]
    [SerializeField]
    private string mSpriteName;

    private WheelCollider[] wheels;

    [SerializeField]
    public VehicleSettings vehicleSettinngs = new VehicleSettings();

    public void InitializeSpecs(List<VehicleLevelSpec> vehicleLevels)
    {
        if (this.vehicle.upgrades.Length > 0)
        {
            int x = 0;
            // Example: level 2 with maxUpgradeLevel 5 gives upgrades 0 to 2 the specs at indices
            // 2, 3 and 4, while the defaults take index 1, since levels count from 1.
            for (int i = this.vehicle.level; i < this.vehicle.maxUpgradeLevel; i++)
            {
                try
                {
                    this.vehicle.upgrades[x++].technicSpec.Clone(vehicleLevels[i]);
                }
                catch
                {
                    Debug.Log(this.vehicle.vehicleId + " hata");
                }
            }    
        }

        // A missing entry is only logged, and currentSpec then copies whatever the defaults hold.
        try
        {
            this.vehicle.defaultSpecs.technicSpec.Clone(vehicleLevels[this.vehicle.level - 1]);
        }
        catch
        {
            Debug.Log(this.vehicle.vehicleId + " " + this.vehicle.level);
        }

        this.vehicle.currentSpec.Clone(this.vehicle.defaultSpecs);
    }
}
