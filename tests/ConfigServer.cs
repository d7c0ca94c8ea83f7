using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>
/// A stand-in server for a test: a copy of one folder of stubs/server (under Folder, which the test may edit)
/// served on a free loopback port, recording the file names asked for in order. While it runs, STUB_URL_MAP
/// points the addresses given (by default the config's http://127.0.0.1:8765) at it, and frames are paced to
/// real time so the downloads' timeouts are real seconds.
/// </summary>
public sealed class ConfigServer : IDisposable
{
    public const string VersionLink = "http://127.0.0.1:8765/config/version.json";

    public readonly string Folder = TestWorld.NewFolder();
    HttpListener listener;
    readonly List<string> requests = new List<string>();
    readonly string previousMap = Environment.GetEnvironmentVariable("STUB_URL_MAP");

    readonly string served;

    public ConfigServer(string served = "config", params string[] addresses)
    {
        this.served = served;
        string source = Path.Combine(Application.dataPath, "..", "stubs", "server", served);
        Directory.CreateDirectory(Path.Combine(Folder, served));
        foreach (string file in Directory.GetFiles(source))
        {
            File.Copy(file, Path.Combine(Folder, served, Path.GetFileName(file)));
        }
        int port = 0;
        for (int attempt = 0; listener == null || !listener.IsListening; attempt++)
        {
            // A free port, unless another process takes it before the listener does: then another one.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            try
            {
                listener.Start();
            }
            catch (HttpListenerException) when (attempt < 5)
            {
            }
        }
        if (addresses.Length == 0)
        {
            addresses = new[] { "http://127.0.0.1:8765" };
        }
        Environment.SetEnvironmentVariable("STUB_URL_MAP", string.Join(";", Array.ConvertAll(addresses, a => a + "=http://127.0.0.1:" + port)));
        EngineHost.RealTime = true;
        new Thread(Serve) { IsBackground = true }.Start();
    }

    /// <summary>
    /// The served copy of a file of the folder, e.g. "version.json".
    /// </summary>
    public string PathOf(string file)
    {
        return Path.Combine(Folder, served, file);
    }

    /// <summary>
    /// The file names asked for since the last call, in order.
    /// </summary>
    public string[] Take()
    {
        lock (requests)
        {
            string[] taken = requests.ToArray();
            requests.Clear();
            return taken;
        }
    }

    void Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            string file = Path.GetFileName(context.Request.Url.AbsolutePath);
            lock (requests)
            {
                requests.Add(file);
            }
            string path = PathOf(file);
            byte[] body = File.Exists(path) ? File.ReadAllBytes(path) : null;
            context.Response.StatusCode = body != null ? 200 : 404;
            if (body != null)
            {
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            context.Response.Close();
        }
    }

    public void Dispose()
    {
        listener.Close();
        Directory.Delete(Folder, true);
        Environment.SetEnvironmentVariable("STUB_URL_MAP", previousMap);
        EngineHost.RealTime = false;
    }
}
