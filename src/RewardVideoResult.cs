/// <summary>
/// How a rewarded video ended: watched to the reward, or closed.
/// </summary>
public enum RewardVideoResult
{
    FINISH_REWARD_ADS,
    JUST_CLOSE
}
