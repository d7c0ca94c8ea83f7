using System.Collections.Generic;

namespace Evvezo.Utils
{
    /// <summary>
    /// An analytics event on its way from AdHelper to AnalyticService.
    /// </summary>
    public class CustomEvent
    {
        public string eventName;
        public Dictionary<string, object> eventParams;

        public CustomEvent(string eventName, Dictionary<string, object> eventParams)
        {
            this.eventName = eventName;
            this.eventParams = eventParams;
        }
    }
}
