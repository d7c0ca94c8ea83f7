namespace Evvezo.ContentTool
{
    /// <summary>
    /// One song of the content catalogue: its audio and its note chart (content file).
    /// </summary>
    public class AmaInfoWithContent
    {
        public string songName;
        public string singer;
        public string urlSong;
        public string urlContent;

        /// <summary>
        /// ISO 8601 date and time of the last change, e.g. "2020-03-01T10:00:00Z".
        /// </summary>
        public string lastUpdated;
    }
}
