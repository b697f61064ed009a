using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Steers toward a child transform named "Target" that moves along the track. The throttle is eased
/// off before corners or while spinning.
/// </summary>
public class VehiclePlayerAI : MonoBehaviour
{
    #region Members
    public enum BrakeCondition
    {
        NeverBrake,                 // The car simply accelerates at full throttle.
        TargetDirectionDifference,  // The car will brake according to the gradual steering angle of the AI car.
        TargetDistance,             // The car will brake as it approaches sharp changes in the track's direction.
    }

    // Instead of waypoints, target an empty object that we can move along the track, as waypoints
    // are too rigid, and don't allow for moving the target by players or projectiles(!).
    public bool m_Driving;
    const string TargetStr = "Target";
    Transform m_Target;
    [SerializeField] [Range(0f, 1f)] float m_CautiousSpeedFactor = 0.05f;           // Percentage of max speed to use when being maximally cautious.
    [SerializeField] [Range(0f, 180f)] float m_CautiousMaxAngle = 50f;              // Angle of approaching corner to treat as warranting maximum caution.
    [SerializeField] float m_CautiousMaxDistance = 100f;                            // Distance at which distance-based cautiousness begins.
    [SerializeField] float m_CautiousAngularVelocityFactor = 30f;                   // How cautious the AI should be when considering its own current angular velocity (i.e. easing off acceleration if spinning!).
    [SerializeField] float m_SteerSensitivity = 0.05f;                              // How sensitively the AI uses steering input to turn to the desired direction.
    [SerializeField] float m_AccelSensitivity = 0.04f;                              // How sensitively the AI uses the accelerator to reach the current desired speed.
    [SerializeField] float m_BrakeSensitivity = 1f;                                 // How sensitively the AI uses the brake to reach the current desired speed.
    [SerializeField] float m_LateralWanderDistance = 3f;                            // The amount that the AI will try to follow a route laterally (distance from center).
    [SerializeField] float m_LateralWanderSpeed = 0.1f;                             // The speed at which the AI will wander laterally.
    [SerializeField] [Range(0f, 1f)] float m_AccelWanderAmount = 0.1f;              // The amount by which the AI will wander around the target speed.
    [SerializeField] float m_AccelWanderSpeed = 0.1f;                               // The rate at which the AI will wander around the target speed.
    [SerializeField] BrakeCondition m_BrakeCondition = BrakeCondition.TargetDistance;   // What should the AI consider when accelerating/braking?
    Rigidbody m_Rigidbody;
    float slowDownFactor = 1f;
    Transform myTransform;
    float steeringSens;
    float handbrake;
    WaypointProgressTracker waypointProgressTracker;
    VehicleController vehicleController;

    Transform Target
    {
        get
        {
            if (m_Target == null)
            {
                // The hierarchy search repeats on every access until a match is found.
                m_Target = Custom.SearchHierarchyForBone(transform, TargetStr, false);
            }
            return m_Target;
        }
    }

    // A value between 0 and 100, drawn once in Awake, so the wander is smooth.
    float m_RandomPerlin;

    #endregion

    #region Methods

    // Use this for initialization
    void Awake()
    {
        myTransform = transform;
        vehicleController = GetComponent<VehicleController>();
        waypointProgressTracker = GetComponent<WaypointProgressTracker>();
        m_Rigidbody = GetComponent<Rigidbody>();
        m_RandomPerlin = Random.value * 100;
        Delegates.OnLevelStateChanged += OnLevelStateChanged;
    }

    private void OnDestroy()
    {
        Delegates.OnLevelStateChanged -= OnLevelStateChanged;
    }

    void OnLevelStateChanged(LevelState state)
    {
        // Driving, and the component itself, are enabled only in the Ready and Started states.
        // Every other state turns it off.
        m_Driving = (state == LevelState.Started || state == LevelState.Ready);
        enabled = m_Driving;
    }

    void FixedUpdate()
    {
        if (!enabled) return;

        // if we have no target or driving, return
        if (!Target || !m_Driving)
        {
            return;
        }

        Vector3 projectedForward = myTransform.forward;
        // Above 10% of maxSpeed, the velocity direction is used instead of the facing direction.
        // This way a sliding car judges corners by where it is actually going.
        if (m_Rigidbody.velocity.magnitude > vehicleController.maxSpeed * 0.1f)
        {
            projectedForward = m_Rigidbody.velocity;
        }

        // determine the desired speed according to the brake condition as well as another factors
        float desiredSpeed = vehicleController.maxSpeed;
        switch (m_BrakeCondition)
        {
            case BrakeCondition.TargetDirectionDifference:
                //	The AI calculates how much the upcoming road dirction has changed compared to the AI's own direction
                //	and slows down for long, sweeping corners, or fast direction changes.
                float approachingCornerAngle = Vector3.Angle(Target.forward, projectedForward);
                // Angular speed in rad/s times 30. 1 rad/s counts as 30°, which against the
                // default 50° maximum gives a caution of 0.6.
                float spinningAngle = m_Rigidbody.angularVelocity.magnitude * m_CautiousAngularVelocityFactor;
                float cautiousnessRequired = Mathf.InverseLerp(0, m_CautiousMaxAngle, Mathf.Max(spinningAngle, approachingCornerAngle));
                // The desired speed runs from maxSpeed down to m_CautiousSpeedFactor of it (5% by
                // default).
                desiredSpeed = Mathf.Lerp(vehicleController.maxSpeed, vehicleController.maxSpeed * m_CautiousSpeedFactor, cautiousnessRequired);
                break;

            case BrakeCondition.TargetDistance:
                //	The AI's speed is governed by the distance to the next corner.
                //  It slows down when close to corners by braking.
                Vector3 target_vector = Target.position - myTransform.position;
                // 0 at m_CautiousMaxDistance or farther, 1 at the target. At 25 away with the
                // default 100, the factor is 0.75.
                float distanceCautiousFactor = Mathf.InverseLerp(m_CautiousMaxDistance, 0, target_vector.magnitude);
                float spinningAngle1 = m_Rigidbody.angularVelocity.magnitude * m_CautiousAngularVelocityFactor;
                float cautiousnessRequired1 = Mathf.Max(Mathf.InverseLerp(0, m_CautiousMaxAngle, spinningAngle1), distanceCautiousFactor);
                desiredSpeed = Mathf.Lerp(vehicleController.maxSpeed, vehicleController.maxSpeed * m_CautiousSpeedFactor, cautiousnessRequired1);
                break;

            case BrakeCondition.NeverBrake:
                break;
        }

        Vector3 target_pos = Target.position;

        // Braking reacts far harder than accelerating. Being 10 under the desired speed gives
        // +0.4, while 10 over gives -10, clamped to -1.
        float accel_brake_sensitivity = (desiredSpeed < vehicleController.currentSpeedKMH) ? m_BrakeSensitivity : m_AccelSensitivity;
        float accelBrakeFactor = Mathf.Clamp((desiredSpeed - vehicleController.currentSpeedKMH) * accel_brake_sensitivity, -1f, 1f);
        
        // With the default wander amount of 0.1, this scales the factor by roughly 0.9 to 1.0.
        accelBrakeFactor *= 1 - m_AccelWanderAmount + (Mathf.PerlinNoise(Time.time * m_AccelWanderSpeed, m_RandomPerlin) * m_AccelWanderAmount);
        accelBrakeFactor *= slowDownFactor;
        
        Vector3 localTarget = myTransform.InverseTransformPoint(target_pos);
        float targetAngle = Mathf.Atan2(localTarget.x, localTarget.z) * Mathf.Rad2Deg;
        // The steering grows with the target's angle up to m_SteerSensitivity (at 20° or more with
        // the default 0.05); a target dead ahead gives none.
        float finalSteer = Mathf.Clamp(targetAngle * m_SteerSensitivity, -1f, 1f);

        // Set the car controls
        handbrake = 0;
        steeringSens =m_SteerSensitivity;
        float finalSteerVal = finalSteer * steeringSens;
        
        // Handbrake and the last input are always passed as 0.
        vehicleController.Move(finalSteerVal, accelBrakeFactor, handbrake, 0f);
    }

    public void SetDriving(bool driving)
    {
        m_Driving = driving;
    }
    #endregion
}
