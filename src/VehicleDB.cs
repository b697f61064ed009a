/*
 * Holds the configured player and AI vehicles and builds lookup structures over them. Prepare runs
 * at most once per instance: it drops missing entries, initialises each player vehicle's specs
 * from vehicleLevelSpecs, and indexes the vehicle in vehicleList and vehiclesById. Init repeats
 * the indexing without the once guard or the cleanup, and also sorts the AI vehicles into
 * overtakeAiVehicles and aiVehicles. UpdateSpecs relies on vehiclesById having been filled by one
 * of them.
 */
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

	public VehicleList vehicles = new VehicleList();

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
		// A negative index leaves currentSpec as InitializeSpecs set it; otherwise the upgrade at
		// that index is copied in. An unknown id throws from the dictionary lookup.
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
			// Dictionary.Add throws on a repeated vehicleId.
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
			// The Contains checks keep repeated Init calls from adding an AI vehicle twice;
			// isOvertake sends each entry to exactly one of the two arrays.
			if (this.m_aiVehicles[j].isOvertake && !this.overtakeAiVehicles.Contains(this.m_aiVehicles[j]))
			{
				List<VehicleAIObj> overtakeList = this.overtakeAiVehicles.ToList();
				overtakeList.Add(this.m_aiVehicles[j]);
				this.overtakeAiVehicles = overtakeList.ToArray();
			}
			if (!this.m_aiVehicles[j].isOvertake && !this.aiVehicles.Contains(this.m_aiVehicles[j]))
			{
				List<VehicleAIObj> aiList = this.aiVehicles.ToList();
				aiList.Add(this.m_aiVehicles[j]);
				this.aiVehicles = aiList.ToArray();
			}
		}
	}

	private void RemoveNullObjects()
	{
		List<VehicleObj> userList = this.vehicles.userVehicles.ToList();
		// Iterates the original array while removing from a copy, because a collection cannot
		// change during its own foreach; the negation uses Unity's object test, which also catches
		// destroyed assets.
		foreach (VehicleObj vehicleObj in this.vehicles.userVehicles)
		{
			if (!vehicleObj)
			{
				userList.Remove(vehicleObj);
			}
		}
		this.vehicles.userVehicles = userList.ToArray();
		List<VehicleAIObj> aiList = this.vehicles.aiVehicles.ToList();
		foreach (VehicleAIObj vehicleAIObj in this.vehicles.aiVehicles)
		{
			if (vehicleAIObj == null || vehicleAIObj.self == null || vehicleAIObj.self.prefab == null)
			{
				aiList.Remove(vehicleAIObj);
			}
		}
		this.vehicles.aiVehicles = aiList.ToArray();
	}

	[Serializable]
	public class VehicleList
	{
		public VehicleObj[] userVehicles;

		public VehicleAIObj[] aiVehicles;
	}
}
