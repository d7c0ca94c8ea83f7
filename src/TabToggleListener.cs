/*
 * Fades its own GameObject in or out over 0.1 seconds, using the required CanvasGroup. The object
 * is activated before Show and deactivated after the Hide fade ends. AwakeEx is a hook for
 * subclasses.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

[RequireComponent(typeof(CanvasGroup))]
public class TabToggleListener : MonoBehaviour
{
	const float ANIMTE_DURATION = 0.1f;

	CanvasGroup canvasGroup;
	protected bool isShowing = false;

	void Awake()
	{
		AwakeEx ();
	}

	protected virtual void AwakeEx()
	{
		
	}

	public virtual void Show(System.Action callback = null)
	{
		isShowing = true;
		gameObject.SetActive(true);
		if (canvasGroup == null) {
			canvasGroup = GetComponent<CanvasGroup> ();
		}
		canvasGroup.alpha = 0;
		// Killing the tween stops a pending Hide from deactivating the object.
		canvasGroup.DOKill();
		canvasGroup.DOFade(1, ANIMTE_DURATION)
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
		if (canvasGroup == null) {
			canvasGroup = GetComponent<CanvasGroup> ();
		}
		canvasGroup.DOKill();
		canvasGroup.DOFade(0, ANIMTE_DURATION)
			.SetEase(Ease.Linear)
			.OnComplete(delegate
				{
					gameObject.SetActive(false);
					if (callback != null)
						callback();
				});
	}

	public void OnToggleChange(bool isOn)
	{
		// A value that matches the current state is ignored, so repeated toggle events do not
		// restart the fade.
		if (isShowing == isOn) {
			return;
		}
		if (isOn) {
			Show ();
		} else {
			Hide ();
		}
	}
}
