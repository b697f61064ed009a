/// <summary>
/// Replay phases passed to Delegates.OnReplayStateChanged subscribers.
/// </summary>
public enum ReplayState
{
    Playback,
    PlaybackFinished
}
