// Stand-in for the Unity engine (UnityEngine.SystemInfo, DeviceType): a fixed Android phone.
namespace UnityEngine
{
    public enum DeviceType
    {
        Unknown,
        Handheld,
        Console,
        Desktop
    }

    public sealed class SystemInfo
    {
        /// <summary>
        /// These are fixed values on any machine, while Unity reports the device it runs on.
        /// </summary>
        public static string deviceModel { get { return "StandIn Phone"; } }
        public static string deviceName { get { return "standin"; } }
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
        public static string operatingSystem { get { return "Android OS 10 / API-29"; } }
        public static string deviceUniqueIdentifier { get { return "0123456789abcdef0123456789abcdef"; } }
    }
}
