using UnityEngine;

/// <summary>
/// Empty component with no behaviour.
/// </summary>
public class AudioBySoundPool : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
