/*
 * Shows or hides a set of inspector-assigned objects together, skipping null entries;
 * TransitionController calls ShowCamera on every Show request.
 */
using UnityEngine;

public class BackgroundAnimation : MonoBehaviour {

    public GameObject[] listShow;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Deactivates every non-null entry of listShow; an empty array does nothing.
    /// </summary>
    public void HideCamera()
    {
        for (int i = 0; i < listShow.Length; i++)
        {
            if (listShow[i] != null)
            {
                listShow[i].SetActive(false);
            }
        }
    }

    public void ShowCamera()
    {
        for (int i = 0; i < listShow.Length; i++)
        {
            if (listShow[i] != null)
            {
                listShow[i].SetActive(true);
            }
        }
    }
}
