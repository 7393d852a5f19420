/// <summary>
/// What a rewarded ad is watched for.
/// </summary>
public enum AdType
{
    Currency,
    DoubleRewardGift,
    DoubleRewardMission,
    HookRetry,
    ReplaceMission
}
