// Stand-in for the Unity engine (UnityEngine.LocationService, LocationInfo, LocationServiceStatus): a GPS the host places.
using System;

namespace UnityEngine
{
    public enum LocationServiceStatus
    {
        Stopped,
        Initializing,
        Running,
        Failed
    }

    public struct LocationInfo
    {
        public float latitude { get; internal set; }
        public float longitude { get; internal set; }
        public float altitude { get; internal set; }
        public float horizontalAccuracy { get; internal set; }
        public double timestamp { get; internal set; }
    }

    /// <summary>Start answers on the next frame: Running once the host has set a position, else Failed.</summary>
    public class LocationService
    {
        private bool hasPosition;

        public LocationServiceStatus status { get; private set; }

        public LocationInfo lastData { get; private set; }

        public void Start()
        {
            status = LocationServiceStatus.Initializing;
            EngineHost.Later(() =>
            {
                if (status == LocationServiceStatus.Initializing)
                {
                    status = hasPosition ? LocationServiceStatus.Running : LocationServiceStatus.Failed;
                }
            });
        }

        public void Stop()
        {
            status = LocationServiceStatus.Stopped;
        }

        /// <summary>Host API: where the device is (degrees).</summary>
        public void SetPosition(float latitude, float longitude)
        {
            hasPosition = true;
            lastData = new LocationInfo
            {
                latitude = latitude,
                longitude = longitude,
                horizontalAccuracy = 10f,
                timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0
            };
        }
    }
}
