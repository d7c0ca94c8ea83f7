/*
 * Loads "test.bin" from streaming assets when the scene starts and parses it as note data. Load
 * builds the path and starts the WWW coroutine. When the download ends, the coroutine passes the
 * bytes to LoadContent, which calls NoteGeneration.LoadFileContent at Expert difficulty. The note
 * count and a JSON dump of the notes, or the error text, are written with Debug.LogError.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using Evvezo.Data;
using Pathfinding.Serialization.JsonFx;
public class Samples : MonoBehaviour
{
    static Action<List<NoteData>> successCallback;
    static Action<string> errorCallback;
    
    // Start is called before the first frame update
    void Start()
    {
        Load();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    public void Load() {
        var fileName = "test.bin";
        var file = Application.streamingAssetsPath + "/" + fileName;
        // The byte length is written to the log before parsing, which shows how much was read.
        StartCoroutine(LoadFileForAndroid(file, (res) => {
            Debug.LogError("kich thuoc file android:" + res.Length);
            LoadContent(res);
        }));
    } 
    
    public IEnumerator LoadFileForAndroid(string url, Action<byte[]> callback) {
        var www = new WWW(url);
        // Suspends the coroutine until the WWW request finishes, so bytes is read only after
        // loading ends.
        yield return www;
        callback(www.bytes);
    }
    
    public void LoadContent(byte[] data) {       
        NoteGeneration.LoadFileContent(data, Difficulty.Expert, resSucess => {
            Debug.LogError(resSucess.Count);
            Debug.LogError(JsonWriter.Serialize(resSucess));
        }, resError => {
            Debug.LogError("Error:" + resError);
        });  
    }
    
    /// <summary>
    /// Returns null for a null or empty path or for a file that does not exist, and otherwise
    /// returns the whole file. This uses direct file access, unlike the WWW route above, which
    /// matters on Android because streaming assets there are packed inside the APK.
    /// </summary>
    public static byte[] LoadFile(String filePath) {
        if (filePath == null || filePath.Length == 0)
            return null;
        if (System.IO.File.Exists(filePath)) {
            return System.IO.File.ReadAllBytes(filePath);
        } else {
            return null;
        }
    } 
}
