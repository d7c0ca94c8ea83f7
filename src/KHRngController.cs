/*
 * Picks knife model indices so that recent picks are not repeated. Each pick goes into a history,
 * and history entries are taken out of the pool. Once the history reaches
 * KHGameConsts.RNG_MAX_RANGE_BEFORE_DUPLICATE, its oldest entry goes back into the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using KH_Utils;

public class KHRngController : MonoBehaviour
{
List<int> knifeModel = new List<int>();
List<int> previousKnifeModel = new List<int>();
List<int> boardModel = new List<int>();
List<int> previousBoardModel = new List<int>();

void Awake()
{
    for(int i = 0; i < KHGameConsts.NUMBER_KNIVES_MODELS; i++)
    {
        knifeModel.Add(i);
    }

    for(int i = 0; i < KHGameConsts.NUMBER_DONUTS_MODELS; i++)
    {
        boardModel.Add(i);
    }
}
void Start()
{
}

// Update is called once per frame
void Update()
{
    
}

public void AddToPreviousRandomized(int r)
{
    previousKnifeModel.Add(r);
}

public int GetKnifeModelIndex(bool isAtAwake = false)
{
    if(previousKnifeModel.Count != 0)
    {
        for(int i = 0; i < previousKnifeModel.Count; i++)
        {
            knifeModel.Remove(previousKnifeModel[i]);
        }
    }

    // Example with a limit of 3 and history [2,5,1]: 2 returns to the pool and leaves the history,
    // then the new pick joins, leaving the history 3 long again.
    if(previousKnifeModel.Count == KHGameConsts.RNG_MAX_RANGE_BEFORE_DUPLICATE)
    {
        knifeModel.Add(previousKnifeModel[0]);
        previousKnifeModel.RemoveAt(0);
    }

    int r = Random.Range(0, knifeModel.Count);
    previousKnifeModel.Add(knifeModel[r]);
    return knifeModel[r];
}
}
