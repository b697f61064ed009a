using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class VehicleDB : ScriptableObject
{
	[HideInInspector]
	public VehicleAIObj[] aiVehicles;

	[HideInInspector]
	public VehicleAIObj[] overtakeAiVehicles;

	private bool prepared = false;

	public VehicleDB.VehicleList vehicles = new VehicleDB.VehicleList();

	public VehicleObj[] userVehicles
	{
		get
		{
			return this.vehicles.userVehicles;
		}
	}

	private VehicleAIObj[] m_aiVehicles
	{
		get
		{
			return this.vehicles.aiVehicles;
		}
	}

	[HideInInspector]
	public List<Vehicle> vehicleList = new List<Vehicle>();

	public Dictionary<string, Vehicle> vehiclesById = new Dictionary<string, Vehicle>();

	[HideInInspector]
	public List<VehicleLevelSpec> vehicleLevelSpecs = new List<VehicleLevelSpec>();

	[HideInInspector]
	public List<VehicleLevelSpec> aiVehicleLevelSpecs = new List<VehicleLevelSpec>();

	public void UpdateSpecs(string _vehicleId, int _lastUpgradeInd)
	{
		if (_lastUpgradeInd < 0)
		{
			return;
		}
		
		if(this.vehiclesById[_vehicleId].upgrades.Length > 0 && this.vehiclesById[_vehicleId].upgrades[_lastUpgradeInd] != null)
		{
			this.vehiclesById[_vehicleId].currentSpec.Clone(this.vehiclesById[_vehicleId].upgrades[_lastUpgradeInd]);
		}
	}

	public void Prepare()
	{
		if (this.prepared)
		{
			return;
		}
		this.prepared = true;
		this.RemoveNullObjects();
		this.vehiclesById = new Dictionary<string, Vehicle>();
		this.vehicleList = new List<Vehicle>();
		for (int i = 0; i < this.userVehicles.Length; i++)
		{
			VehicleObj vehicleObj = this.userVehicles[i];
			vehicleObj.InitializeSpecs(this.vehicleLevelSpecs);
			this.vehicleList.Add(vehicleObj.vehicle);
			this.vehiclesById.Add(vehicleObj.vehicle.vehicleId, vehicleObj.vehicle);
		}
	}

	public void Init()
	{
		this.vehiclesById = new Dictionary<string, Vehicle>();
		this.vehicleList = new List<Vehicle>();
		for (int i = 0; i < this.userVehicles.Length; i++)
		{
			VehicleObj vehicleObj = this.userVehicles[i];
			vehicleObj.InitializeSpecs(this.vehicleLevelSpecs);
			this.vehicleList.Add(vehicleObj.vehicle);
			this.vehiclesById.Add(vehicleObj.vehicle.vehicleId, vehicleObj.vehicle);
		}
		for (int j = 0; j < this.m_aiVehicles.Length; j++)
		{
			if (this.m_aiVehicles[j].isOvertake && !this.overtakeAiVehicles.Contains(this.m_aiVehicles[j]))
			{
				List<VehicleAIObj> list = this.overtakeAiVehicles.ToList<VehicleAIObj>();
				list.Add(this.m_aiVehicles[j]);
				this.overtakeAiVehicles = list.ToArray();
			}
			if (!this.m_aiVehicles[j].isOvertake && !this.aiVehicles.Contains(this.m_aiVehicles[j]))
			{
				List<VehicleAIObj> list2 = this.aiVehicles.ToList<VehicleAIObj>();
				list2.Add(this.m_aiVehicles[j]);
				this.aiVehicles = list2.ToArray();
			}
		}
	}

	private void RemoveNullObjects()
	{
		List<VehicleObj> list = new List<VehicleObj>();
		list = this.vehicles.userVehicles.ToList<VehicleObj>();
		foreach (VehicleObj vehicleObj in this.vehicles.userVehicles)
		{
			if (!vehicleObj)
			{
				list.Remove(vehicleObj);
			}
		}
		this.vehicles.userVehicles = list.ToArray();
		List<VehicleAIObj> list2 = new List<VehicleAIObj>();
		list2 = this.vehicles.aiVehicles.ToList<VehicleAIObj>();
		foreach (VehicleAIObj vehicleAIObj in this.vehicles.aiVehicles)
		{
			if (vehicleAIObj == null || vehicleAIObj.self == null || vehicleAIObj.self.prefab == null)
			{
				list2.Remove(vehicleAIObj);
			}
		}
		this.vehicles.aiVehicles = list2.ToArray();
	}

	[Serializable]
	public class VehicleList
	{
		public VehicleObj[] userVehicles;

		public VehicleAIObj[] aiVehicles;
	}
}
