/*
 * Moves this object to the fill edge of an Image every frame.
 */
using Evvezo.Utils;
using UnityEngine;
using UnityEngine.UI;

public class UIImageFillerHandle : MonoBehaviour
{
    [SerializeField]
    private Image targetImage;
    
    private RectTransform targetRect;

    private void Awake()
    {
        targetRect = targetImage.GetComponent<RectTransform>();
    }

    private void Update()
    {
        // The x position is width times fill minus half the width. For example, width 200 at fill
        // 0.25 gives 50 minus 100, which is -50.
        var fillEdgeX = targetRect.rect.width * targetImage.fillAmount - targetRect.rect.width / 2;
        transform.localPosition = new Vector2(fillEdgeX, targetImage.transform.localPosition.y);
    }
}
