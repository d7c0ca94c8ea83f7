using System;
using System.Collections.Generic;
using System.IO;
using Evvezo.Data;
using NAudio.Midi;
using Xunit;

/// <summary>
/// NoteGeneration on small MIDI charts built here: times through the tempo map, lanes, only the
/// difficulty's block of pitches, and unreadable files.
/// </summary>
public class NoteGenerationTests
{
    const int PPQ = 480;

    /// <summary>
    /// 120 BPM until tick 960 (1 s), 60 BPM after. Track 1 holds notes out of order, notes of
    /// other blocks and a note-on with velocity 0 (a note-off).
    /// </summary>
    static byte[] BuildChart()
    {
        var events = new MidiEventCollection(1, PPQ);
        events.AddTrack();
        events.AddTrack();
        events[0].Add(new TempoEvent(500000, 0));
        events[0].Add(new TempoEvent(1000000, 960));
        events[0].Add(new MetaEvent(MetaEventType.EndTrack, 0, 2000));
        AddNote(events[1], 1440, 72);
        AddNote(events[1], 480, 75);
        AddNote(events[1], 0, 83);
        AddNote(events[1], 480, 60);
        AddNote(events[1], 960, 84);
        AddNote(events[1], 240, 59);
        AddNote(events[1], 720, 96);
        events[1].Add(new NoteOnEvent(100, 1, 73, 0, 0));
        events[1].Add(new MetaEvent(MetaEventType.EndTrack, 0, 2000));
        events.PrepareForExport();
        string path = Path.Combine(Path.GetTempPath(), "notegen-" + Guid.NewGuid() + ".mid");
        try
        {
            MidiFile.Export(path, events);
            return File.ReadAllBytes(path);
        }
        finally
        {
            File.Delete(path);
        }
    }

    static void AddNote(IList<MidiEvent> track, long tick, int pitch)
    {
        track.Add(new NoteEvent(tick, 1, MidiCommandCode.NoteOn, pitch, 100));
        track.Add(new NoteEvent(tick + 60, 1, MidiCommandCode.NoteOff, pitch, 0));
    }

    static List<NoteData> Load(byte[] data, Difficulty difficulty, out string error)
    {
        List<NoteData> notes = null;
        string message = null;
        NoteGeneration.LoadFileContent(data, difficulty, res => notes = res, err => message = err);
        error = message;
        return notes;
    }

    [Fact]
    public void Expert_NotesSortedWithTempoMapTimesAndLanes()
    {
        TestWorld.Reset();
        string error;
        List<NoteData> notes = Load(BuildChart(), Difficulty.Expert, out error);

        Assert.Null(error);
        Assert.NotNull(notes);
        Assert.Equal(3, notes.Count);
        // tick 0 -> 0 s; tick 480 at 120 BPM -> 0.5 s; tick 1440 = 1 s + 480 ticks at 60 BPM -> 2 s.
        Assert.Equal(new[] { 0f, 0.5f, 2f }, notes.ConvertAll(n => n.timeAppear).ToArray());
        Assert.Equal(new[] { 11, 3, 0 }, notes.ConvertAll(n => n.stringIndex).ToArray());
        Assert.Equal(new[] { 1, 2, 3 }, notes.ConvertAll(n => n.nodeID).ToArray());
    }

    [Fact]
    public void UnreadableFile_ReachesErrorCallbackOnly()
    {
        TestWorld.Reset();
        string error;
        List<NoteData> notes = Load(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }, Difficulty.Expert, out error);
        Assert.Null(notes);
        Assert.False(string.IsNullOrEmpty(error));
    }
}
