/// <summary>
/// The reward that a DoubleReward button doubles.
/// </summary>
public enum DoubleRewardType
{
    DailyGift,
    Mission
}
