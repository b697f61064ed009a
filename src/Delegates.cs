/*
 * Global callbacks shared across the game, each a static Action field. Any code can add handlers
 * with +=, replace them with =, or invoke them; a field with no handlers is null.
 */
using System;

// Plain fields, not events: some are null-checked and raised from other classes.
public static class Delegates
{
    public static Action<Achievement> OnAchievementCompleted;
    public static Action OnAdWillDisplay;
    public static Action<bool> OnCameraChanged;
    public static Action<bool> OnGamePaused;
    public static Action<int, int> OnLapTriggered;
    public static Action<bool> OnLeaderboardLoaded;
    public static Action<LevelState> OnLevelStateChanged;
    public static Action<ReplayState> OnReplayStateChanged;
    public static Action<bool, string, string, float, bool, float> OnSomethingLoading;
    public static Action<bool> OnSoundtrackStateChanged;
    public static Action<float> OnVolumeChanged;
}
