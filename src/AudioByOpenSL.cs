using UnityEngine;

/// <summary>
/// Empty component with no behaviour.
/// </summary>
public class AudioByOpenSL : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
