/*
 * Controls the loading overlay: it plays show and hide animations for TransitionShowHideEffect
 * values raised through the static ShowHideMode action, and shows loading progress as a percentage
 * from ProgressLoading messages. The isShow flag makes repeated requests in the same direction do
 * nothing, and subscriptions are made on enable and removed on disable.
 */
using UnityEngine;
using System.Collections;
using Evvezo.Utils;
using UnityEngine.UI;

public class TransitionController : MonoBehaviour {
    private bool isRegister;
	
	// Update is called once per frame
	void Update () {
	
	}

    public Animator transitionAnimator;
    public Animator loadingAnimator;

    public GameObject objLoading;
    /// <summary>
    /// Static, so every enabled controller adds its own TransitionShowHide in OnEnable and removes
    /// it in OnDisable.
    /// </summary>
    public static System.Action<TransitionShowHideEffect> ShowHideMode;
    public BackgroundAnimation bgAnimation;

    [SerializeField]
    private Text lblPercent;

    /// <summary>
    /// Starts true, so the first Show or ShowImmediately only animates if a hide came first.
    /// </summary>
    private bool isShow = true;

    public void OnEnable()
    {
        StartCoroutine(RegisterRoutine());
        loadingAnimator.SetTrigger("Show");
        ShowHideMode += TransitionShowHide;
    }

    public void OnDisable()
    {
        if (MessageBus.isInitialize)
        {
            MessageBus.Instance.Unsubscribe(MessageBusType.ProgressLoading, OnProcessLoading);
        }
        ShowHideMode -= TransitionShowHide;
        isRegister = false;
    }

    void Start()
    {

    }

    IEnumerator RegisterRoutine()
    {
        // Subscribes to the bus half a second after enabling and resets the label to 0 %.
        yield return new WaitForSeconds(0.5f);
        // Subscribes once per enable; OnDisable unsubscribes and clears the flag.
        if (!isRegister)
        {
            isRegister = true;
            MessageBus.Instance.Subscribe(MessageBusType.ProgressLoading, OnProcessLoading);

            lblPercent.text = "0 %";
        }
    }

    void OnProcessLoading(Message message)
    {
        // message.data is cast to int, so a ProgressLoading message carrying 65 shows as "65 %".
        int percent = (int) message.data;

        lblPercent.text = percent.ToString() +" %";
    }

    void TransitionShowHide(TransitionShowHideEffect type)
	{
		switch (type)
		{
		case TransitionShowHideEffect.Show:
			if (isShow == false)
			{
				isShow = true;
				transitionAnimator.SetTrigger("ShowEffect");
				loadingAnimator.SetTrigger("Show");
				objLoading.SetActive(true);
                lblPercent.text = string.Empty;
			}
                // The background is shown on every Show request, even when isShow already blocked
                // the animations.
                if (bgAnimation != null)  
                    bgAnimation.ShowCamera();		
			break;
		case TransitionShowHideEffect.ShowImmediately:
			if (isShow == false)
			{
				isShow = true;
				transitionAnimator.SetTrigger("ShowWithoutEffect");
                loadingAnimator.SetTrigger("Show");
                lblPercent.text = string.Empty;
                objLoading.SetActive(true);
            }
			break;
		case TransitionShowHideEffect.Hide:
			if (isShow == true)
			{
				isShow = false;
				transitionAnimator.SetTrigger("HideEffect");
				loadingAnimator.SetTrigger("Hide");
				objLoading.SetActive(false);
			}
			break;
		case TransitionShowHideEffect.HideInMenu:
			if (isShow == true)
			{
				isShow = false;
				transitionAnimator.SetTrigger("HideEffectInMenu");
				loadingAnimator.SetTrigger("Hide");
                objLoading.SetActive(false);
            }
			break;
		case TransitionShowHideEffect.HideImmediately:
			if (isShow == true)
			{
				isShow = false;
				transitionAnimator.SetTrigger("HideWithoutEffect");
				loadingAnimator.SetTrigger("Hide");
                objLoading.SetActive(false);
            }
			break;
		}
	}
}
