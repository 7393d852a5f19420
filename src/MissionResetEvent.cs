/// <summary>
/// Empty marker event published after the current mission's per-game state is reset.
/// </summary>
public class MissionResetEvent
{
}
