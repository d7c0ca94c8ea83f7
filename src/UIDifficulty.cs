/*
 * Maps difficulty values to GameObjects. SetDifficult activates each entry whose type matches and
 * deactivates all the rest, so if nothing matches, every entry is hidden.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class DifficultyInfo
{
    public DifficultType type;
    public GameObject targetObject;
}

public class UIDifficulty : MonoBehaviour
{
    [SerializeField]
    private List<DifficultyInfo> difficultList = new List<DifficultyInfo>();

    void Awake()
    {

    }

    public void SetDifficult(DifficultType type)
    {
        difficultList.ForEach(d =>
       {
           d.targetObject.SetActive(d.type == type);
       });
    }
}
