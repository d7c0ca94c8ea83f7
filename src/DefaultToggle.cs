/*
 * Turns the required Toggle on when the component starts.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class DefaultToggle : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        GetComponent<Toggle>().isOn = true;
    }
}
