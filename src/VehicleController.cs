using UnityEngine;

/// <summary>
/// The car's driving state: the driver's inputs, the speed from the Rigidbody and the gear.
/// Physics collisions are handed on to the VehicleAudioController on the same object.
/// </summary>
public class VehicleController : MonoBehaviour
{
    // km/h
    public float maxSpeed = 180f;
    public int gearCount = 5;
    // Shift points: time is the fraction of maxSpeed at which gearFrames[i] (i >= 1) is reached.
    public Keyframe[] gearFrames;

    [HideInInspector]
    public float currentSpeedKMH;
    [HideInInspector]
    public int gearNum;
    [HideInInspector]
    public bool gasPressed;
    [HideInInspector]
    public bool footbrakePressed;
    [HideInInspector]
    public bool isIdle = true;
    [HideInInspector]
    public bool isReversing;

    public float steerInput { get; private set; }
    public float accelInput { get; private set; }
    public float footbrakeInput { get; private set; }
    public float handbrakeInput { get; private set; }

    private Rigidbody body;

    void Awake()
    {
        body = GetComponent<Rigidbody>();
    }

    public void Move(float steering, float accel, float footbrake, float handbrake)
    {
        steerInput = steering;
        accelInput = accel;
        footbrakeInput = footbrake;
        handbrakeInput = handbrake;

        gasPressed = accel > 0f;
        // A negative accel is braking too.
        footbrakePressed = footbrake > 0f || accel < 0f;
        isIdle = !gasPressed && !footbrakePressed;
    }

    void FixedUpdate()
    {
        if (body == null)
        {
            return;
        }

        Vector3 velocity = body.velocity;
        currentSpeedKMH = velocity.magnitude * 3.6f;

        isReversing = Vector3.Dot(velocity, transform.forward) < 0f;

        gearNum = 0;
        float speedFraction = currentSpeedKMH / maxSpeed;
        for (int i = 1; i < gearFrames.Length; i++)
        {
            if (speedFraction >= gearFrames[i].time)
            {
                gearNum = i;
            }
        }
    }

    void OnCollisionEnter(Collision col)
    {
        VehicleAudioController sound = GetComponent<VehicleAudioController>();
        if (sound != null)
        {
            sound.CollisionEnter(col);
        }
    }

    void OnCollisionStay(Collision col)
    {
        VehicleAudioController sound = GetComponent<VehicleAudioController>();
        if (sound != null)
        {
            sound.CollisionStay(col);
        }
    }

    void OnCollisionExit(Collision col)
    {
        VehicleAudioController sound = GetComponent<VehicleAudioController>();
        if (sound != null)
        {
            sound.CollisionExit(col);
        }
    }
}
