/*
 * Plays the game's sound effects and two soundtracks, with one AudioSource per sound and a public
 * method for each that takes a play flag. Awake keeps a single Instance, subscribes to game and
 * scene events, gathers the child sources and records each source's inspector volume as its
 * baseline. Each later play call multiplies that baseline by GameManager.Instance.options.volume,
 * after first checking the soundFx, uiSound or music option. Scene loads pick the menu or the
 * level soundtrack, taking the level clip and baseline from GameManager.Instance.tracksByName.
 * Pause, level-start and volume events act on the whole sources array or on the two soundtracks.
 */
using System;
using TbExtentions;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioController : MonoBehaviour
{
    /// <summary>
    /// OnSceneLoaded starts one of these two soundtracks, based on whether the loaded scene's name
    /// is a key of tracksByName.
    /// </summary>
    [SerializeField][Header("SOUNDTRACK")] AudioSource menuSoundtrack;
    [SerializeField] AudioSource levelSoundtrack;
    [Header("BASLANGIC")]
    [SerializeField]AudioSource getReady;
    [SerializeField] AudioSource roundIn, roundOut, go;
    [SerializeField] [Header("GAME OVER")] [Space(5)] 
    AudioSource finish;
    /// <summary>
    /// crowd is driven by CrowdClamping and gameOver by TimeUp, so these method names do not match
    /// their field names.
    /// </summary>
    [SerializeField] AudioSource hiscore, gameOverRow, totalEarnings, counter, gameOver, crowd;
    [SerializeField] [Header("GENEL")] [Space(5)] AudioSource achievementUnlocked;
    /// <summary>
    /// These effects are gated by options.soundFx. Overtake, duba and driftEarned play through
    /// PlayOneShot, so repeated calls overlap instead of being ignored.
    /// </summary>
    [SerializeField] AudioSource checkpoint, drifting, overtake, prize,  fxOpen, timeAlert, timeUpCounter, flip, coin, duba, driftEarned;
    [Header("BUTONLAR/UI")]
    [SerializeField] [Space(5f)] AudioSource unlock;
    /// <summary>
    /// These four UI sources are gated by options.uiSound instead of soundFx, and all of them play
    /// through PlayOneShot.
    /// </summary>
    [SerializeField] AudioSource upgrade, paint, errorMsg;
    /// <summary>
    /// Set in Awake by the first instance. A later instance destroys its own GameObject and leaves
    /// this value unchanged.
    /// </summary>
    public static AudioController Instance;
    /// <summary>
    /// Baseline volumes read once in GetOrgVolumes. Each play call sets volume to baseline times
    /// options.volume, so repeated calls never compound. levelSoundtrackOrgVol is replaced by each
    /// level's musicVolume on scene load.
    /// </summary>
    float getReadyOrgVol,roundInOrgVol,roundOutOrgVol,
        goOrgVol,finishOrgVol,hiscoreOrgVol,gameOverRowOrgVol,totalEarningsOrgVol,counterOrgVol,
        gameoverOrgVol,achievementUnlockedOrgVol,checkpointOrgVol,driftingOrgVol,overtakeOrgVol,
        prizeOrgVol,fxOpenOrgVol,
        timeAlertOrgVol,timeUpCounterOrgVol,flipOrgVol,menuSoundtrackOrgVol,
        levelSoundtrackOrgVol,
        coinOrgVol,crowdOrgVol, dubaOrgVol,driftEarnedOrgVol,unlockOrgVol,upgradeOrgVol,paintOrgVol,errorMsgOrgVol;

    /// <summary>
    /// Every AudioSource under this object, inactive ones included because of the true argument.
    /// PauseAll, ResumeAll, StopAll and OnGamePaused loop over this array.
    /// </summary>
    AudioSource[] sources;
    void Awake()
    {
        // Returning before the subscriptions means a duplicate never registers handlers or
        // overwrites Instance. Its OnDestroy then removes handlers it never added, which is a
        // no-op for C# events.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
    Delegates.OnGamePaused += OnGamePaused;
        Delegates.OnLevelStateChanged += OnLevelStateChanged;
        Delegates.OnVolumeChanged += OnVolumeChanged;
        Delegates.OnSoundtrackStateChanged += OnSoundtrackStateChanged;
    SceneManager.sceneLoaded+= OnSceneLoaded;
    SceneManager.sceneUnloaded += OnSceneUnLoaded;
    Delegates.OnAdWillDisplay += OnAdWillDisplay;
    Instance = this;
        sources = GetComponentsInChildren<AudioSource>(true);
        // Baselines must be captured here, before any play call rescales a source. Read later,
        // they would pick up already-scaled volumes and shrink on every call.
        GetOrgVolumes();
        
    }
 void OnAdWillDisplay(){
         }
   
    /// <summary>
    /// Records whether the most recent scene load or unload was a level scene.
    /// OnSoundtrackStateChanged uses it to choose which soundtrack to toggle.
    /// </summary>
    bool isLevelScene = true;
    /// <summary>
    /// A scene counts as a level only when GameManager.Instance exists and tracksByName contains
    /// its name. The ContainsKey check keeps the dictionary lookups below from throwing. Every
    /// other scene, including any scene loaded while GameManager.Instance is null, starts the menu
    /// soundtrack.
    /// </summary>
    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        isLevelScene = GameManager.Instance != null && GameManager.Instance.tracksByName.ContainsKey(scene.name);
        if (isLevelScene)
        {
            // The baseline is set before LevelSoundtrack runs so that its volume uses this track's
            // musicVolume. For example, musicVolume 0.6 with options.volume 0.5 gives 0.3.
            levelSoundtrackOrgVol = GameManager.Instance.tracksByName[scene.name].musicVolume;
            levelSoundtrack.clip = GameManager.Instance.tracksByName[scene.name].soundtrack;
            LevelSoundtrack();
        }
        else
        {
            MenuSoundtrack();
        }
    }
 /// <summary>
 /// Stops the soundtrack that matches the kind of scene being unloaded. It also overwrites
 /// isLevelScene with that scene's kind, so the last of the load and unload callbacks decides the
 /// flag.
 /// </summary>
 void OnSceneUnLoaded(Scene scene)
    {
        isLevelScene = GameManager.Instance != null && GameManager.Instance.tracksByName.ContainsKey(scene.name);
        if (isLevelScene)
        {
            LevelSoundtrack(false);
        }
        else
        {
            MenuSoundtrack(false);
        }
    }
    /// <summary>
    /// Stops leftover sounds whenever the component is enabled. StopAll spares levelSoundtrack.
    /// </summary>
    void OnEnable()
    {
        StopAll();
    }
    /// <summary>
    /// Pauses only the sources that are playing. Because the try wraps the whole loop, one
    /// exception skips the remaining sources, and the error is only logged.
    /// </summary>
    public void PauseAll()
    {
        try
        {
            foreach (AudioSource source in sources)
            {
                if (source.isPlaying)
                {
                    source.Pause();
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
/// <summary>
/// Calls UnPause on every source, whether it was paused or not. One exception ends the loop and is
/// only logged.
/// </summary>
public void ResumeAll()
    {
        try
        {
            foreach (AudioSource source in sources)
            {
              source.UnPause();
                
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// Removes the same seven handlers that Awake adds.
    /// </summary>
    void OnDestroy()
    {
        Delegates.OnGamePaused -= OnGamePaused;
        Delegates.OnLevelStateChanged -= OnLevelStateChanged;
        Delegates.OnVolumeChanged -= OnVolumeChanged;
        Delegates.OnSoundtrackStateChanged -= OnSoundtrackStateChanged;
        SceneManager.sceneLoaded -=OnSceneLoaded;
        SceneManager.sceneUnloaded-=OnSceneUnLoaded;
        Delegates.OnAdWillDisplay-=OnAdWillDisplay;
    }
    /// <summary>
    /// true starts and false stops the soundtrack for the current scene kind. Both paths still
    /// check options.music, so while music is off either value stops it.
    /// </summary>
    void OnSoundtrackStateChanged(bool state)
    {
        if (!isLevelScene)
        {
            MenuSoundtrack(state);
        }
        else
        {
            LevelSoundtrack(state);
        }
    }
    /// <summary>
    /// vol multiplies the stored baselines, so only the two soundtracks change at once. Effect
    /// sources pick up the new value the next time their method runs. This sets volume directly,
    /// without the tween LevelSoundtrack uses. For example, a baseline of 0.6 with vol 0.5 gives
    /// 0.3.
    /// </summary>
    void OnVolumeChanged(float vol)
    {
        menuSoundtrack.volume = menuSoundtrackOrgVol * vol;
        levelSoundtrack.volume = levelSoundtrackOrgVol * vol;
    }
    /// <summary>
    /// Pausing mutes sources instead of pausing them, so playback keeps advancing silently. Sources
    /// that start while paused are not muted. Unpausing clears mute on every muted source,
    /// including a level soundtrack muted by MuteLevelSoundtrack.
    /// </summary>
    void OnGamePaused(bool isPaused)
    {
        foreach (AudioSource source in sources)
        {
    
            if (isPaused && source.isPlaying)
            {
                source.mute = true;
            }
            else if (!isPaused && source.mute)
            {
                source.mute = false;
            }
        }
    }
    /// <summary>
    /// Only LevelState.Started has an effect; other states are ignored.
    /// </summary>
    void OnLevelStateChanged(LevelState state)
    {
        if (state == LevelState.Started)
        {
            StopAll();
        }
    }
    /// <summary>
    /// Stops and unmutes every source except levelSoundtrack, so level music carries on through
    /// level start, RoundFinished and TimeUp. The menu soundtrack is stopped like any effect.
    /// </summary>
    public void StopAll()
    {
        try
        {
            foreach (AudioSource source in sources)
            {
                if (source != levelSoundtrack)
                {
                    source.Stop();
                    source.mute = false;
                }

            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// Every serialized source must be assigned. An unassigned one throws here, outside any try,
    /// and the baselines after it stay at zero.
    /// </summary>
    void GetOrgVolumes()
    {
        getReadyOrgVol = getReady.volume;
        roundInOrgVol = roundIn.volume;
        roundOutOrgVol = roundOut.volume;
        goOrgVol = go.volume;
        finishOrgVol = finish.volume;
        hiscoreOrgVol = hiscore.volume;
        gameOverRowOrgVol = gameOverRow.volume;
        totalEarningsOrgVol = totalEarnings.volume;
        counterOrgVol = counter.volume;
        gameoverOrgVol = gameOver.volume;
        achievementUnlockedOrgVol = achievementUnlocked.volume;
        checkpointOrgVol = checkpoint.volume;
        driftingOrgVol = drifting.volume;
        overtakeOrgVol = overtake.volume;
        prizeOrgVol = prize.volume;
        fxOpenOrgVol = fxOpen.volume;
        timeAlertOrgVol = timeAlert.volume;
        timeUpCounterOrgVol = timeUpCounter.volume;
        flipOrgVol = flip.volume;
        menuSoundtrackOrgVol = menuSoundtrack.volume;
        // This is only a starting value; OnSceneLoaded replaces it for level scenes.
        levelSoundtrackOrgVol = levelSoundtrack.volume;
        coinOrgVol = coin.volume;
        crowdOrgVol = crowd.volume;
        dubaOrgVol = duba.volume;
        driftEarnedOrgVol = driftEarned.volume;
        unlockOrgVol= unlock.volume;
        upgradeOrgVol = upgrade.volume;
        paintOrgVol = paint.volume;
        errorMsgOrgVol = errorMsg.volume;

    }
    /// <summary>
    /// Pattern shared by the effect methods. A missing clip returns without touching the source. If
    /// GameManager exists and the option is off, the source is stopped whatever play says.
    /// Otherwise volume is reset to baseline times options.volume, for example 0.8 × 0.5 = 0.4.
    /// play true starts the source only if it is not already playing, so repeat calls do not
    /// restart it, and play false stops it. With no GameManager, the source plays at its last
    /// volume.
    /// </summary>
    public void GetReady(bool play = true)
    {
        try
        {
            if (getReady.clip == null)
            {
                return;
            }
            if (GameManager.Instance != null)
            {
                if (!GameManager.Instance.options.soundFx)
                {
                    getReady.Stop();

                    return;
                }
                getReady.volume = getReadyOrgVol * GameManager.Instance.options.volume;
            }
            if (play && !getReady.isPlaying)
            {
                getReady.Play();
            }
            else if (!play)
            {
                getReady.Stop();
            }
        }
        catch (Exception e)
        {
            // Exceptions are logged by message only, so the caller is never told that the sound
            // failed.
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// Same flow as GetReady, on the roundIn source.
    /// </summary>
    public void RoundIn(bool play = true)
    {
        try
        {
            if (roundIn.clip == null)
            {
                return;
            }
            if (GameManager.Instance != null)
            {
                if (!GameManager.Instance.options.soundFx)
                {
                    roundIn.Stop();

                    return;
                }
                roundIn.volume = roundInOrgVol * GameManager.Instance.options.volume;
            }
            if (play && !roundIn.isPlaying)
            {
                roundIn.Play();
            }
            else if (!play)
            {
                roundIn.Stop();
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// Same flow as GetReady, on the roundOut source.
    /// </summary>
    public void RoundOut(bool play = true)
    {
        try
        {
            if (roundOut.clip == null)
            {
                return;
            }
            if (GameManager.Instance != null)
            {
                if (!GameManager.Instance.options.soundFx)
                {
                    roundOut.Stop();

                    return;
                }
                roundOut.volume = roundOutOrgVol * GameManager.Instance.options.volume;
            }
            if (play && !roundOut.isPlaying)
            {
                roundOut.Play();
            }
            else if (!play)
            {
                roundOut.Stop();
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// Same flow as GetReady, on the go source.
    /// </summary>
    public void Go(bool play = true)
    {
        try
        {
            if (go.clip == null)
            {
                return;
            }
            if (GameManager.Instance != null)
            {
                if (!GameManager.Instance.options.soundFx)
                {
                    go.Stop();

                    return;
                }
                go.volume = goOrgVol * GameManager.Instance.options.volume;
            }
            if (play && !go.isPlaying)
            {
                go.Play();
            }
            else if (!play)
            {
                go.Stop();
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// StopAll runs first, even before the clip check, so every source except levelSoundtrack stops
    /// whenever this is called. StopAll also stops finish, so the isPlaying test below is then
    /// always false, and play true restarts finish from the beginning.
    /// </summary>
    public void RoundFinished(bool play = true)
    {
        try
        {
            StopAll();
            if (finish.clip == null)
            {
                return;
            }
            if (GameManager.Instance != null)
            {
                if (!GameManager.Instance.options.soundFx)
                {
                    finish.Stop();

                    return;
                }
                finish.volume = finishOrgVol * GameManager.Instance.options.volume;
            }
            if (play && !finish.isPlaying)
            {
                finish.Play();
            }
            else if (!play)
            {
                finish.Stop();
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// play has no default here. With GameManager present and soundFx on, play true starts the
    /// crowd only if it is silent, and play false stops it.
    /// </summary>
    public void CrowdClamping(bool play)
    {
        try
        {
            if (GameManager.Instance != null)
            {
                if (!GameManager.Instance.options.soundFx)
                {
                    crowd.Stop();

                    return;
                }
                crowd.volume = crowdOrgVol * GameManager.Instance.options.volume;
            }
            if (play && !crowd.isPlaying)
            {
                crowd.Play();
            }
            else if (!play)
            {
                crowd.Stop();
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// Same flow as GetReady, on the hiscore source.
    /// </summary>
    public void HiScore(bool play = true)
    {
        try
        {
            if (hiscore.clip == null)
            {
                return;
            }
            if (GameManager.Instance != null)
            {

                if (!GameManager.Instance.options.soundFx)
                {
                    hiscore.Stop();

                    return;
                }
                hiscore.volume = hiscoreOrgVol * GameManager.Instance.options.volume;
            }
            if (play && !hiscore.isPlaying)
            {
                hiscore.Play();
            }
            else if (!play)
            {
                hiscore.Stop();
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// Uses PlayOneShot, so each play true starts another overlapping copy even while one is still
    /// sounding. The one-shot plays at the volume just set above.
    /// </summary>
    public void GameOverRow(bool play = true)
    {
        try
        {
            if (gameOverRow.clip == null)
            {
                return;
            }
            if (GameManager.Instance != null)
            {
             
                if (!GameManager.Instance.options.soundFx)
                {
                    gameOverRow.Stop();

                    return;
                }
                gameOverRow.volume = gameOverRowOrgVol * GameManager.Instance.options.volume;
            }
            if (play )
            {
               gameOverRow.PlayOneShot(gameOverRow.clip);
            }
            else if (!play)
            {
                gameOverRow.Stop();
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// Same flow as GetReady, on the totalEarnings source.
    /// </summary>
    public void TotalEarnings(bool play = true)
    {
        try
        {
            if (totalEarnings.clip == null)
            {
                return;
            }
            if (GameManager.Instance != null)
            {
              
                if (!GameManager.Instance.options.soundFx)
                {
                    totalEarnings.Stop();

                    return;
                }
                totalEarnings.volume = totalEarningsOrgVol * GameManager.Instance.options.volume;
            }
            if (play && !totalEarnings.isPlaying)
            {
                totalEarnings.Play();
            }
            else if (!play)
            {
                totalEarnings.Stop();
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// Uses Play, not PlayOneShot, so calls made while counter is sounding are ignored instead of
    /// layered.
    /// </summary>
    public void Counter(bool play = true)
    {
        try
        {
            if (counter.clip == null)
            {
                return;
          }
            if (GameManager.Instance != null)
            {
                if (!GameManager.Instance.options.soundFx)
                {
                    counter.Stop();

                    return;
                }
                counter.volume = counterOrgVol * GameManager.Instance.options.volume;
            }
            if (play && !counter.isPlaying)
            {
                counter.Play();
            }
            else if (!play)
            {
                counter.Stop();
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// Same flow as GetReady, on the achievementUnlocked source.
    /// </summary>
    public void AchievementUnlocked(bool play = true)
    {
        try
        {
            if (achievementUnlocked.clip == null)
            {
                return;
            }
            if (GameManager.Instance != null)
            {
              
                if (!GameManager.Instance.options.soundFx)
                {
                    achievementUnlocked.Stop();

                    return;
                }
                achievementUnlocked.volume = achievementUnlockedOrgVol * GameManager.Instance.options.volume;
            }
            if (play && !achievementUnlocked.isPlaying)
            {
                achievementUnlocked.Play();
            }
            else if (!play)
            {
                achievementUnlocked.Stop();
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// Same flow as GetReady, on the checkpoint source.
    /// </summary>
    public void Checkpoint(bool play = true)
    {
        try
        {
            if (checkpoint.clip == null)
            {
                return;
            }
            if (GameManager.Instance != null)
            {
              
                if (!GameManager.Instance.options.soundFx)
                {
                    checkpoint.Stop();

                    return;
                }
                checkpoint.volume = checkpointOrgVol * GameManager.Instance.options.volume;
            }
            if (play && !checkpoint.isPlaying)
            {
                checkpoint.Play();
            }
            else if (!play)
            {
                checkpoint.Stop();
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// Repeated play true calls keep the one running playback. It ends only through play false,
    /// StopAll, or the soundFx-off branch.
    /// </summary>
    public void Drifting(bool play = true)
    {
        try
        {
            if (drifting.clip == null)
            {
                return;
            }
            if (GameManager.Instance != null)
            {
            
                if (!GameManager.Instance.options.soundFx)
                {
                    drifting.Stop();

                    return;
                }
                drifting.volume = driftingOrgVol * GameManager.Instance.options.volume;
            }
            if (play && !drifting.isPlaying)
            {
                drifting.Play();
            }
            else if (!play)
            {
                drifting.Stop();
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// Drives the overtake source with PlayOneShot, so every play true adds its own copy, even over
    /// one still playing.
    /// </summary>
    public void Overtaked(bool play = true)
    {
        try
        {
            if (overtake.clip == null)
            {
                return;
            }
            if (GameManager.Instance != null)
            {
            
                if (!GameManager.Instance.options.soundFx)
                {
                    overtake.Stop();

                    return;
                }
                overtake.volume = overtakeOrgVol * GameManager.Instance.options.volume;
            }
            if (play)
            {
            
                overtake.PlayOneShot(overtake.clip);
              
            }
            else if (!play)
            {
                overtake.Stop();
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
  
    /// <summary>
    /// Same flow as GetReady, on the prize source.
    /// </summary>
    public void Prize(bool play = true)
    {
        try
        {
            if (prize.clip == null)
            {
                return;
            }
            if (GameManager.Instance != null)
            {
            
                if (!GameManager.Instance.options.soundFx)
                {
                    prize.Stop();

                    return;
                }
                prize.volume = prizeOrgVol * GameManager.Instance.options.volume;
            }
            if (play && !prize.isPlaying)
            {
                prize.Play();
            }
            else if (!play)
            {
                prize.Stop();
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// Same flow as GetReady, on the fxOpen source.
    /// </summary>
    public void FxOpen(bool play = true)
    {
        try
        {
            if (fxOpen.clip == null)
            {
                return;
            }
            if (GameManager.Instance != null)
            {
                if (!GameManager.Instance.options.soundFx)
                {
                    fxOpen.Stop();

                    return;
                }
                fxOpen.volume = fxOpenOrgVol * GameManager.Instance.options.volume;
            }
            if (play && !fxOpen.isPlaying)
            {
                fxOpen.Play();
            }
            else if (!play)
            {
                fxOpen.Stop();
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// The first play true starts the clip with whatever loop setting the source already has. A
    /// second play true while it is still sounding turns loop on, so it repeats until play false,
    /// StopAll or the soundFx-off branch stops it. Nothing here sets loop back to false, so later
    /// plays also loop.
    /// </summary>
    public void TimeAlert(bool play = true)
    {
        try
        {
            if (timeAlert.clip == null)
            {
                return;
            }
            if (GameManager.Instance != null)
            {

                if (!GameManager.Instance.options.soundFx)
                {
                    timeAlert.Stop();

                    return;
                }
                timeAlert.volume = timeAlertOrgVol * GameManager.Instance.options.volume;
            }
            if (play)
            {
                if (timeAlert.isPlaying)
                {
                    timeAlert.loop = true;
                }
                else
                {
                    timeAlert.Play();
                }
            }
            else if (!play)
            {
                timeAlert.Stop();
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// Each play true layers another PlayOneShot copy of the clip onto the timeUpCounter source.
    /// </summary>
    public void TimeUpCounter(bool play = true)
    {
        try
        {
            if (timeUpCounter.clip == null)
            {
                return;
            }
            if (GameManager.Instance != null)
            {
            
                if (!GameManager.Instance.options.soundFx)
                {
                    timeUpCounter.Stop();

                    return;
                }
                timeUpCounter.volume = timeUpCounterOrgVol * GameManager.Instance.options.volume;
            }
            if (play )
            {

                timeUpCounter.PlayOneShot(timeUpCounter.clip);
            }
            else if (!play)
            {
                timeUpCounter.Stop();
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// Plays on the gameOver source. After the clip check, StopAll and
    /// DecreaseLevelSoundtrackVolume run before the soundFx test. Other effects therefore stop and
    /// the level music is lowered even when effects are off; with music on, 0.6 becomes 0.24.
    /// </summary>
    public void TimeUp(bool play = true)
    {
        try
        {
            if (gameOver.clip == null)
            {
                return;
            }
            StopAll();
            DecreaseLevelSoundtrackVolume();
            if (GameManager.Instance != null)
            {
             
                if (!GameManager.Instance.options.soundFx)
                {
                    gameOver.Stop();

                    return;
                }
                gameOver.volume = gameoverOrgVol * GameManager.Instance.options.volume;
            }
            if (play && !gameOver.isPlaying)
            {
                gameOver.Play();
            }
            else if (!play)
            {
                gameOver.Stop();
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// Same flow as GetReady, on the flip source.
    /// </summary>
    public void Flip(bool play = true)
    {
        try
        {
            if (flip.clip == null)
            {
                return;
            }
            if (GameManager.Instance != null)
            {
              
                if (!GameManager.Instance.options.soundFx)
                {
                    flip.Stop();

                    return;
                }
                flip.volume = flipOrgVol * GameManager.Instance.options.volume;
            }
            if (play && !flip.isPlaying)
            {
                flip.Play();
            }
            else if (!play)
            {
                flip.Stop();
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// Gated by options.music instead of soundFx. Its volume is set directly from the baseline,
    /// with no tween.
    /// </summary>
    public void MenuSoundtrack(bool play = true)
    {
        try
        {
            if (menuSoundtrack.clip == null)
            {
                return;
            }
            
            if (GameManager.Instance != null)
            {
               
                if (!GameManager.Instance.options.music)
                {
                    menuSoundtrack.Stop();

                    return;
                }
                menuSoundtrack.volume = menuSoundtrackOrgVol * GameManager.Instance.options.volume;
            }
            if (play && !menuSoundtrack.isPlaying)
            {
                menuSoundtrack.Play();
            }
            else if (!play)
            {
                menuSoundtrack.Stop();
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// The target is baseline times options.volume. A target above the current volume, such as 0.6
    /// after TimeUp lowered it to 0.24, goes through TweenVolume.Begin with 0.5 and the target. An
    /// equal or lower target is applied at once. The source starts only if it is not playing, so
    /// calling this mid-track restores the volume without restarting the track.
    /// </summary>
    public void LevelSoundtrack(bool play = true)
    {
        try
        {
           
            if (levelSoundtrack.clip == null)
            {
                return;
            }
            
            if (GameManager.Instance != null)
            {
                
                
                if (!GameManager.Instance.options.music)
                {
                    levelSoundtrack.Stop();

                    return;
                }
                float vol= levelSoundtrackOrgVol * GameManager.Instance.options.volume;
                if(vol>levelSoundtrack.volume){
                    TweenVolume.Begin(levelSoundtrack.gameObject, 0.5f, vol);
                }
                else{
                    levelSoundtrack.volume = vol;
                }
            }
            if (play)
            {
                // Clearing mute here undoes MuteLevelSoundtrack, which StopAll cannot do because
                // StopAll skips levelSoundtrack.
                levelSoundtrack.mute = false;
            }
            if (play && !levelSoundtrack.isPlaying)
            {
              
                levelSoundtrack.Play();
            }
            else if (!play)
            {
               
                levelSoundtrack.Stop();
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// Works like GetReady, but the disabled branch and play false also clear mute, as StopAll
    /// does.
    /// </summary>
    public void Coin(bool play = true)
    {
        try
        {
            if (coin.clip == null)
            {
                return;
            }
            if (GameManager.Instance != null)
            {
               
                if (!GameManager.Instance.options.soundFx)
                {
                    coin.Stop();
                    coin.mute = false;
                    return;
                }
                coin.volume = coinOrgVol * GameManager.Instance.options.volume;
            }
            if (play && !coin.isPlaying)
            {
                coin.Play();
            }
            else if (!play)
            {
                coin.Stop();
                coin.mute = false;
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// With slow true, a volume above zero and music on, this multiplies the current volume by 0.4.
    /// Repeated calls compound: 1.0, then 0.4, then 0.16. Any other case calls LevelSoundtrack(),
    /// which resets the volume to baseline times options.volume and starts the track if needed, or
    /// stops it when music is off.
    /// </summary>
    public void DecreaseLevelSoundtrackVolume(bool slow=true)
    {
        try
        {
            if (slow && levelSoundtrack.volume > 0 && GameManager.Instance.options.music)
            {
                levelSoundtrack.volume *= 0.4f;
            }
            else
            {
                LevelSoundtrack();
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// Mutes instead of stopping, so the track keeps advancing silently and resumes mid-track when
    /// unmuted. LevelSoundtrack(true) and OnGamePaused(false) clear the mute. Does nothing if there
    /// is no clip or nothing is playing.
    /// </summary>
    public void MuteLevelSoundtrack()
    {
        try
        {
            if (levelSoundtrack.clip != null && levelSoundtrack.isPlaying)
            {
                levelSoundtrack.mute = true;
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// play has no default. Each play true layers another PlayOneShot copy, and the disabled branch
    /// also clears mute.
    /// </summary>
    public void PlayDuba(bool play)
    {
        try
        {
            if (duba.clip == null)
            {
                return;
            }
            if (GameManager.Instance != null)
            {

                if (!GameManager.Instance.options.soundFx)
                {
                    duba.Stop();
                    duba.mute = false;
                    return;
                }
                duba.volume = dubaOrgVol * GameManager.Instance.options.volume;
            }
            if (play)
            {
                duba.PlayOneShot(duba.clip);
            }
            else if (!play)
            {
                duba.Stop();
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// Same flow as PlayDuba, on the driftEarned source.
    /// </summary>
    public void DriftEarned(bool play)
    {
        try
        {
            if (driftEarned.clip == null)
            {
                return;
            }
            if (GameManager.Instance != null)
            {

                if (!GameManager.Instance.options.soundFx)
                {
                    driftEarned.Stop();
                    driftEarned.mute = false;
                    return;
                }
                driftEarned.volume = driftEarnedOrgVol * GameManager.Instance.options.volume;
            }
            if (play)
            {
                driftEarned.PlayOneShot(driftEarned.clip);
            }
            else if (!play)
            {
                driftEarned.Stop();
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// Gated by options.uiSound; otherwise it follows the same one-shot flow as PlayDuba.
    /// </summary>
    public void Unlock(bool play)
    {
        try
        {
            if (unlock.clip == null)
            {
                return;
            }
            if (GameManager.Instance != null)
            {

                if (!GameManager.Instance.options.uiSound)
                {
                    unlock.Stop();
                    unlock.mute = false;
                    return;
                }
                unlock.volume = unlockOrgVol * GameManager.Instance.options.volume;
            }
            if (play)
            {
                unlock.PlayOneShot(unlock.clip);
            }
            else if (!play)
            {
                unlock.Stop();
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// Same uiSound-gated one-shot flow as Unlock, on the upgrade source.
    /// </summary>
    public void Upgrade(bool play)
    {
        try
        {
            if (upgrade.clip == null)
            {
                return;
            }
            if (GameManager.Instance != null)
            {
              
                if (!GameManager.Instance.options.uiSound)
                {
                    upgrade.Stop();
                    upgrade.mute = false;
                    return;
                }
                upgrade.volume = upgradeOrgVol * GameManager.Instance.options.volume;
            }
            if (play)
            {
                upgrade.PlayOneShot(upgrade.clip);
            }
            else if (!play)
            {
                upgrade.Stop();
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// Same uiSound-gated one-shot flow as Unlock, on the paint source.
    /// </summary>
    public void Paint(bool play)
    {
        try
        {
            if (paint.clip == null)
            {
                return;
            }
            if (GameManager.Instance != null)
            {

                if (!GameManager.Instance.options.uiSound)
                {
                    paint.Stop();
                    paint.mute = false;
                    return;
                }
                paint.volume = paintOrgVol * GameManager.Instance.options.volume;
            }
            if (play)
            {
                paint.PlayOneShot(paint.clip);
            }
            else if (!play)
            {
                paint.Stop();
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// Same uiSound-gated one-shot flow as Unlock. Disabling UI sound stops errorMsg and clears its
    /// mute.
    /// </summary>
    public void ErrorMsg(bool play)
    {
        try
        {
            if (errorMsg.clip == null)
            {
                return;
            }
            if (GameManager.Instance != null)
            {

                if (!GameManager.Instance.options.uiSound)
                {
                    errorMsg.Stop();
                    errorMsg.mute = false;
                    return;
                }
                errorMsg.volume = errorMsgOrgVol * GameManager.Instance.options.volume;
            }
            if (play)
            {
                errorMsg.PlayOneShot(errorMsg.clip);
            }
            else if (!play)
            {
                errorMsg.Stop();
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
}
