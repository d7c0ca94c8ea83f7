/*
 * Describes the difficulty table's rows and indexes them by column. FileHelpers reads each row as
 * tab-separated fields, skips the header line, empty lines and lines starting with //, and fills
 * KHConfigDifficultyItem's fields in declaration order.
 */
using UnityEngine;
using Evvezo.Utils;
using FileHelpers;

[System.Serializable]
[DelimitedRecord("\t"), IgnoreFirst(1), IgnoreEmptyLines, IgnoreCommentedLines("//")]
public class KHConfigDifficultyItem
{ 
    //auto define COLUMNS
    public int level;//1
    public int numKnife;
    public float speedLow;
    public float speedMed;
    public float speedHigh;
    public string knivesAngles;
    public string cherryAngles;
}

public class KHConfigDifficultyData : GConfigDataTable<KHConfigDifficultyItem>{
    public KHConfigDifficultyData() : base("KHConfigDifficultyData"){
    }

    protected override void OnDataLoaded()
    { 
        // Every column gets an index; RebuildIdIndex reruns this same rebuild.
        RebuildIndexField<int>("level");
        RebuildIndexField<int>("numKnife");
        RebuildIndexField<float>("speedLow");
        RebuildIndexField<float>("speedMed"); 
        RebuildIndexField<float>("speedHigh"); 
        RebuildIndexField<string>("knivesAngles");
        RebuildIndexField<string>("cherryAngles");
    }

    public void RebuildIdIndex()
    {
        OnDataLoaded();
    }

    /// <summary>
    /// int.Parse throws FormatException for an id that is not an integer, such as "easy"; "3" finds
    /// the row with level 3.
    /// </summary>
    public KHConfigDifficultyItem GetSongDataById(string id)
    {
        // The table has no id column; a difficulty's id is its level.
        return FindRecordByIndex<int>("level", int.Parse(id));
    }
}
