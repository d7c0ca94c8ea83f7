using System;
using System.Collections;
using Evvezo.Utils;
using UnityEngine;

/// <summary>
/// Downloads with WWW in a coroutine, kept across scenes so a scene change does not cut a
/// download.
/// </summary>
public class DownloadFileUtil : SingletonMono<DownloadFileUtil>
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Reports progress (0..1) each frame and calls onComplete once: with the WWW when it
    /// finished (callers check its error), or with null when the last attempt ran past timeout
    /// seconds. A failed or timed-out attempt is retried up to retry more times, each attempt
    /// after waiting delay seconds. arg5 is passed by callers but means nothing here.
    /// </summary>
    public void OnDownloadFile(string url, Action<WWW> onComplete, Action<float> onProgress, float timeout, bool arg5 = false, int retry = 0, float delay = 0)
    {
        StartCoroutine(DownloadRoutine(url, onComplete, onProgress, timeout, retry, delay));
    }

    IEnumerator DownloadRoutine(string url, Action<WWW> onComplete, Action<float> onProgress, float timeout, int retry, float delay)
    {
        for (int attempt = 0; ; attempt++)
        {
            if (delay > 0f)
            {
                yield return new WaitForSeconds(delay);
            }
            WWW www = new WWW(url);
            float start = Time.realtimeSinceStartup;
            while (!www.isDone && Time.realtimeSinceStartup - start < timeout)
            {
                if (onProgress != null)
                {
                    onProgress(www.progress);
                }
                yield return null;
            }
            bool succeeded = www.isDone && string.IsNullOrEmpty(www.error);
            if (succeeded || attempt >= retry)
            {
                if (succeeded && onProgress != null)
                {
                    onProgress(1f);
                }
                if (!www.isDone)
                {
                    Debug.LogWarning("DownloadFileUtil timeout: " + url);
                    www.Dispose();
                    www = null;
                }
                if (onComplete != null)
                {
                    onComplete(www);
                }
                yield break;
            }
            www.Dispose();
        }
    }
}
