/*
 * Loads one kind of game configuration from one of three sources: a cached file in writable
 * storage, a text asset in Resources, or a download. Subclasses set resourceFile and
 * persistentFile and override LoadToConfigData to parse text into the shared config manager. This
 * class picks the source, falls back to Resources when cached data fails, and after a resource
 * load or successful download writes the text to the cache and records the version through the
 * CachePref hooks. The base LoadToConfigData returns false, so without an override nothing loads
 * and every download reports Failed.
 */
using System;
using UnityEngine;
using Evvezo.Utils;

public class LoadConfigBase
{
    protected string resourceFile;
    protected string persistentFile;
    /// <summary>
    /// Seconds passed to the download helper; subclasses may lower it.
    /// </summary>
    protected float timeoutDownload = 30f;

    public LoadConfigBase()
    {
        timeoutDownload = 30f;
    }

    public void CacheVersionByApp() {
    }

    public void ClearCacheFile()
    {
        string path = FileUtilities.GetWritablePath(persistentFile);
        if (FileUtilities.IsFileExist(path))
        {
            FileUtilities.DeleteFile(path);
        }
    }

    /// <summary>
    /// With isUseOnlineConfig false, the cache is ignored and the Resources copy loads without
    /// being cached; when the cache file is missing, the Resources copy loads and is cached.
    /// Otherwise the cached bytes are decoded as UTF-8, passed through FileUtilities.DecodeData and
    /// parsed. A parse returning false, or any exception, falls back to Resources with caching. If
    /// LoadFile returns null, nothing is loaded.
    /// </summary>
    public void LoadFromLocal(bool isUseOnlineConfig)
    {
        string path = FileUtilities.GetWritablePath(persistentFile);
        if (!isUseOnlineConfig || !FileUtilities.IsFileExist(path))
        {
            LoadGameConfigFromResource(isUseOnlineConfig);
        }
        else
        {
            
            try
            {
                byte[] data = FileUtilities.LoadFile(path);
                if (data != null)
                {
                    string stringByte = System.Text.Encoding.UTF8.GetString(data);
                    string jsonString = FileUtilities.DecodeData(stringByte);
                    if (!LoadToConfigData(jsonString))
                    {
                        LoadGameConfigFromResource(isUseOnlineConfig);
                    }
                    else
                    {
                        Development.Log("Load from persitent data:" + persistentFile);
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError("LoadConfigVersion->LoadFromLocal Exception:" + e.Message);
                LoadGameConfigFromResource(isUseOnlineConfig);
            }
        }
    }

    /// <summary>
    /// Caching and version recording follow whenever the asset exists and isCache is true, whatever
    /// LoadToConfigData returns. Exceptions, including a failed cast to TextAsset, are logged and
    /// not rethrown.
    /// </summary>
    void LoadGameConfigFromResource(bool isCache = true)
    {
        try
        {
            UnityEngine.Object result = Resources.Load(resourceFile);
            if (result)
            {
                TextAsset textAsset = (TextAsset)result;
                if (textAsset)
                {
                    LoadToConfigData(textAsset.text);
                    if (isCache)
                    {
                        WriteToPersistent(textAsset.text);
                        CachePrefByResource();
                    }
                    Development.Log("Load from Resources data:" + resourceFile);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("LoadConfigVersion->LoadGameConfigFromResource Exception:" + e.Message);
        }
    }

    /// <summary>
    /// Reports Failed at once when the device has no network. Otherwise success needs a result with
    /// no error text and a parse that LoadToConfigData accepts. Only then is the text cached, the
    /// version recorded and Success reported; every other outcome reports Failed once. Progress
    /// values go to progressAction when one is given.
    /// </summary>
    public void LoadFromInternet(string url, Action<LoadingConfigStatus> action, Action<float> progressAction)
    {
        Development.Log("Download From Internet:" + url);
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            DownloadFileCallBack(action, LoadingConfigStatus.Failed);
        }
        else
        {
            SingletonMono<DownloadFileUtil>.Instance.OnDownloadFile(url, (WWW resultCallback) =>
            {
                if (resultCallback != null && string.IsNullOrEmpty(resultCallback.error))
                {
                    string stringData = resultCallback.text;
                    if (LoadToConfigData(stringData))
                    {
                        WriteToPersistent(stringData);
                        CachePrefAfterDownloadSuccess();
                        DownloadFileCallBack(action, LoadingConfigStatus.Success);
                        return;
                    }
                }
                DownloadFileCallBack(action, LoadingConfigStatus.Failed);
            }, (float progress) =>
            {
                if (progressAction != null)
                {
                    progressAction(progress);
                }
            }, timeoutDownload);
        }
    }

    /// <summary>
    /// Passes the status on to the caller's action; subclasses may override this to see it first.
    /// </summary>
    protected virtual void DownloadFileCallBack(Action<LoadingConfigStatus> action, LoadingConfigStatus status)
    {
        if (action != null)
        {
            action(status);
        }
    }

    protected virtual bool LoadToConfigData(string data)
    {
        return false;
    }

    protected virtual void CachePrefByResource()
    {
    }

    protected virtual void CachePrefAfterDownloadSuccess()
    {
    }

    /// <summary>
    /// Writes to the same writable path that LoadFromLocal reads and ClearCacheFile deletes.
    /// </summary>
    protected virtual void WriteToPersistent(string data)
    {
        string path = FileUtilities.GetWritablePath(persistentFile);
        SingletonMono<GameGlobalServices>.Instance.SaveFileInOtherThread(data, path);
    }

    /// <summary>
    /// The base never asks for a download; subclasses compare the cached version with the current
    /// one.
    /// </summary>
    public virtual bool CheckNeedDownload()
    {
        return false;
    }
}
