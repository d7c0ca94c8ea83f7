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
        int largeSideSize = 1080;
        int smallSideSize = 1920;
        float currentGameRatio = 0.5625f;
        float currentAspect = ((float)Screen.width / (float)Screen.height);
        // 0.5625 is 1080/1920. If the aspect differs by more than 0.02, the height is derived:
        // aspect 0.75 gives 1080/0.75 = 1440.
        if (Mathf.Abs(currentGameRatio - currentAspect) > 0.02f)
        {
            //check round
            smallSideSize = (int)((float)largeSideSize / currentAspect);
            // Snapping within 2 pixels absorbs int truncation, so 1279 becomes 1280.
            if (Mathf.Abs(smallSideSize - 1280) < 2)
            {
                smallSideSize = 1280;
            }else if (Mathf.Abs(smallSideSize - 853) < 2)
            {
                smallSideSize = 853;
            }
            else if (Mathf.Abs(smallSideSize - 960) < 2)
            {
                smallSideSize = 960;
            }
        }
        // The resolution is forced only on Android, and this runs every frame.
        if (Application.platform == RuntimePlatform.Android)
        {
            Screen.SetResolution(largeSideSize, smallSideSize, true);
        }
        Application.targetFrameRate = 60;
    }
}
