/*
 * Gives a UI controller subclass one static instance and a fading show/hide for its view object.
 * Awake keeps the first instance, destroys the GameObject of any later one, and then calls AwakeEx
 * for subclass setup. Show and Hide set isShowing at once and fade the alpha of a CanvasGroup on
 * the view. That CanvasGroup is found or added on first use. The view is deactivated only when a
 * hide fade finishes.
 */
using UnityEngine;
using UnityEngine.Serialization;
using DG.Tweening;

/// <summary>
/// Controller (The View => Controller => Model Pattern)
/// </summary>
/// <typeparam name="T"></typeparam>
public class BaseController<T> : MonoBehaviour where T : BaseController<T>
{
    /// <summary>
    /// The animate duration.
    /// </summary>
    const float ANIMATE_DURATION = 0.25f;

    [SerializeField]
    protected GameObject view;

    static T instance;
    /// <summary>
    /// This is null until some subclass object has run Awake.
    /// </summary>
    public static T Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// If this GM is showing
    /// </summary>
    protected bool isShowing = false;

    CanvasGroup canvasGroup;

    void Awake()
    {
        if (instance == null)
        {
            instance = this as T;
        }
        else
        {
            Destroy(this.gameObject);
        }

        // AwakeEx also runs on a duplicate, because Destroy takes effect later in the frame.
        AwakeEx();
    }

    protected virtual void AwakeEx()
    {

    }

    protected void CheckToAddCanvasGroup()
    {
        if (canvasGroup == null)
        {
            canvasGroup = view.GetComponent<CanvasGroup>();
            if (canvasGroup == null)
            {
                canvasGroup = view.AddComponent<CanvasGroup>();
            }
        }
    }

    /// <summary>
    /// Show this game manager
    /// </summary>
    /// <param name="callback">Callback.</param>
    public virtual void Show(System.Action callback = null)
    {
        Debug.Log(name + " on Show");
        isShowing = true;
        view.SetActive(true);

        CheckToAddCanvasGroup();

        canvasGroup.alpha = 0;
        // Killing the running tween keeps a pending Hide from deactivating the view after this
        // Show has started.
        canvasGroup.DOKill();
        canvasGroup.DOFade(1, ANIMATE_DURATION)
            .SetEase(Ease.Linear)
            .OnComplete(delegate
        {
            if (callback != null)
                callback();
        });
    }

    /// <summary>
    /// Hide this game manager
    /// </summary>
    /// <param name="callback">Callback.</param>
    public virtual void Hide(System.Action callback = null)
    {
        Debug.Log(name + " on Hide");

        isShowing = false;

        CheckToAddCanvasGroup();

        canvasGroup.DOKill();

        canvasGroup.DOFade(0, ANIMATE_DURATION)
            .SetEase(Ease.Linear)
            .OnComplete(delegate
            {            
                view.SetActive(false);
                if (callback != null)
                    callback();
            });
    }
}
