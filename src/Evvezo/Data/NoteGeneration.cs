using System;
using System.Collections.Generic;
using System.IO;
using NAudio.Midi;

namespace Evvezo.Data
{
    /// <summary>
    /// Reads a note chart: a Standard MIDI File whose note-ons in the difficulty's block of 12
    /// pitches are the notes. Times go through the file's tempo map, so tempo changes are honoured.
    /// </summary>
    public static class NoteGeneration
    {
        const int BASE_PITCH = 60;
        const int PITCHES_PER_DIFFICULTY = 12;
        const int DEFAULT_MICROSECONDS_PER_QUARTER = 500000;

        /// <summary>
        /// Parses data and calls exactly one callback before returning: onSuccess with the notes
        /// sorted by time, or onError with a message when the file cannot be read.
        /// </summary>
        public static void LoadFileContent(byte[] data, Difficulty difficulty, Action<List<NoteData>> onSuccess, Action<string> onError)
        {
            List<NoteData> notes;
            try
            {
                notes = Parse(data, difficulty);
            }
            catch (Exception e)
            {
                if (onError != null)
                {
                    onError("Cannot read note chart: " + e.Message);
                }
                return;
            }
            if (onSuccess != null)
            {
                onSuccess(notes);
            }
        }

        static List<NoteData> Parse(byte[] data, Difficulty difficulty)
        {
            if (data == null || data.Length == 0)
            {
                throw new InvalidDataException("no data");
            }
            MidiFile midi;
            using (var stream = new MemoryStream(data))
            {
                midi = new MidiFile(stream, false);
            }
            int ticksPerQuarter = midi.DeltaTicksPerQuarterNote;
            if (ticksPerQuarter <= 0)
            {
                throw new InvalidDataException("unsupported time division " + ticksPerQuarter);
            }

            int basePitch = BASE_PITCH + PITCHES_PER_DIFFICULTY * (int)difficulty;
            var tempos = new List<TempoEvent>();
            var noteOns = new List<NoteEvent>();
            for (int track = 0; track < midi.Tracks; track++)
            {
                foreach (MidiEvent midiEvent in midi.Events[track])
                {
                    var tempo = midiEvent as TempoEvent;
                    if (tempo != null)
                    {
                        tempos.Add(tempo);
                    }
                    else if (MidiEvent.IsNoteOn(midiEvent))
                    {
                        var noteOn = (NoteEvent)midiEvent;
                        if (noteOn.NoteNumber >= basePitch && noteOn.NoteNumber < basePitch + PITCHES_PER_DIFFICULTY)
                        {
                            noteOns.Add(noteOn);
                        }
                    }
                }
            }
            // Stable sorts: notes at one tick keep pitch order, and of two tempos at one tick the
            // later one in the file wins.
            tempos.Sort((a, b) => a.AbsoluteTime.CompareTo(b.AbsoluteTime));
            noteOns.Sort((a, b) => a.AbsoluteTime != b.AbsoluteTime ? a.AbsoluteTime.CompareTo(b.AbsoluteTime) : a.NoteNumber.CompareTo(b.NoteNumber));

            var notes = new List<NoteData>(noteOns.Count);
            foreach (NoteEvent noteOn in noteOns)
            {
                notes.Add(new NoteData
                {
                    timeAppear = (float)TicksToSeconds(noteOn.AbsoluteTime, tempos, ticksPerQuarter),
                    stringIndex = noteOn.NoteNumber - basePitch,
                    nodeID = notes.Count + 1
                });
            }
            return notes;
        }

        /// <summary>
        /// Adds up each tempo segment before the tick; 120 BPM holds until the first tempo event.
        /// </summary>
        static double TicksToSeconds(long tick, List<TempoEvent> tempos, int ticksPerQuarter)
        {
            double seconds = 0;
            long segmentStart = 0;
            int microsecondsPerQuarter = DEFAULT_MICROSECONDS_PER_QUARTER;
            foreach (TempoEvent tempo in tempos)
            {
                if (tempo.AbsoluteTime > tick)
                {
                    break;
                }
                seconds += (tempo.AbsoluteTime - segmentStart) * (double)microsecondsPerQuarter / ticksPerQuarter / 1000000.0;
                segmentStart = tempo.AbsoluteTime;
                microsecondsPerQuarter = tempo.MicrosecondsPerQuarterNote;
            }
            return seconds + (tick - segmentStart) * (double)microsecondsPerQuarter / ticksPerQuarter / 1000000.0;
        }
    }
}
