/*
 * Places fruits on a circle of radius 4.5 around Dynamic and makes them hop on request. The
 * operator passes angle strings through SetFruitsAngles, then FruitsSpawn turns each into a local
 * position and rotation and instantiates the prefab; FruitsClean destroys the fruits and empties
 * every list. Angles accumulate with AddRange, so FruitsClean must run between levels or spawning
 * reads the old entries first.
 */
using System.Collections.Generic;
using UnityEngine;
using KH_Utils;

public class KHFruitsController : MonoBehaviour
{
	[Header("Game Operator")]
	public KHGameOperator gameOperator;
	[Header("Game Objects")]
	public GameObject Dynamic;
	[Header("Prefab")]
	public GameObject fruitsModel;
	public bool doJump;

	private List<Vector3> m_fruitsPos = new List<Vector3>();
	private List<string> m_fruitsAnglesRaw = new List<string>();
	private List<Quaternion> m_fruitsAngles = new List<Quaternion>();
	private Vector3 gameboardPosition;
	private float radius;
	private double pi;
	private float alpha;

	private List<GameObject> m_fruits = new List<GameObject>();

	public float fruitsSize;
	public float fruitsJumpDistance;

	void Awake()
	{
		doJump = false;

		radius = 4.5f;
		pi = Mathf.PI;

		fruitsSize = KHGameConsts.CONFIG_VALUES_FRUITS_SIZE;
		fruitsJumpDistance = KHGameConsts.CONFIG_VALUES_FRUITS_JUMP_DISTANCE;
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		// One-shot request: every fruit starts its hop in the same frame and the flag clears, so
		// each FruitsJump call gives one hop.
		if (doJump)
		{
			for (int i = 0; i < m_fruits.Count; i++)
			{
				// The sprite rests at its parent's origin, so the hop runs along the fruit's
				// rotated up axis, which points away from the board center.
				Vector3 localpos = Vector3.zero;
				StartCoroutine(m_fruits[i].GetComponent<KHFruitScript>().jumpOperator(localpos, localpos + new Vector3(0, fruitsJumpDistance, 0)));
			}
			doJump = false;
		}
	}

	public void ResetFruitsConfig()
	{
		fruitsSize = KHGameConsts.CONFIG_VALUES_FRUITS_SIZE;
		fruitsJumpDistance = KHGameConsts.CONFIG_VALUES_FRUITS_JUMP_DISTANCE;
	}

	public void SetFruitsAngles(List<string> list)
	{
		m_fruitsAnglesRaw.AddRange(list);
	}

	public void FruitsClean()
	{
		for (int i = 0; i < m_fruits.Count; i++)
		{
			if (m_fruits[i] != null) Destroy(m_fruits[i]);
		}
		m_fruits.Clear();
		m_fruitsAngles.Clear();
		m_fruitsAnglesRaw.Clear();
		m_fruitsPos.Clear();
	}

	public void FruitsSpawn(int numFruits)
	{
		CalculateFruitsPositions(numFruits);
		for (int i = 0; i < numFruits; i++)
		{
			GameObject obj = Instantiate(fruitsModel, Dynamic.transform);
			obj.transform.localPosition = m_fruitsPos[i];
			obj.transform.localRotation = m_fruitsAngles[i];
			obj.transform.localScale = new Vector3(fruitsSize, fruitsSize, fruitsSize);
			m_fruits.Add(obj);
		}
	}

	private void CalculateFruitsPositions(int numFruits)
	{
		gameboardPosition = Dynamic.transform.position;

		for (int i = 0; i < numFruits; i++)
		{
			// Degrees clockwise from straight up: 90 gives (4.5, 0), and the -90 z rotation turns
			// the fruit's up axis outward. float.Parse throws on text that is not a number.
			alpha = float.Parse(m_fruitsAnglesRaw[i]) * Mathf.Deg2Rad;
			m_fruitsAngles.Add(Quaternion.Euler(0, 0, -float.Parse(m_fruitsAnglesRaw[i])));
			float x = Mathf.Sin(alpha) * radius;
			float y = Mathf.Cos(alpha) * radius;
			float z = 0;
			m_fruitsPos.Add(new Vector3(x, y, z));
		}
	}
}
