/* Stand-in for the native audio plug-in NativeAudio (libNativeAudio.so): a clock, not a mixer.
 * The music's length comes from its file (WAV header, or an MP3's first frame bitrate over the data size);
 * the position runs with a monotonic wall clock times the pitch while playing, capped at the length.
 * Pads and the volume are kept, a pad played prints one line; a recording writes a WAV of silence as long as it lasted.
 * Every UnityPlayerActivity_* function the scripts call is exported with a matching C ABI
 * (C# bool marshals as a 4-byte int, string as char*, long as int64_t). Times are in milliseconds. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define API __attribute__((visibility("default")))
#define PADS 16

static double clip_ms;         /* length of the music */
static double position_ms;     /* position when the clock was last folded */
static double resumed_at;      /* wall clock (ms) of the last fold while playing */
static int playing;
static float volume = 1.0f, pitch = 1.0f;
static int sample_rate = 44100, buffer_size = 512, change_pitch, background;
static char pad_path[PADS][1024];
static int pad_plays[PADS];
static char record_temp[1024], record_desc[1024];
static double record_started;
static int recording;

static double now_ms(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return ts.tv_sec * 1000.0 + ts.tv_nsec / 1e6;
}

/* The current position; the end of the clip stops the music. */
static double current_ms(void)
{
    double pos = position_ms;
    if (playing) pos += (now_ms() - resumed_at) * pitch;
    if (pos >= clip_ms) {
        pos = clip_ms;
        if (playing) { playing = 0; position_ms = clip_ms; }
    }
    return pos < 0 ? 0 : pos;
}

/* Folds the elapsed time into the position, so that pitch or play state can change from now on. */
static void fold(void)
{
    position_ms = current_ms();
    resumed_at = now_ms();
}

static void set_position(double ms)
{
    position_ms = ms < 0 ? 0 : ms > clip_ms ? clip_ms : ms;
    resumed_at = now_ms();
}

static uint32_t le32(const unsigned char *p) { return p[0] | p[1] << 8 | p[2] << 16 | (uint32_t)p[3] << 24; }

/* WAV: the data chunk's size over the fmt chunk's byte rate. */
static double wav_ms(const unsigned char *b, long n)
{
    uint32_t byte_rate = 0;
    for (long i = 12; i + 8 <= n;) {
        uint32_t size = le32(b + i + 4);
        if (!memcmp(b + i, "fmt ", 4) && i + 16 <= n) byte_rate = le32(b + i + 16);
        if (!memcmp(b + i, "data", 4)) {
            if (size > n - i - 8) size = (uint32_t)(n - i - 8);
            return byte_rate ? size * 1000.0 / byte_rate : 0;
        }
        i += 8 + size + (size & 1);
    }
    return 0;
}

/* MP3: after any ID3v2 tag, the first frame header's bitrate (kbit/s) over the remaining bytes. */
static double mp3_ms(const unsigned char *b, long n)
{
    static const int v1[16] = {0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320, 0};
    static const int v2[16] = {0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160, 0};
    long i = 0;
    if (n >= 10 && !memcmp(b, "ID3", 3))
        i = 10 + ((b[6] & 0x7f) << 21 | (b[7] & 0x7f) << 14 | (b[8] & 0x7f) << 7 | (b[9] & 0x7f));
    for (; i + 4 <= n; i++) {
        if (b[i] != 0xff || (b[i + 1] & 0xe0) != 0xe0) continue;
        int version = (b[i + 1] >> 3) & 3, layer = (b[i + 1] >> 1) & 3, index = b[i + 2] >> 4;
        if (version == 1 || layer == 0 || index == 0 || index == 15) continue;
        int kbps = version == 3 ? v1[index] : v2[index];
        return (n - i) * 8.0 / kbps;
    }
    return 0;
}

static double file_ms(const char *path, int offset, int length)
{
    FILE *f = fopen(path, "rb");
    if (!f) return 0;
    fseek(f, 0, SEEK_END);
    long size = ftell(f) - offset;
    if (length > 0 && length < size) size = length;
    double ms = 0;
    unsigned char *b = size > 0 ? malloc(size) : NULL;
    if (b && fseek(f, offset, SEEK_SET) == 0 && fread(b, 1, size, f) == (size_t)size)
        ms = (size >= 12 && !memcmp(b, "RIFF", 4) && !memcmp(b + 8, "WAVE", 4)) ? wav_ms(b, size) : mp3_ms(b, size);
    free(b);
    fclose(f);
    return ms;
}

static void copy_path(char *to, const char *from)
{
    snprintf(to, 1024, "%s", from ? from : "");
}

API void UnityPlayerActivity_MagicBeatAudioControl(int samplerate, int buffersize) { sample_rate = samplerate; buffer_size = buffersize; }

/* Loads the music: its length from the file, position 0, paused. */
API void UnityPlayerActivity_onSettingMusicPlayer(const char *filePath, int fileAoffset, int fileAlength, int bpm, int firstBeatms)
{
    clip_ms = filePath ? file_ms(filePath, fileAoffset, fileAlength) : 0;
    playing = 0;
    set_position(0);
}

API void UnityPlayerActivity_onLoadPadAudio(const char *filePath, int fileAoffset, int fileAlength, int index, int bpm, int firstBeatms)
{
    if (index >= 0 && index < PADS) copy_path(pad_path[index], filePath);
}

API void UnityPlayerActivity_onPlayPad(int index)
{
    if (index < 0 || index >= PADS || !pad_path[index][0]) return;
    pad_plays[index]++;
    printf("[NativeAudio] pad %d plays %s\n", index, pad_path[index]);
    fflush(stdout);
}

API void UnityPlayerActivity_onPlayPause(int play)
{
    fold();
    playing = play && position_ms < clip_ms;
}

API void UnityPlayerActivity_onSetChangePitch(int onNoChange) { change_pitch = onNoChange; }
API void UnityPlayerActivity_onChangePitch(float p) { fold(); pitch = p; }
API void UnityPlayerActivity_onChangeVolume(float v) { volume = v; }
API void UnityPlayerActivity_onChangeVolumeAndPitch(float v, float p) { fold(); volume = v; pitch = p; }

API void UnityPlayerActivity_onSeekTo(int64_t location)
{
    set_position((double)location);
    playing = position_ms < clip_ms;
}

API void UnityPlayerActivity_onPlayAtPosition(int64_t location, float v, float p)
{
    volume = v;
    pitch = p;
    UnityPlayerActivity_onSeekTo(location);
}

API int UnityPlayerActivity_onIsPlay(void) { current_ms(); return playing; }
API int UnityPlayerActivity_onClipLength(void) { return (int)clip_ms; }
API float UnityPlayerActivity_onCurrentTimeInClip(void) { return (float)current_ms(); }
API float UnityPlayerActivity_onGetCurrentVolume(void) { return volume; }

API void UnityPlayerActivity_onReleaseData(void)
{
    clip_ms = 0;
    playing = 0;
    set_position(0);
    memset(pad_path, 0, sizeof pad_path);
    memset(pad_plays, 0, sizeof pad_plays);
}

API void UnityPlayerActivity_onSetBackground(int isBackground) { background = isBackground; }

API void UnityPlayerActivity_onInitRecord(const char *pathTemp, const char *pathDesc)
{
    copy_path(record_temp, pathTemp);
    copy_path(record_desc, pathDesc);
    recording = 0;
}

API void UnityPlayerActivity_onStartRecord(void)
{
    record_started = now_ms();
    recording = 1;
}

static void put32(FILE *f, uint32_t v) { unsigned char b[4] = {v, v >> 8, v >> 16, v >> 24}; fwrite(b, 1, 4, f); }
static void put16(FILE *f, uint16_t v) { unsigned char b[2] = {v, v >> 8}; fwrite(b, 1, 2, f); }

/* Writes the recording to the temp path: 16-bit mono 44100 Hz silence as long as it lasted. */
API void UnityPlayerActivity_onStopRecord(void)
{
    if (!recording || !record_temp[0]) return;
    recording = 0;
    uint32_t samples = (uint32_t)((now_ms() - record_started) * 44.1);
    FILE *f = fopen(record_temp, "wb");
    if (!f) return;
    fwrite("RIFF", 1, 4, f); put32(f, 36 + samples * 2); fwrite("WAVEfmt ", 1, 8, f);
    put32(f, 16); put16(f, 1); put16(f, 1); put32(f, 44100); put32(f, 88200); put16(f, 2); put16(f, 16);
    fwrite("data", 1, 4, f); put32(f, samples * 2);
    char *zeros = calloc(samples ? samples : 1, 2);
    if (zeros) { fwrite(zeros, 2, samples, f); free(zeros); }
    fclose(f);
}
