/*
 * A settings popup that shows seven live tuning values and stores edited ones. OnEnable copies the
 * current values from the knife, board and fruit controllers into labels each time the popup is
 * shown. Each LockEdit method parses its input field as a float and writes it to PlayerPrefs under
 * its own key, without touching the controllers. ApplyChanges hides the popup and sends the
 * startgame event to the game operator, while ConfigEsc only hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class KHConfigPopup : MonoBehaviour
{
    [Header("Game Operator")]
    public KHGameOperator gameOperator;

    [Header("Scripts to Config")]
    public KHKnifeController knifeController;
    public KHBoardController boardController;
    public KHFruitsController fruitsController;

    [Header("Knife Throw Force")]
    public Text currentKnifeThrowForce;
    public InputField inputKnifeThrowForce;

    [Header("Knife Size")]
    public Text currentKnifeSize;
    public InputField inputKnifeSize;

    [Header("Donut Rotation Speed Offset")]
    public Text currentDonutRotationSpeedOffset;
    public InputField inputDonutRotationSpeedOffset;

    [Header("Donut Shake Angle")]
    public Text currentDonutShakeAngle;
    public InputField inputDonutShakeAngle;

    [Header("Fruits Size")]
    public Text currentFruitsSize;
    public InputField inputFruitsSize;

    [Header("Fruits Jump Distance")]
    public Text currentFruitsJumpDistance;
    public InputField inputFruitsJumpDistance;

    [Header("Knives' Depth in Donut")]
    public Text currentKnifeDepthInDonut;
    public InputField inputKnifeDepthInDonut;

    // Use this for initialization
    void Awake()
    {
        
    }
    /// <summary>
    /// Runs on every show, so the labels reflect values changed since the popup was last open.
    /// </summary>
    void OnEnable() {
        currentKnifeThrowForce.text = knifeController.throwForceValue.ToString();
        currentKnifeSize.text = knifeController.knifeSize.ToString();
        currentDonutRotationSpeedOffset.text = boardController.offsetSpeed.ToString();
        currentDonutShakeAngle.text = boardController.shakeAngle.ToString();
        currentFruitsSize.text = fruitsController.fruitsSize.ToString();
        currentFruitsJumpDistance.text = fruitsController.fruitsJumpDistance.ToString();
        currentKnifeDepthInDonut.text = boardController.knifeDepth.ToString();
    }
    // Use this for initialization
    void Start()
    {
    }

    void Update()
    {
    }

    public void LockEditKnifeThrowForce(InputField input)
    {
        // float.Parse uses the current culture and throws FormatException on text that is not a
        // number, such as "abc"; an empty field only logs. PlayerPrefs holds the value in memory
        // until PlayerPrefs.Save or a normal quit writes it out.
        if (input.text.Length > 0)
        {
            PlayerPrefs.SetFloat("ConfigKnifeThrowForce", float.Parse(input.text));
            Debug.Log("Text has been entered!");
        }
        else if (input.text.Length == 0)
        {
            Debug.Log("Main Input Empty!");
        }
    }

    public void LockEditKnifeSize(InputField input)
    {
        // Same parse and empty-field handling as LockEditKnifeThrowForce, under the key
        // ConfigKnifeSize.
        if (input.text.Length > 0)
        {
            PlayerPrefs.SetFloat("ConfigKnifeSize", float.Parse(input.text));
            Debug.Log("Text has been entered!");
        }
        else if (input.text.Length == 0)
        {
            Debug.Log("Main Input Empty!");
        }
    }

    public void LockEditDonutRotationSpeedOffset(InputField input)
    {
        // Same handling, under the key ConfigDonutRotationSpeedOffset.
        if (input.text.Length > 0)
        {
            PlayerPrefs.SetFloat("ConfigDonutRotationSpeedOffset", float.Parse(input.text));
            Debug.Log("Text has been entered!");
        }
        else if (input.text.Length == 0)
        {
            Debug.Log("Main Input Empty!");
        }
    }

    public void LockEditDonutShakeAngle(InputField input)
    {
        // Same handling, under the key ConfigDonutShakeAngle.
        if (input.text.Length > 0)
        {
            PlayerPrefs.SetFloat("ConfigDonutShakeAngle", float.Parse(input.text));
            Debug.Log("Text has been entered!");
        }
        else if (input.text.Length == 0)
        {
            Debug.Log("Main Input Empty!");
        }
    }

    public void LockEditFruitsSize(InputField input)
    {
        // Same handling, under the key ConfigFruitsSize.
        if (input.text.Length > 0)
        {
            PlayerPrefs.SetFloat("ConfigFruitsSize", float.Parse(input.text));
            Debug.Log("Text has been entered!");
        }
        else if (input.text.Length == 0)
        {
            Debug.Log("Main Input Empty!");
        }
    }

    public void LockEditFruitsJumpDistance(InputField input)
    {
        // Same handling, under the key ConfigFruitsJumpDistance.
        if (input.text.Length > 0)
        {
            PlayerPrefs.SetFloat("ConfigFruitsJumpDistance", float.Parse(input.text));
            Debug.Log("Text has been entered!");
        }
        else if (input.text.Length == 0)
        {
            Debug.Log("Main Input Empty!");
        }
    }

    public void LockEditKnifeDepthInDonut(InputField input)
    {
        // Same handling, under the key ConfigKnifeDepthInDonut.
        if (input.text.Length > 0)
        {
            PlayerPrefs.SetFloat("ConfigKnifeDepthInDonut", float.Parse(input.text));
            Debug.Log("Text has been entered!");
        }
        else if (input.text.Length == 0)
        {
            Debug.Log("Main Input Empty!");
        }
    }

    public void ConfigEsc()
    {
        // Closes without sending any event; values already written to PlayerPrefs stay written.
        gameObject.SetActive(false);
    }

    public void ApplyChanges()
    {
        // The popup is hidden first, then the operator receives the "startgame" event name.
        gameObject.SetActive(false);
        gameOperator.EventsCenter("startgame");
    }
    public void OnEndEditSomething(string key)
    {

    }
}
