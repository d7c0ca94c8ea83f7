using UnityEngine;

namespace Evvezo.Utils
{
    /// <summary>
    /// Marks the global object (ads, analytics, user properties) and keeps it across scenes.
    /// </summary>
    public class GlobalData : MonoBehaviour
    {
        void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
