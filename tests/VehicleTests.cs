/*
 * Tests two areas. VehicleDB.Prepare gives each user vehicle a spec from vehicleLevelSpecs and its
 * upgrades, and skips entries that are null or unusable. Init splits the AI vehicles by
 * isOvertake. VehiclePlayerAI steers a VehicleController toward a child target, and it drives only
 * while the level is Ready or Started. Its brake condition decides between gas and footbrake.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class VehicleTests : SceneTest
{
    /// <summary>
    /// Builds a user vehicle with the given level, maxUpgradeLevel and number of empty upgrade
    /// slots, which Prepare fills from the level specs.
    /// </summary>
    static VehicleObj Car(string id, int level, int maxLevel, int upgrades)
    {
        VehicleObj o = ScriptableObject.CreateInstance<VehicleObj>();
        Vehicle v = o.vehicle;
        v.vehicleId = id; v.level = level; v.maxUpgradeLevel = maxLevel;
        v.upgrades = Enumerable.Range(0, upgrades).Select(i => new VehicleSpec()).ToArray();
        return o;
    }

    static VehicleAIObj Ai(bool overtake, bool prefab = true)
    {
        VehicleAIObj o = ScriptableObject.CreateInstance<VehicleAIObj>();
        o.isOvertake = overtake;
        // Leaving the prefab unset gives an AI entry that Prepare drops, as the second test shows.
        if (prefab) o.self.prefab = Prefab.Create("AI");
        return o;
    }

    static VehicleDB Db(VehicleObj[] users, params VehicleAIObj[] ai)
    {
        VehicleDB db = ScriptableObject.CreateInstance<VehicleDB>();
        db.vehicles.userVehicles = users;
        db.vehicles.aiVehicles = ai;
        // Four level specs with max speeds 100, 110, 120 and 130.
        db.vehicleLevelSpecs = new[] { 100f, 110f, 120f, 130f }.Select(s => new VehicleLevelSpec { maxSpeed = s }).ToList();
        return db;
    }

    [Fact]
    public void TheDatabaseGivesEachVehicleItsLevelSpecsAndUpgrades()
    {
        VehicleDB db = Db(new[] { Car("car", 2, 4, 2) });
        db.Prepare();
        Vehicle v = db.vehiclesById["car"];
        // Level 2 maps to the second spec (110). The two upgrades take the next specs, 120 and
        // 130.
        Assert.Equal(110f, v.currentSpec.technicSpec.maxSpeed);
        Assert.Equal(new[] { 120f, 130f }, v.upgrades.Select(u => u.technicSpec.maxSpeed));
        // Passing 1 selects the upgrade at index 1 (130). Passing -1 leaves it unchanged, and a
        // second Prepare does not reset it.
        db.UpdateSpecs("car", 1);
        Assert.Equal(130f, v.currentSpec.technicSpec.maxSpeed);
        db.UpdateSpecs("car", -1);
        Assert.Equal(130f, v.currentSpec.technicSpec.maxSpeed);
        db.Prepare();
        Assert.Equal(130f, v.currentSpec.technicSpec.maxSpeed);
    }

    [Fact]
    public void PrepareDropsMissingEntriesAndInitSortsTheAIOnce()
    {
        VehicleAIObj overtake = Ai(true), normal = Ai(false);
        VehicleDB db = Db(new[] { null, Car("far", 9, 9, 1), Car("car", 1, 2, 1) }, null, Ai(false, false), overtake, normal);
        db.Prepare();
        // The null user entry is dropped and the order of the others is kept.
        Assert.Equal(new[] { "far", "car" }, db.vehicleList.Select(v => v.vehicleId));
        // Level 9 is past the four specs, so the expected max speed is 0. Level 1's upgrade gets
        // the second spec, 110.
        Assert.Equal(0f, db.vehiclesById["far"].currentSpec.technicSpec.maxSpeed);
        Assert.Equal(110f, db.vehiclesById["car"].upgrades[0].technicSpec.maxSpeed);
        db.Init();
        // Calling Init twice must not add the AI vehicles again. The null entry and the entry
        // without a prefab appear in neither list.
        db.Init();
        Assert.Equal(new[] { overtake }, db.overtakeAiVehicles);
        Assert.Equal(new[] { normal }, db.aiVehicles);
    }

    /// <summary>
    /// Set by Driver so the tests can read the controller's inputs and move the body.
    /// </summary>
    VehicleController car;
    Rigidbody body;
    Transform target;

    LevelManager Driver(VehiclePlayerAI.BrakeCondition brake, Vector3 at)
    {
        LevelManager level = BuildLevel().level;
        GameObject go = Go("Car");
        car = Add<VehicleController>(go, "maxSpeed", 100f);
        body = Add<Rigidbody>(go);
        Add<VehiclePlayerAI>(go, "m_BrakeCondition", brake);
        // The target is a child of the car, so its local offset fixes the target's direction
        // relative to the car's heading.
        target = Go("Target", go.transform).transform;
        target.localPosition = at;
        go.SetActive(true);
        return level;
    }

    [Fact]
    public void TheAIDrivesTowardItsTargetOnceTheRaceStarts()
    {
        LevelManager level = Driver(VehiclePlayerAI.BrakeCondition.TargetDistance, new Vector3(200, 0, 200));
        level.ChangeLevelState(LevelState.Started);
        PlayerLoop.Run(0.1f);
        // A target at 45° to the front right gives a small positive steer and gas once the race
        // has started.
        Assert.Equal(0.05f, car.steerInput);
        Assert.True(car.gasPressed);
    }

    [Fact]
    public void TheAIDrivesOnlyWhenReadyOrStartedAndBrakesByItsCondition()
    {
        LevelManager level = Driver(VehiclePlayerAI.BrakeCondition.TargetDistance, new Vector3(-5, 0, 5));
        VehiclePlayerAI ai = car.GetComponent<VehiclePlayerAI>();
        // Moving forward at 20 toward a close target at the front left makes TargetDistance brake.
        body.velocity = new Vector3(0, 0, 20);
        level.ChangeLevelState(LevelState.Timeout);
        PlayerLoop.Run(0.1f);
        // In Timeout the AI is disabled and the car is idle. Ready enables it again.
        Assert.False(ai.enabled);
        Assert.True(car.isIdle);
        level.ChangeLevelState(LevelState.Ready);
        PlayerLoop.Run(0.1f);
        Assert.True(ai.enabled);
        Assert.Equal(-0.05f, car.steerInput);
        Assert.True(car.footbrakePressed);

        Serialized.Set(ai, "m_BrakeCondition", VehiclePlayerAI.BrakeCondition.NeverBrake);
        PlayerLoop.Run(0.1f);
        Assert.True(car.gasPressed);

        Serialized.Set(ai, "m_BrakeCondition", VehiclePlayerAI.BrakeCondition.TargetDirectionDifference);
        // TargetDirectionDifference keeps the gas on while the car is not turning and its velocity
        // points ahead. A yaw rate of 2, or a sideways velocity, makes it brake.
        PlayerLoop.Run(0.1f);
        Assert.True(car.gasPressed);
        body.angularVelocity = new Vector3(0, 2, 0);
        PlayerLoop.Run(0.1f);
        Assert.True(car.footbrakePressed);
        body.angularVelocity = Vector3.zero;
        body.velocity = new Vector3(20, 0, 0);
        PlayerLoop.Run(0.1f);
        Assert.True(car.footbrakePressed);

        level.ChangeLevelState(LevelState.GameOver);
        // GameOver disables the AI at once, without a frame being run.
        Assert.False(ai.enabled);
    }
}
