/*
 * Cycles the attached Image's colour forever from red through yellow, green, cyan, blue and
 * magenta back to red, 3 seconds per step. One loop of seven steps takes 21 seconds and ends on
 * the colour it starts with.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class KHUIChangeBGColor : MonoBehaviour
{
public Image bgImage;
Sequence sequence;

void Awake()
{
    bgImage = GetComponent<Image>();
    sequence = DOTween.Sequence();
    sequence.Append(bgImage.DOColor(Color.red, 3.0f))
    .Append(bgImage.DOColor(Color.yellow, 3.0f))
    .Append(bgImage.DOColor(Color.green, 3.0f))
    .Append(bgImage.DOColor(Color.cyan, 3.0f))
    .Append(bgImage.DOColor(Color.blue, 3.0f))
    .Append(bgImage.DOColor(Color.magenta, 3.0f))
    .Append(bgImage.DOColor(Color.red, 3.0f))
    .SetLoops(-1)
    .Play();
}
void OnEnable()
{
}

void OnDisable()
{
}

// Start is called before the first frame update
void Start()
{
}

// Update is called once per frame
void Update()
{
}
}
