/*
 * Every frame, picks a render resolution 1080 wide for a 9:16 portrait design and applies it
 * fullscreen, on Android only. It also sets the target frame rate to 60 on every platform. Height
 * stays 1920 unless the screen's aspect differs from 0.5625 by more than 0.02.
 */
using UnityEngine;

public class AutoScaleBackground : MonoBehaviour {

	public AutoScaleBackground () {
	}
    private void Awake()
    {
    }

    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
        int width = 1080;
        int height = 1920;
        float designRatio = 0.5625f;
        float currentAspect = (float)Screen.width / Screen.height;
        if (Mathf.Abs(designRatio - currentAspect) > 0.02f)
        {
            //check round
            height = (int)(width / currentAspect);
            // The height keeps the screen's aspect at width 1080 and snaps to 1280, 853 or 960
            // when within 2 of one; e.g. a 0.75 aspect gives 1440, which is kept as is.
            if (Mathf.Abs(height - 1280) < 2)
            {
                height = 1280;
            }else if (Mathf.Abs(height - 853) < 2)
            {
                height = 853;
            }
            else if (Mathf.Abs(height - 960) < 2)
            {
                height = 960;
            }
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            Screen.SetResolution(width, height, true);
        }
        Application.targetFrameRate = 60;
    }
}
