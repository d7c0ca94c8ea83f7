using UnityEngine;

namespace CodeStage.AntiCheat.Examples
{
#if UNITY_5_3_OR_NEWER
	using UnityEngine.SceneManagement;
#endif

	[AddComponentMenu("")]
	public class ActRotatorExample : MonoBehaviour
	{
		[Range(1, 100)] public float speed = 5;

		void Update()
		{
			transform.Rotate(0, speed * Time.deltaTime, 0);
		}
	}
}
