/// <summary>
/// Difficulty markers of UIDifficulty; the same three levels as Evvezo.Data.Difficulty.
/// </summary>
public enum DifficultType
{
    HARD = 0,
    Expert = 1,
    Master = 2
}
