/*
 * Places the knives already stuck in the board at the start of a stage. Angles in degrees arrive
 * as strings through SetPreKnivesAngles. PreKnivesSpawn turns the first numPreKnives of them into
 * positions on a circle of radius 4.8 plus rotations, then clones the chosen model under Dynamic.
 * Every list only grows and is read from index 0, so PreKnivesClean must run between stages.
 * OnExplode flings all spawned knives.
 */
using System.Collections.Generic;
using UnityEngine;

public class KHPreKnivesController : MonoBehaviour
{
[Header("Game Operator")]
public KHGameOperator gameOperator;

[Header("Game Objects")]
public GameObject Dynamic;

[Header("Prefabs")]
public List<GameObject> m_knivesModel = new List<GameObject>();

float knifeSize = 1.0f;
float radius;

public List<string> m_preKnivesRawAngles = new List<string>();
List<Quaternion> m_preKnivesAngles = new List<Quaternion>();
List<Vector3> m_preKnivesPos = new List<Vector3>();
List<GameObject> m_preKnives = new List<GameObject>();

void Awake()
{
    radius = 4.8f;
}
void Start()
{
}

// Update is called once per frame
void Update()
{
}

public void SetPreKnivesAngles(List<string> list)
{
    // This appends, so angles from earlier calls stay in front until PreKnivesClean clears them.
    m_preKnivesRawAngles.AddRange(list);
}

public void PreKnivesClean()
{
    for(int i = 0; i < m_preKnives.Count; i++)
    {
        if(m_preKnives[i] != null)
        {
            Destroy(m_preKnives[i]);
        }
    }

    m_preKnives.Clear();
    m_preKnivesAngles.Clear();
    m_preKnivesRawAngles.Clear();
    m_preKnivesPos.Clear();
}

public void PreKnivesSpawn(int knifeModelIndex, int numPreKnives)
{
    CalculatePreKnivesPositions(numPreKnives);
    for(int i = 0; i < numPreKnives; i++)
    {
        GameObject knife = m_knivesModel[knifeModelIndex];
        GameObject newKnife = Instantiate(knife, Dynamic.transform, false);
        newKnife.transform.localPosition = m_preKnivesPos[i];
        newKnife.transform.localRotation = m_preKnivesAngles[i];
        // A kinematic body and isActive set to false keep these knives fixed and make their own
        // collision handler return early.
        newKnife.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        newKnife.GetComponent<KHKnifeScript>().isActive = false;
        newKnife.transform.localScale = new Vector3(knifeSize, knifeSize, knifeSize);
        m_preKnives.Add(newKnife);
    }


}

void CalculatePreKnivesPositions(int n)
{
    // At least n raw angles are needed; with fewer, the list index throws
    // ArgumentOutOfRangeException.
    for(int j = 0; j < n; j++)
    {
        // 0 degrees is straight up: sin and cos give (0, 4.8), while 90 gives (4.8, 0), so angles
        // run clockwise. The z rotation is 180 minus the angle, e.g. 180 at 0 degrees and 90 at
        // 90.
        float angleRad = float.Parse(m_preKnivesRawAngles[j])* Mathf.Deg2Rad;
        m_preKnivesAngles.Add(Quaternion.Euler(0, 0, 180 - float.Parse(m_preKnivesRawAngles[j])));

        float x = Mathf.Sin(angleRad) * radius;
        float y = Mathf.Cos(angleRad) * radius;
        float z = 0;

        m_preKnivesPos.Add(new Vector3(x, y, z));
    }
}

public void OnExplode()
{
    for(int i = 0; i < m_preKnives.Count; i++)
    {
        m_preKnives[i].GetComponent<KHKnifeScript>().OnExplosion();
    }
}
}
