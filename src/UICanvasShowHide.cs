/*
 * Fades this GameObject's CanvasGroup in or out over animateDuration seconds. The group is cached
 * in Awake, and the object is deactivated only when a hide fade completes.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// UI canvas show hide.
/// Require the UI object has CanvasGroup component attached
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class UICanvasShowHide : MonoBehaviour 
{
	CanvasGroup canvasGroup;
	bool isShowing = false;

	public float animateDuration = 0.35f;

	void Awake()
	{
		canvasGroup = GetComponent<CanvasGroup> ();
	}

	public bool IsShowing()
	{
		// Returns the last requested state, which is set before any fade finishes.
		return isShowing;
	}

	public virtual void Show(System.Action callback = null)
	{
		isShowing = true;
		gameObject.SetActive(true);
		canvasGroup.alpha = 0;
		// Stops an earlier Hide tween from completing and deactivating the object.
		canvasGroup.DOKill();
		canvasGroup.DOFade(1, animateDuration)
			.SetEase(Ease.Linear)
			.OnComplete(delegate
				{
					if (callback != null)
						callback();
				});
	}
	
	public virtual void Hide(System.Action callback = null)
	{
		isShowing = false;
		
		canvasGroup.DOKill();
		canvasGroup.DOFade(0, animateDuration)
			.SetEase(Ease.Linear)
			.OnComplete(delegate
				{					
					gameObject.SetActive(false);
					if (callback != null)
						callback();
				});
	}
}
