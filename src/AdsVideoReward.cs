/// <summary>
/// Enumerates the video reward kinds: none, second chance, doubled coins and unlocking items.
/// </summary>
public enum AdsVideoReward
{
    None,
    SecondChance,
    DoubleCoins,
    UnlockStuff
}
