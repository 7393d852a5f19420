/// <summary>
/// Published after the user's currency changes.
/// </summary>
public class CurrencyUpdateEvent
{
    public CurrencyUpdateEvent()
    {
    }
}
