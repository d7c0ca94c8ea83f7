/*
 * Spawns one-shot particle effects for board hits, fruit hits and board explosions, each as a
 * child of this object. Every spawned instance is kept in a list for its kind, so EffectsClean can
 * destroy them all at once. The lists only grow until EffectsClean runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class KHEffectController : MonoBehaviour
{
    [Header("Game Operator")]
    public KHGameOperator gameOperator;

    public GameObject hitBoardFx;
    public GameObject hitFruitFx;

    [Header("Particles")]
    List<GameObject> m_hitBoardFx = new List<GameObject>();
    List<GameObject> m_hitFruitFx = new List<GameObject>();
    List<GameObject> m_ExplodeFx = new List<GameObject>();
    public List<GameObject> ExplodeFx = new List<GameObject>();

    // Use this for initialization
    void Awake()
    {

    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void EffectsClean()
    {
        for (int i = 0; i < m_hitBoardFx.Count; i++)
        {
            // Entries already destroyed elsewhere compare equal to null in Unity and are skipped.
            if (m_hitBoardFx[i] != null)
            {
                Destroy(m_hitBoardFx[i]);
            }
        }
        m_hitBoardFx.Clear();

        for (int i = 0; i < m_hitFruitFx.Count; i++)
        {
            if (m_hitFruitFx[i] != null)
            {
                Destroy(m_hitFruitFx[i]);
            }
        }
        m_hitFruitFx.Clear();

        for (int i = 0; i < m_ExplodeFx.Count; i++)
        {
            if (m_ExplodeFx[i] != null)
            {
                Destroy(m_ExplodeFx[i]);
            }
        }
        m_ExplodeFx.Clear();
    }

    public void PlayFruitsHitFx()
    {
        // Each call adds a new instance and starts it; the list holds it until EffectsClean.
        GameObject fx = Instantiate(hitFruitFx, gameObject.transform);
        fx.GetComponent<ParticleSystem>().Play();
        m_hitFruitFx.Add(fx);
    }

    public void PlayBoardHitFx()
    {
        GameObject fx = Instantiate(hitBoardFx, gameObject.transform);
        fx.GetComponent<ParticleSystem>().Play();
        m_hitBoardFx.Add(fx);
    }

    public void PlayBoardExplodeFx(int currentBoardModelIndex)
    {
        // currentBoardModelIndex must index ExplodeFx, which holds one explosion prefab per board
        // model.
        GameObject fx = Instantiate(ExplodeFx[currentBoardModelIndex], gameObject.transform);
        fx.GetComponent<ParticleSystem>().Play();
        m_ExplodeFx.Add(fx);
    }
}
