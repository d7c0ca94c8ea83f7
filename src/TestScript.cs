/*
 * Steps through up to six test levels on mouse clicks. Each click starts a coroutine that shows a
 * popup for one second, destroys the previous level's board and knife, and spawns the pair at the
 * next child index. The children of boards and knives must be in matching order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestScript : MonoBehaviour
{
[Header("Level 01")]
public GameObject boards;
public GameObject knives;

List<GameObject> m_gameboards = new List<GameObject>();
List<GameObject> m_knives = new List<GameObject>();

[Header("Canvas")]
public GameObject popup;
public GameObject mainCanvas;
public GameObject Dynamic;
int level;
void Awake()
{
    level = 1;
}
void Start()
{
}

// Update is called once per frame
void Update()
{
    if(Input.GetMouseButtonDown(0))
    {
    GoNextLevel();
    }
}

public void SpawnPrefab(int i)
{
    GameObject gameboard = boards.transform.GetChild(i).gameObject;
    // Instantiate sets a world position, then SetParent with worldPositionStays false keeps those
    // numbers as the local position under Dynamic.
    GameObject newGameboard = Instantiate(gameboard, new Vector3(-0.08f, 0.6f, 0f), gameboard.transform.rotation);
    newGameboard.transform.SetParent(Dynamic.transform, false);
    m_gameboards.Add(newGameboard);
    
    GameObject knife = knives.transform.GetChild(i).gameObject;
     GameObject newKnife = Instantiate(knife, new Vector3(0, -7.7f, -0.6f), knife.transform.rotation);
    newKnife.transform.SetParent(Dynamic.transform, false);
    m_knives.Add(newKnife);
}

public void SpawnPrefabs()
{
    for(int i = 0; i < knives.transform.childCount; i++)
    {
        GameObject knife = knives.transform.GetChild(i).gameObject;
        // Every knife child is cloned at its own transform, with no parent.
        GameObject newKnife = Instantiate(knife, knife.transform.position, knife.transform.rotation);
        m_knives.Add(newKnife);
    }
}

public void GoNextLevel()
{
    Debug.Log("CLICKED!!");
    // level starts at 1 and rises with each accepted click, so levels 1 to 6 use children 0 to 5.
    if(level > 6)
    {
        Debug.LogError("MAX LEVELS!");
        return;
    }
    

    StartCoroutine(loadLevelCr(level));
    level++;
}

IEnumerator loadLevelCr(int lvl) {
    
    Debug.Log("Level: " + lvl);
    
    mainCanvas.SetActive(false);
    popup.SetActive(true);
    yield return new WaitForSeconds(1.0f);
    
    // Level n removes level n-1's objects, held at list index n-2; after the wait, since a click
    // within the last second has not spawned them yet.
    if(lvl > 1)
    {
        Destroy(m_gameboards[lvl-2]);
        Destroy(m_knives[lvl-2]);
    }
    popup.SetActive(false);
    mainCanvas.SetActive(true);
    SpawnPrefab(lvl-1);
    
}

}
