/*
 * Checks that every bundled knife level that ConfigManager loads can be played. The table must
 * hold one record per local content and be searchable by string id. Each level needs a knife
 * count, speeds in order, and knife and fruit angles within bounds. Angles parses the
 * comma-separated angle cells the same way the game reads them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using KH_Utils;
using Xunit;

/// <summary>
/// The bundled knife levels as KHGameOperator reads them from ConfigManager.
/// </summary>
public class ConfigDifficultyTests
{
    /// <summary>
    /// Splits angles as KHGameOperator.Awake does: an empty cell is no angle.
    /// </summary>
    static List<float> Angles(string raw)
    {
        List<float> angles = new List<float>();
        string[] parts = raw.Split(',');
        // An empty cell splits into one empty part and gives no angles. Otherwise every part is
        // parsed with the invariant culture, so "12.5" reads the same under any locale.
        if (parts[0] != string.Empty)
        {
            foreach (string part in parts)
            {
                angles.Add(float.Parse(part, CultureInfo.InvariantCulture));
            }
        }
        return angles;
    }

    [Fact]
    public void KnifeLevels_AreAll28AndPlayable()
    {
        TestWorld.Reset();
        KHConfigDifficultyData table = ConfigManager.Instance.KHConfigDifficulty;
        Assert.Equal(KHGameConsts.NUMBER_LOCAL_CONTENTS, table.records.Count);
        // Id "5" finds the record at index 4, so ids are 1-based strings.
        Assert.Same(table.records[4], table.GetSongDataById("5"));
        foreach (KHConfigDifficultyItem level in table.records)
        {
            Assert.InRange(level.numKnife, 5, 12);
            Assert.True(level.speedLow > 0f && level.speedLow <= level.speedMed && level.speedMed <= level.speedHigh);
            List<float> knives = Angles(level.knivesAngles);
            List<float> fruits = Angles(level.cherryAngles);
            Assert.InRange(knives.Count, 0, 3);
            Assert.InRange(fruits.Count, 0, 3);
            List<float> all = new List<float>(knives);
            all.AddRange(fruits);
            for (int i = 0; i < all.Count; i++)
            {
                Assert.InRange(all[i], 0f, 359f);
                for (int j = i + 1; j < all.Count; j++)
                {
                    // Angles wrap at 360, so the gap is the shorter way round. For 10 and 350 the
                    // raw gap is 340, and Math.Min(340, 20) is 20, which fails the 30-degree
                    // spacing. Knives and fruits share one list because both sit on the same
                    // board.
                    float gap = Math.Abs(all[i] - all[j]);
                    Assert.True(Math.Min(gap, 360f - gap) >= 30f, "level " + level.level + ": angles too close");
                }
            }
        }
    }
}
