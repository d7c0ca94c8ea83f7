namespace Evvezo.Data
{
    /// <summary>
    /// Chart difficulty. Each one owns a block of 12 MIDI pitches starting at 60 + 12 × its value.
    /// </summary>
    public enum Difficulty
    {
        HARD = 0,
        Expert = 1,
        Master = 2
    }
}
