/// <summary>
/// Message published when a dive is started by TriggerDive.
/// </summary>
public class MinigameTriggerEvent
{
    public MinigameTriggerEvent()
    {
    }
}
