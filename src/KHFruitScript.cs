/*
 * Animates one fruit's hop: jumpOperator chains two tweens, out to an end point and back, and each
 * tween moves the child sprite and the collider offset together while spinning the sprite. Awake
 * must cache the collider and first child before a jump runs.
 */
using System.Collections;
using UnityEngine;

public class KHFruitScript : MonoBehaviour
{
    private BoxCollider2D fruitCollider;
    private GameObject fruitSprite;

    private void Awake()
    {
        fruitCollider = GetComponent<BoxCollider2D>();
        fruitSprite = transform.GetChild(0).gameObject;
    }

    void Start()
    {
    }

    void Update()
    {

    }

    public IEnumerator jumpOperator(Vector3 startPos, Vector3 endPos)
    {
        if (gameObject.activeSelf)
        {
            yield return StartCoroutine(MoveNSpinObject(startPos, endPos, 0.2f, 5));
            yield return StartCoroutine(MoveNSpinObject(endPos, startPos, 0.2f, 5));
        }
    }

    private IEnumerator MoveNSpinObject(Vector3 startPos, Vector3 endPos, float time, float speed)
    {
        float i = 0.0f;
        float rate = 1.0f / time;
        while (i < 1.0f)
        {
            // With time 0.2, rate is 5, so i passes 1 after about 0.2 s; Lerp clamps the
            // overshoot, so the last frame lands exactly on endPos.
            i += Time.deltaTime * rate;
            fruitSprite.transform.localPosition = Vector3.Lerp(startPos, endPos, i);
            fruitCollider.offset = Vector3.Lerp(startPos, endPos, i);
            fruitSprite.transform.Rotate(new Vector3(0, 0, -speed));
            yield return null;
        }
    }
}
