// Stand-in for the Unity engine (UnityEngine.WWW): a real GET on a worker thread, loopback and disk only.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// http(s) through HttpClient, file:// and plain paths from disk. STUB_URL_MAP ("prefix=replacement;...")
    /// rewrites a URL's prefix first; an http(s) URL that is not on loopback fails at once.
    /// </summary>
    public class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(60) };

        private readonly string url;
        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private volatile bool done;
        private volatile float received;
        private byte[] data;
        private string failure;

        public WWW(string url)
        {
            this.url = url;
            string target = MapUrl(url ?? string.Empty);
            bool isHttp = target.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
                || target.StartsWith("https://", StringComparison.OrdinalIgnoreCase);
            // Unity's WWW would fetch from any host; here an http(s) URL that is not on loopback
            // after MapUrl finishes at once with an error, so isDone is already true when the
            // constructor returns.
            if (isHttp && !(Uri.TryCreate(target, UriKind.Absolute, out Uri uri) && uri.IsLoopback))
            {
                Finish(null, "no network in the stand-in: " + target);
                return;
            }
            if (isHttp)
            {
                Task.Run(() => Download(target));
            }
            else
            {
                Task.Run(() => ReadFile(target));
            }
        }

        public bool isDone { get { return done; } }

        public float progress { get { return done ? 1f : received; } }

        /// <summary>Null on success.</summary>
        public string error { get { return done ? failure : null; } }

        public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }

        public string text
        {
            get
            {
                byte[] b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }

        /// <summary>A clip whose length comes from the data: a WAV header or the decoded MP3 frames.</summary>
        public AudioClip GetAudioClip(bool threeD, bool stream)
        {
            string clipName = Path.GetFileNameWithoutExtension(url ?? string.Empty);
            float length = AudioLength(bytes);
            if (length < 0f)
            {
                Debug.LogWarning("WWW: no audio data could be decoded from " + url);
                length = 0f;
            }
            return AudioClip.Create(clipName, length);
        }

        public void Dispose() { cancel.Cancel(); }

        /// <summary>The first STUB_URL_MAP prefix the URL starts with is replaced.</summary>
        internal static string MapUrl(string url)
        {
            string map = Environment.GetEnvironmentVariable("STUB_URL_MAP");
            if (string.IsNullOrEmpty(map))
            {
                return url;
            }
            foreach (string entry in map.Split(';'))
            {
                int eq = entry.IndexOf('=');
                if (eq <= 0)
                {
                    continue;
                }
                string prefix = entry.Substring(0, eq).Trim();
                if (url.StartsWith(prefix, StringComparison.Ordinal))
                {
                    return entry.Substring(eq + 1).Trim() + url.Substring(prefix.Length);
                }
            }
            return url;
        }

        private void Finish(byte[] result, string message)
        {
            data = result;
            failure = message;
            done = true;
        }

        private async Task Download(string target)
        {
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(target, HttpCompletionOption.ResponseHeadersRead, cancel.Token))
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        Finish(null, (int)response.StatusCode + " " + response.ReasonPhrase);
                        return;
                    }
                    long total = response.Content.Headers.ContentLength ?? -1;
                    using (Stream input = await response.Content.ReadAsStreamAsync(cancel.Token))
                    using (MemoryStream output = new MemoryStream())
                    {
                        byte[] buffer = new byte[16384];
                        int n;
                        while ((n = await input.ReadAsync(buffer, 0, buffer.Length, cancel.Token)) > 0)
                        {
                            output.Write(buffer, 0, n);
                            if (total > 0)
                            {
                                received = Math.Min(0.99f, (float)output.Length / total);
                            }
                        }
                        Finish(output.ToArray(), null);
                    }
                }
            }
            catch (Exception e)
            {
                Finish(null, e is OperationCanceledException ? "Request aborted" : e.Message);
            }
        }

        private void ReadFile(string target)
        {
            string path = target;
            if (target.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                path = Uri.TryCreate(target, UriKind.Absolute, out Uri uri) ? uri.LocalPath : target.Substring(7);
            }
            try
            {
                Finish(File.ReadAllBytes(path), null);
            }
            catch (Exception e)
            {
                Finish(null, "Couldn't open file " + path + ": " + e.Message);
            }
        }

        /// <summary>Seconds of audio in WAV or MP3 data, -1 when neither decodes.</summary>
        private static float AudioLength(byte[] b)
        {
            if (b.Length >= 12 && Encoding.ASCII.GetString(b, 0, 4) == "RIFF" && Encoding.ASCII.GetString(b, 8, 4) == "WAVE")
            {
                int byteRate = 0;
                // Unity decodes the clip's samples; here only a length is found. It is the data
                // chunk's size divided by the fmt chunk's byte rate, e.g. 352800 / 176400 = 2 s.
                // Chunks are padded to even sizes, and a truncated data chunk counts only the
                // bytes actually present.
                for (int pos = 12; pos + 8 <= b.Length;)
                {
                    string id = Encoding.ASCII.GetString(b, pos, 4);
                    int size = BitConverter.ToInt32(b, pos + 4);
                    if (id == "fmt " && pos + 20 <= b.Length)
                    {
                        byteRate = BitConverter.ToInt32(b, pos + 16);
                    }
                    else if (id == "data" && byteRate > 0)
                    {
                        return (float)Math.Min(size, b.Length - pos - 8) / byteRate;
                    }
                    pos += 8 + size + (size & 1);
                }
                return -1f;
            }
            try
            {
                using (NLayer.MpegFile mpeg = new NLayer.MpegFile(new MemoryStream(b)))
                {
                    if (mpeg.SampleRate <= 0 || mpeg.Channels <= 0)
                    {
                        return -1f;
                    }
                    // Length counts float samples of every channel, in bytes.
                    double samples = mpeg.Length / (4.0 * mpeg.Channels);
                    return samples > 0 ? (float)(samples / mpeg.SampleRate) : -1f;
                }
            }
            catch (Exception)
            {
                return -1f;
            }
        }
    }
}
