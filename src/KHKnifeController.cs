/*
 * Turns player clicks into knife throws. One knife waits at (0, -5, 0); a press outside UI while
 * gamePlayable is true throws it, and the knife reports collisions through a callback attached at
 * throw time. A board hit pins the knife to the rotating Dynamic and either spawns the next knife
 * or signals a level win, a knife hit signals a loss, and a fruit hit only scores. currentIndex
 * counts throws and is read by the operator for UI and analytics.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using KH_Utils;

public class KHKnifeController : MonoBehaviour
{
	[Header("Game Operator")]
	public KHGameOperator gameOperator;
	[Header("Scripts")]
	public KHKnifeScript knifeScript;
	public KHUIController uiScript;
	[Header("Game Object")]
	public GameObject Holder;
	public GameObject Dynamic;
	[SerializeField]
	private Vector2 throwForce;
	private Vector3 originalPosition;
	private bool isTouched;
	private bool throwKnifeCompleted;
	public int numKnives;
	private int currentModel;
	/// <summary>
	/// Awake replaces this 5.5 with 4.8, the distance from the board center at which a stuck knife
	/// is placed.
	/// </summary>
	private float radius = 5.5f;
	public int currentIndex;

	[Header("Prefabs")]
	public List<GameObject> m_knivesModel = new List<GameObject>();

	private List<GameObject> m_knives = new List<GameObject>();

	public float throwForceValue;
	public float knifeSize;

	void Awake()
	{
		originalPosition = new Vector3(0f, -5f, 0f);
		isTouched = false;
		throwKnifeCompleted = true;
		numKnives = 0;
		currentModel = 0;
		currentIndex = 0;
		radius = 4.8f;
		throwForceValue = KHGameConsts.CONFIG_VALUES_KNIFE_THROW_FORCE;
		knifeSize = 1f;
		throwForce = new Vector2(0f, throwForceValue);
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		bool isOverUi = EventSystem.current.IsPointerOverGameObject();
		// isTouched blocks repeat throws while the button stays held, and throwKnifeCompleted
		// blocks a new throw while the last knife is still in flight.
		if (!isOverUi && Input.GetMouseButtonDown(0) && !isTouched && KHGameOperator.gamePlayable)
		{
			if (throwKnifeCompleted)
			{
				throwKnifeCompleted = false;
				KnifeThrow();
				currentIndex++;
			}
			isTouched = true;
			if (uiScript.isTutorial)
				uiScript.EndTutorial();
		}

		if (Input.GetMouseButtonUp(0))
		{
			isTouched = false;
		}
	}

	public void KnifeResetValues()
	{
		originalPosition = new Vector3(0f, -5f, 0f);
		isTouched = false;
		throwKnifeCompleted = true;
		numKnives = 0;
		currentModel = 0;
		currentIndex = 0;
		throwForceValue = KHGameConsts.CONFIG_VALUES_KNIFE_THROW_FORCE;
		knifeSize = 1f;
		throwForce = new Vector2(0f, throwForceValue);
	}

	public void KnifePrep(int numKnives, int knifeModel)
	{
		this.numKnives = numKnives;
		currentModel = knifeModel;
		KnifeSpawn();
	}

	private void KnifeSpawn()
	{
		GameObject model = m_knivesModel[currentModel];
		// knifeScript is pointed at this newest knife so the next throw launches it; SetParent
		// with true keeps its world pose.
		GameObject k = Instantiate(model, originalPosition, model.transform.rotation);
		k.transform.SetParent(Holder.transform, true);
		k.transform.localScale = new Vector3(knifeSize, knifeSize, knifeSize);
		knifeScript = k.GetComponent<KHKnifeScript>();
		m_knives.Add(k);
	}

	public void KnifeClean()
	{
		for (int i = 0; i < m_knives.Count; i++)
		{
			if (m_knives[i] != null) Destroy(m_knives[i]);
		}

		m_knives.Clear();
	}

	public void KnivesFall()
	{
		for (int i = 0; i < m_knives.Count; i++)
		{
			if (m_knives[i] != null)
			{
				m_knives[i].transform.SetParent(Holder.transform);
				m_knives[i].GetComponent<KHKnifeScript>().knifeFall(3f, true);
			}
		}
		m_knives.Clear();
	}

	public void KnifeThrow()
	{
		if (currentIndex >= numKnives)
			return;

		knifeScript.knifeThrow(throwForce);
		knifeScript.OnCollisionEnterAction = OnCollisionEnterAction;
		gameOperator.RemoveKnifeUI(currentIndex);
	}

	private void OnCollisionEnterAction(KHKnifeScript script, string collisionTag)
	{
		KnifeCollisionHandler(script, collisionTag);
	}

	public void KnifeCollisionHandler(KHKnifeScript script, string type)
	{
		// A fruit is passed through, so the knife is still in flight until it hits the board or a knife.
		if (type != KHGameConsts.COLLIDE_FRUIT)
			throwKnifeCompleted = true;
		switch (type)
		{
			case KHGameConsts.COLLIDE_BOARD:
				if (script != null)
				{
					// Snaps the knife to the point of the board's local frame that now faces
					// straight down, 4.8 from center: with the board unrotated, a is 180 degrees
					// and the knife lands at (0, -4.8).
					float a = (Dynamic.transform.eulerAngles.z + 180) * Mathf.Deg2Rad;
					float x = Mathf.Sin(a) * radius;
					float y = Mathf.Cos(a) * radius;
					float z = 0;
					script.transform.SetParent(Dynamic.transform, true);
					script.transform.localPosition = new Vector3(x, y, z);
				}
				// currentIndex was incremented at the throw, so with 5 knives the fifth board hit
				// finds 5 not below 5 and wins.
				if (currentIndex < numKnives)
				{
					KnifeSpawn();
				}
				else
				{
					gameOperator.EventsCenter(KHGameConsts.EVENT_LEVEL_WIN);
				}
				gameOperator.CollisionsHandleCenter(type);
				break;
			case KHGameConsts.COLLIDE_KNIFE:
				gameOperator.EventsCenter(KHGameConsts.EVENT_LEVEL_LOSE);
				break;

			case KHGameConsts.COLLIDE_FRUIT:
				gameOperator.CollisionsHandleCenter(type);
				break;
		}
	}

	public void OnExplode()
	{
		for (int i = 0; i < m_knives.Count; i++)
		{
			m_knives[i].GetComponent<KHKnifeScript>().OnExplosion();
		}
	}
}
