namespace Evvezo.CrossPromotion
{
    /// <summary>
    /// Event strings the cross-promotion plugin sends back; each value is its own name.
    /// </summary>
    public static class InHouseEventCallback
    {
        public const string videoads_end = "videoads_end";
        public const string videoads_close = "videoads_close";
        public const string fullads_end = "fullads_end";
        public const string fullads_close = "fullads_close";
        public const string fullads_error = "fullads_error";
    }
}
