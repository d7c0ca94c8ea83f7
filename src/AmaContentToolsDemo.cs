/*
 * Sets the content tool key and a time-based sort before loading, then loads the content list. On
 * success it logs each entry's song name, singer, song URL, content URL and last update; otherwise
 * it logs the result's info text.
 */
using Evvezo.ContentTool;
using UnityEngine;

public class AmaContentToolsDemo : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        AmaContentTool.InitKey("YOUR_CONTENT_TOOL_KEY");
        AmaContentTool.InitSortingType(AmaContentSortingType.TIME);
        // Callback after load data complete
        AmaContentTool.LoadDataWithContentFiles((res) => {
            // Only SUCCESS reads linkData; every other result code goes to the error branch.
            if (res.resultCode== AmaContentResultCode.SUCCESS)
            {
                Debug.LogWarning("Content Tool Load Success With Total Song:" + res.linkData.Count);
                for (int i=0;i< res.linkData.Count;i++)
                {
                    AmaInfoWithContent item = res.linkData[i];
                    // Entries are numbered from 1 in the log, so index 0 prints as "Content Song
                    // 1".
                    Debug.LogWarning("Content Song "+(i+1)+":" + item.songName+","+item.singer+","+item.urlSong+","+ item.urlContent+ ","+item.lastUpdated);
                }
            }
            else
            {
                Debug.LogError("Content Tool Load Song Have Error:" + res.info);
            }
        });
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
