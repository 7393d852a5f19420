/// <summary>
/// How a skin is obtained.
/// </summary>
public enum Availability
{
    None,
    Free,
    Always,
    MiniGame,
    Pay,
    PayCurrency,
    Promote,
    PromotedGame,
    RateGame,
    Facebook,
    Special
}
