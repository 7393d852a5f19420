/// <summary>
/// Three states of play around a pause: paused, resuming, playing.
/// </summary>
public enum PauseState
{
    Pause,
    Resuming,
    Game
}
