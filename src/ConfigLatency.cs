using System;

/// <summary>
/// Audio output latency by device, read from Resources/Configs/ConfigLatency on first use.
/// </summary>
public class ConfigLatency : GConfigDataTable<ConfigLatencyItem>
{
    public ConfigLatency() : base("ConfigLatency")
    {
    }

    /// <summary>
    /// Milliseconds of the nearest row: the closest API level first, then the closest buffer
    /// size. 0 for an empty table.
    /// </summary>
    public float GetLatency(int androidApi, int bufferSize)
    {
        ConfigLatencyItem best = null;
        long bestDistance = long.MaxValue;
        foreach (ConfigLatencyItem item in records)
        {
            long distance = Math.Abs((long)item.androidApi - androidApi) * 1000000L + Math.Abs((long)item.bufferSize - bufferSize);
            if (distance < bestDistance)
            {
                bestDistance = distance;
                best = item;
            }
        }
        return best != null ? best.latency : 0f;
    }
}
