/*
 * Drives one FMOD Studio engine event per vehicle from the state of the sibling VehicleController
 * and the level's LevelManager. Start creates the event, looks up its named parameters, rebuilds
 * the RPM curve around the controller's gear-change points, and then calls InitFmod. Init starts
 * the event and opens a readiness flag after a wait; until that flag is set, Update only holds the
 * parameters at zero. Once ready, each Update steers RPM, tire rolling and gear-shift ramps.
 * Collision callbacks forwarded through the public CollisionEnter, CollisionStay and CollisionExit
 * methods feed the Crash and MetalScrape parameters. Level-state and pause events reset, stop or
 * pause the event.
 */
using FMOD.Studio;
using System;
using System.Collections;
using UnityEngine;
using FMODUnity;


public class VehicleAudioController : MonoBehaviour
{
    /// <summary>
    /// Crash parameter values used in turn by PlayCrash, one per accepted crash. The array must not
    /// be empty once a crash gets through its checks.
    /// </summary>
    [SerializeField] float[] crashValues;
    [SerializeField] AnimationCurve engineCurve;
    /// <summary>
    /// Overwritten in Start with the engine curve's keys, so values set in the Inspector are not
    /// kept.
    /// </summary>
    [SerializeField] Keyframe[] gearRPMLimits;

    [Header("-- MOTOR --")]
    public string engineSoundPath;

    [Header("-- SMOOTH --")]
    [Range(0.01f, 10)]
    [SerializeField] float loadSmooth = 2f,
        rpmUpSmooth = 0.7f,
        rpmDownSmooth = 1.5f;
    
    float soundRPM;

    Transform m_Transform;
    Rigidbody m_Rigidbody;
    EventInstance engineSound;
    ParameterInstance motor;
    ParameterInstance loadParam, tireRolling, crash, handbrake,
        gear, metalScrape;

    float engineSoundRPM, load;
    int prevGear;

    float gearUpTime;
    float curveSpeed;

    [Range(0, 1)]
    [SerializeField] float tireRollingStartVal = 0.26f;
    [SerializeField] [Range(0, 1)] float tireRollingEndVal = 0.31f;

    [SerializeField] [Range(0, 1)] float driftingStartVal = 0.32f;
    [Range(0, 1)] [SerializeField] float driftingEndVal = 0.52f;

    [Serializable]
    class GearValue { public float start, end; }
    /// <summary>
    /// Start and end pairs for the Gear parameter ramp. GearUp uses them in turn, wrapping back to
    /// the first entry after the last.
    /// </summary>
    [SerializeField] GearValue[] gearValues = new GearValue[3];
    GearValue gearValue;
    /// <summary>
    /// Starts at -1 so the first GearUp call picks entry 0.
    /// </summary>
    int gearValInd = -1;

    bool m_canPlayGearUp = true;
    /// <summary>
    /// Refreshes the cached flag whenever a LevelManager exists, so gear sounds play only while the
    /// level is Started. With no LevelManager it returns the last value seen, which starts as true.
    /// </summary>
    bool canPlayGearUp {
        get {
            if(null != LevelManager.Instance)
            { m_canPlayGearUp = LevelManager.Instance.levelState == LevelState.Started; }
            return m_canPlayGearUp;
        }
    }

    float driftingVal = 0.32f;
    /// <summary>
    /// Proxies LevelManager's drifting flag. It reads false and ignores writes when there is no
    /// LevelManager.
    /// </summary>
    bool isDrifting {
        get { if (null != LevelManager.Instance) { return LevelManager.Instance.isDrifting; } else { return false; } }
        set { if (null != LevelManager.Instance) { LevelManager.Instance.isDrifting = value; } }
    }

    // Scraping vars
    float soundRpm, lastSpeed, smoothSpeed;
    float scrapeStartTime;
    bool readyToPlaySound = false;

    // Crash vars
    int crashSoundInd = -1;

    VehicleController m_controller;
    float lastCrashTime;
    bool isScraping;
    float scrapeVal;
    bool collisionDetected;
    int gearNum {
        get {
            return vehicleController.gearNum;
        }
    }
    int gearCount {
        get {
            return vehicleController.gearCount;
        }
    }
    float finishInSec = 0.5f,
        m_ActualLerpTime = 0f;

    Keyframe[] gearFrames {
        get {
            return vehicleController.gearFrames;
        }
    }



    /// <summary>
    /// Returns 0.02 for the first two frames, then the unscaled frame time capped at
    /// Time.maximumDeltaTime.
    /// </summary>
    float unscaledDeltaTime {
        get {
            if (Time.frameCount <= 2)
                return 0.02f;
            return Mathf.Min(Time.unscaledDeltaTime, Time.maximumDeltaTime);
        }
    }

    bool footbrakePressed {
        get {
            return vehicleController.footbrakePressed;
        }
    }

    bool gasPressed {
        get {
            return vehicleController.gasPressed;
        }
    }

    bool isIdle {
        get {
            return vehicleController.isIdle;
        }
    }

    /// <summary>
    /// Looks up and caches the VehicleController on first use, so the properties that proxy it work
    /// even before Awake has run.
    /// </summary>
    VehicleController vehicleController {
        get {
            if (m_controller == null)
                m_controller = GetComponent<VehicleController>();
            return m_controller;
        }
    }

    void Awake()
    {
        m_Transform = transform;
        m_Rigidbody = GetComponent<Rigidbody>();
        readyToPlaySound = false;
    }

    // Use this for initialization
    void Start ()
    {
        engineSound = RuntimeManager.CreateInstance(engineSoundPath);

        if (engineSound.getParameter("RPM", out motor) != FMOD.RESULT.OK)
            Debug.Log("MOTOR SESİNDE RPM PARAMETRESİ BULUNAMADI");
        
        if (engineSound.getParameter("TireRolling", out tireRolling) != FMOD.RESULT.OK)
            Debug.Log("MOTOR SESİNDE TireRolling PARAMETRESİ BULUNAMADI");
        else
            tireRolling.setValue(0);
        if (engineSound.getParameter("Crash", out crash) != FMOD.RESULT.OK)
            Debug.Log("MOTOR SESİNDE Crash PARAMETRESİ BULUNAMADI");
        else
            crash.setValue(0);
        if (engineSound.getParameter("Handbrake", out handbrake) != FMOD.RESULT.OK) { }


        if (engineSound.getParameter("MetalScrape", out metalScrape) != FMOD.RESULT.OK)
            Debug.Log("MOTOR SESİNDE MetalScrape PARAMETRESİ BULUNAMADI");
        else
            metalScrape.setValue(0);

        if (engineSound.getParameter("Load", out loadParam) != FMOD.RESULT.OK)
            Debug.Log("MOTOR SESİNDE Load PARAMETRESİ BULUNAMADI");

        if (engineSound.getParameter("Gear", out gear) != FMOD.RESULT.OK)
            Debug.Log("MOTOR SESİNDE Gear PARAMETRESİ BULUNAMADI");
        else
            gear.setValue(0);

        // Rebuilds the curve from its own key values, moving the key times onto the controller's
        // gear-change points. Each boundary gets two keys 0.02 apart, so the curve can change
        // sharply at each shift. This needs at least ten curve keys and six gear frames, or an
        // index will be out of range.
        gearRPMLimits = engineCurve.keys;

        gearRPMLimits[1].time = gearFrames[1].time;
        gearRPMLimits[2].time = gearFrames[1].time + 0.02f;

        gearRPMLimits[3].time = gearFrames[2].time;
        gearRPMLimits[4].time = gearFrames[2].time + 0.02f;

        gearRPMLimits[5].time = gearFrames[3].time;
        gearRPMLimits[6].time = gearFrames[3].time + 0.02f;

        gearRPMLimits[7].time = gearFrames[4].time;
        gearRPMLimits[8].time = gearFrames[4].time + 0.02f;

        gearRPMLimits[9].time = gearFrames[5].time;

        engineCurve = new AnimationCurve(gearRPMLimits);

        // Sets the 3D attenuation distances on the event to 10 for the minimum and 80 for the
        // maximum.
        engineSound.setProperty(FMOD.Studio.EVENT_PROPERTY.MINIMUM_DISTANCE, 10);
        engineSound.setProperty(FMOD.Studio.EVENT_PROPERTY.MAXIMUM_DISTANCE, 80);

        InitFmod();
    }

    private void Update()
    {
        // Runs until Init's wait has finished, and again after any ResetFMOD. It keeps these
        // parameters at zero and clears drifting each frame, but it leaves the RPM value alone.
        if (!readyToPlaySound)
        {
            tireRolling.setValue(0);
            crash.setValue(0);
            metalScrape.setValue(0);
            gear.setValue(0);
            isDrifting = false;
            return;
        }

        var delta = Time.deltaTime;
        // Only a rise in gear number counts as a shift. Restarting the GearUp coroutine by name
        // cancels any ramp already running, so each upshift plays its own ramp from the start.
        var changeGear = prevGear < gearNum;
        if (changeGear && canPlayGearUp && gearNum > 0)
        {
            StopCoroutine("GearUp");
            StartCoroutine("GearUp");
            gearUpTime = Time.time;
        }

        // Speed as a fraction of the maximum, used as the curve's x value. For example, 60 against
        // a maxSpeed of 120 gives 0.5.
        curveSpeed = vehicleController.currentSpeedKMH/vehicleController.maxSpeed;

        if (isIdle) // boşta
        {
            // The Lerp factor is a per-frame fraction of the remaining gap. With rpmDownSmooth 1.5
            // and a 0.02 s frame, RPM moves 3% of the way each frame. Idle falls toward the first
            // key's value, and braking while reversing falls toward the second key's value.
            engineSoundRPM = Mathf.Lerp(engineSoundRPM, gearRPMLimits[0].value, rpmDownSmooth * delta);
        }
        else
        {
            if (footbrakePressed) // frene basıyorum
            {
                if (vehicleController.isReversing)
                    engineSoundRPM = Mathf.Lerp(engineSoundRPM, gearRPMLimits[1].value, rpmDownSmooth * delta);
                else
                    engineSoundRPM = Mathf.Lerp(engineSoundRPM, gearRPMLimits[0].value, rpmDownSmooth * delta);
            }
            else // frene basmıyorum
            {
                if (vehicleController.isReversing)
                {
                    engineSoundRPM = Mathf.Lerp(engineSoundRPM, gearRPMLimits[0].value, rpmDownSmooth * delta);
                }
                else
                {
                    // Only when driving forward without the brake does the RPM follow the rebuilt
                    // gear curve at the current speed.
                    soundRpm = engineCurve.Evaluate(curveSpeed);
                    engineSoundRPM = Mathf.Lerp(engineSoundRPM, soundRpm, rpmUpSmooth * delta);
                }
            }
        }

        motor.setValue(engineSoundRPM);

        if (isDrifting)
        {
            // While drifting, the value eases from driftingStartVal toward driftingEndVal. It
            // snaps back to the start value as soon as drifting stops.
            driftingVal = Mathf.Lerp(driftingVal, driftingEndVal, delta);
            
            tireRolling.setValue(driftingVal);
        }
        else
        {
            driftingVal = driftingStartVal;

            // Scales rolling noise with speed. At curveSpeed 0.5 the factor is 0.6, giving 0.26 +
            // 0.05 × 0.6 = 0.29; the end value is reached from about 0.83 upward.
            var rollingVal = Mathf.Lerp(tireRollingStartVal, tireRollingEndVal, curveSpeed * 1.2f);
            tireRolling.setValue(rollingVal);
        }

        // Updates the event's position and velocity every frame so that 3D panning and attenuation
        // follow the car.
        engineSound.set3DAttributes(RuntimeUtils.To3DAttributes(m_Transform, m_Rigidbody));
        // Stored after the shift check, so the next frame compares against this frame's gear.
        prevGear = gearNum;

        float scrapeValTemp = 0f;
        metalScrape.getValue(out scrapeValTemp);

        // Clears a MetalScrape value that is left over when no contact is being reported, or once
        // the 3-second scrape window has passed.
        if (scrapeValTemp > 0f)
        {
            if (!collisionDetected)
            {
                metalScrape.setValue(0f);
            }
            else
            {
                if (scrapeStartTime + 3f < Time.time)
                {
                    collisionDetected = false;
                    metalScrape.setValue(0f);
                }
            }
        }
    }

    public void StopFMOD()
    {
        try
        {
            engineSound.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        }
        catch { }
    }

    public void StartFMOD()
    {
        try
        {
            engineSound.start();
        }
        catch { }
    }

    /// <summary>
    /// Calls setPaused only when the wanted state differs from the current one. Exceptions here are
    /// caught and ignored, as in StopFMOD and StartFMOD.
    /// </summary>
    public void PauseFMOD(bool setPaused = true)
    {
        try
        {
            bool paused = false;
            engineSound.getPaused(out paused);

            if (paused != setPaused)
                engineSound.setPaused(setPaused);
        }
        catch { }
    }

    void OnGamePaused(bool isPaused)
    {
        PauseFMOD(isPaused);
    }

    /// <summary>
    /// Subscriptions are paired with the removals in OnDisable, and disabling the component also
    /// stops the sound.
    /// </summary>
    private void OnEnable()
    {
        Delegates.OnGamePaused += OnGamePaused;
        Delegates.OnLevelStateChanged += OnLevelStateChanged;
        Delegates.OnVolumeChanged += OnVolumeChanged;
    }

    /// <summary>
    /// Starting a level reruns Init, with its reset and wait. The finishing states zero every
    /// parameter and fade the event out.
    /// </summary>
    void OnLevelStateChanged(LevelState state)
    {
        switch (state)
        {
            case LevelState.Started:
                InitFmod();
                break;
            case LevelState.GameOver:
            case LevelState.RoundFinished:
            case LevelState.BonusRoundFinished:
                ResetFMOD();
                StopFMOD();
                break;
        }
    }

    void InitFmod()
    {
        StartCoroutine(Init());
    }

    /// <summary>
    /// Resets, starts the event and applies the saved volume, then waits for Yielders.Get(1.5f)
    /// before Update may drive the parameters.
    /// </summary>
    IEnumerator Init()
    {
        ResetFMOD();
        StartFMOD();
        if (GameManager.Instance != null)
        {
            OnVolumeChanged(GameManager.Instance.options.volume);
        }
        yield return Yielders.Get(1.5f);
        readyToPlaySound = true;
    }

    /// <summary>
    /// Stops any gear ramp first, so it cannot write Gear after the parameters have been zeroed.
    /// </summary>
    void ResetFMOD()
    {
        StopCoroutine("GearUp");
        isDrifting = false;
        readyToPlaySound = false;
        tireRolling.setValue(0);
        motor.setValue(0);
        crash.setValue(0);
        metalScrape.setValue(0);
        gear.setValue(0);
    }

    /// <summary>
    /// Stops the event before releasing it.
    /// </summary>
    private void OnDestroy()
    {
        StopFMOD();
        engineSound.release();
    }

    private void OnDisable()
    {
        Delegates.OnGamePaused -= OnGamePaused;
        Delegates.OnLevelStateChanged -= OnLevelStateChanged;
        Delegates.OnVolumeChanged -= OnVolumeChanged;
        StopFMOD();
    }

    void OnVolumeChanged(float vol)
    {
        engineSound.setVolume(vol);
    }

    public void ChangeListenerLocation(Transform location)
    {
        try
        {
            FMODUnity.RuntimeManager.SetListenerLocation(location);
        }
        catch { }
    }

    /// <summary>
    /// Opens the 3-second scrape window for any offroad contact. For car contacts it opens only
    /// above a relative speed of 7 (squared magnitude over 49). The crash check runs either way.
    /// </summary>
    public void CollisionEnter(Collision col)
    {
        var layer = col.gameObject.layer;
        if (layer.Equals(Layers.offroad) || (layer.Equals(Layers.car) && col.relativeVelocity.sqrMagnitude > 7f * 7f))
        {
            scrapeStartTime = Time.time;
        }

        StartCoroutine(PlayCrash(col));
    }

    /// <summary>
    /// Skipped while scraping. Metal layers need a squared relative speed of at least 25, and other
    /// layers at least 1000. Both share a 1.3 s cooldown. With three crash values, successive
    /// crashes use indices 0, 1, 2, 0, and so on. The Crash value is held for about 0.1 s and then
    /// cleared.
    /// </summary>
    IEnumerator PlayCrash(Collision col)
    {
        if (isScraping)
            yield break;

        var objLayer = col.gameObject.layer;
        bool metalLayer = objLayer.Equals(Layers.offroad) || objLayer.Equals(Layers.car);
        var crashForce = col.relativeVelocity.sqrMagnitude;
        if (metalLayer)
        {
            if (crashForce < 25f || lastCrashTime + 1.3f > Time.time)
                yield break;
        }
        else
        {
            if (crashForce < 1000f || lastCrashTime + 1.3f > Time.time)
                yield break;
        }

        lastCrashTime = Time.time;

        crashSoundInd++;
        if (crashSoundInd >= crashValues.Length)
            crashSoundInd = 0;

        crash.setValue(crashValues[crashSoundInd]);
        yield return Yielders.Get(0.1f);
        crash.setValue(0f);
        yield return null;
    }

    /// <summary>
    /// Below a relative speed of 7, the scrape sound is muted for this contact.
    /// </summary>
    public void CollisionStay(Collision col)
    {
        if (col.relativeVelocity.sqrMagnitude < 7f*7f)
        {
            metalScrape.setValue(0f);
            return;
        }

        var layer = col.gameObject.layer;
        // A contact scrapes for at most 3 s after scrapeStartTime.
        if ((layer.Equals(Layers.offroad) || layer.Equals(Layers.car)) && scrapeStartTime + 3f >= Time.time)
        {
            collisionDetected = true;
            // The value eases toward 1 at twice the frame time. With 0.02 s frames it goes 0.04,
            // then about 0.078, so isScraping turns true on the second qualifying call.
            scrapeVal = Mathf.Lerp(scrapeVal, 1f, Time.deltaTime * 2f);
            isScraping = scrapeVal > 0.05f;
            metalScrape.setValue(scrapeVal);
        }
        else
        {
            collisionDetected = false;
        }
    }

    /// <summary>
    /// Leaving an offroad or car contact resets all scrape state, so the next contact starts the
    /// ramp again from zero.
    /// </summary>
    public void CollisionExit(Collision col)
    {
        var layer = col.gameObject.layer;
        if (layer.Equals(Layers.offroad) || layer.Equals(Layers.car))
        {
            isScraping = false;
            collisionDetected = false;
            scrapeVal = 0f;
            metalScrape.setValue(0f);
        }
    }

    /// <summary>
    /// Picks the next start and end pair in turn, then ramps the Gear parameter across it over
    /// finishInSec, one step per frame.
    /// </summary>
    IEnumerator GearUp()
    {
        if (gear == null)
            yield break;

        gearValInd += 1;
        if (gearValInd >= gearValues.Length)
            gearValInd = 0;

        gearValue = gearValues[gearValInd];

        m_ActualLerpTime = 0f;
        while (true)
        {
            m_ActualLerpTime += Time.deltaTime;
            // Works out to elapsed / finishInSec: at 0.25 s of 0.5 s this gives 0.5. Lerp clamps,
            // so after 0.5 s Gear is left at end and the ramp ends.
            var lerpPercentage = m_ActualLerpTime * 100f / finishInSec / 100f;
            
            float actualLerpValue = Mathf.Lerp(gearValue.start, gearValue.end, lerpPercentage);
            
            gear.setValue(actualLerpValue);
            if (lerpPercentage >= 1f)
                yield break;
            yield return null;
        }
    }
}
