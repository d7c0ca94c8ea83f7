using UnityEngine;

/// <summary>
/// Device facts for the cross-promotion config.
/// </summary>
public static class SystemHelper
{
    /// <summary>
    /// The device's unique id as the engine reports it.
    /// </summary>
    public static string deviceUniqueID
    {
        get
        {
            return SystemInfo.deviceUniqueIdentifier;
        }
    }
}
