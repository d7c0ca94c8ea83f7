using Evvezo.Utils;
using UnityEngine;

namespace Evvezo.Push
{
    /// <summary>
    /// Local notifications at start-up. The device stand-in has no notification centre, so the
    /// app is never opened from a notification and nothing is shown to clear; each call logs.
    /// </summary>
    public class NotificationManager : Singleton<NotificationManager>
    {
        bool isActiveLog;

        public void SetActiveLog(bool isActive)
        {
            isActiveLog = isActive;
        }

        /// <summary>
        /// Logs whether the app was opened from a notification.
        /// </summary>
        public void CheckFirstTimeComeFrom()
        {
            ShowLog("CheckFirstTimeComeFrom: not opened from a notification");
        }

        public void ClearAllShowingNotification()
        {
            ShowLog("ClearAllShowingNotification: no notification shown");
        }

        void ShowLog(string message)
        {
            if (isActiveLog)
            {
                Debug.Log("NotificationManager->" + message);
            }
        }
    }
}
