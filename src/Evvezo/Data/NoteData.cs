namespace Evvezo.Data
{
    /// <summary>
    /// One note of a chart: when it appears, on which lane (its pitch within the difficulty's
    /// block) and its place in the chart.
    /// </summary>
    public class NoteData
    {
        /// <summary>
        /// Seconds from the start of the song.
        /// </summary>
        public float timeAppear;

        /// <summary>
        /// Pitch minus the difficulty's base pitch: 0 to 11.
        /// </summary>
        public int stringIndex;

        /// <summary>
        /// Order in the chart after sorting by time, starting at 1.
        /// </summary>
        public int nodeID;
    }
}
