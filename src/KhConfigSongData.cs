/*
 * Describes the song table's rows and indexes them by column for lookup. FileHelpers reads each
 * row as tab-separated fields, skips the header line, empty lines and lines starting with //, and
 * fills KHConfigSongItem's fields in declaration order.
 */
using UnityEngine;
using Evvezo.Utils;
using FileHelpers;

[System.Serializable]
[DelimitedRecord("\t"), IgnoreFirst(1), IgnoreEmptyLines, IgnoreCommentedLines("//")]
public class KHConfigSongItem
{ 
    //auto define COLUMNS
    public string id;
    public string songName;
    public string mp3Link;
    public string midiLink;
    public int level;//1
    public int fruitsNumber;
    public float speedLow;
    public float speedMed;
    public float speedHigh;
}

public class KHConfigSongData : GConfigDataTable<KHConfigSongItem>{
    public KHConfigSongData() : base("KHConfigSongData"){
    }

    protected override void OnDataLoaded()
    {
        // The id index is the one GetSongDataById searches; RebuildIdIndex reruns every rebuild
        // here.
        RebuildIndexField<string>("id");
        RebuildIndexField<string>("songName");
        RebuildIndexField<string>("mp3Link");
        RebuildIndexField<string>("midiLink");
        RebuildIndexField<int>("level");
        RebuildIndexField<int>("fruitsNumber"); 
        RebuildIndexField<float>("speedLow");
        RebuildIndexField<float>("speedMed");
        RebuildIndexField<float>("speedHigh");
    }

    public void RebuildIdIndex()
    {
        OnDataLoaded();
    }

    public KHConfigSongItem GetSongDataById(string id)
    {
        // Matches the id string exactly, so "1" and "01" are different keys.
        return FindRecordByIndex<string>("id", id);
    }
}
