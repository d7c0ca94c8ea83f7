/*
 * Provides a process-wide action queue and timed condition waits. The first read of Instance
 * creates a persistent GameObject that holds this component and its ActionQueue. AddWaitUtil
 * enqueues a step; when that step runs, it stores the predicate together with the step's finish
 * callback. Every 0.2 seconds, CheckPredicate calls finish for each predicate that returns true
 * and then removes it.
 */
using UnityEngine;
using System;
using Evvezo.PianoChallenge;
using System.Linq;
using System.Collections.Generic;

public class GlobalActionQueue : MonoBehaviour
{
    static GlobalActionQueue instance = null;



    public static GlobalActionQueue Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject g = new GameObject();
                instance = g.AddComponent<GlobalActionQueue>();
                instance.Init();
                DontDestroyOnLoad(g);
            }
            return instance;
        }
    }

    ActionQueue mainQueue;

    public void Init()
    {
        mainQueue = new ActionQueue();
    }

    public void AddAction(Action<Action> action)
    {
        mainQueue.AddAction(action);
    }

    public void AddWaitUtil(Func<bool> predicate)
    {
        mainQueue.AddAction((finish) =>
        {
            // The map is keyed by the delegate, so adding the same predicate instance again
            // replaces the earlier finish callback.
            predicateMap[predicate] = finish;
        });
    }

    public void Reset()
    {
        mainQueue.Reset();
        predicateMap.Clear();
    }

    float curTick = 0;
    float perTick = 0.2f;
    private void Update()
    {
        curTick += Time.deltaTime;
        if (curTick < perTick)
        {
            return;
        }
        curTick = 0;
        CheckPredicate();
    }

    Dictionary<Func<bool>, Action> predicateMap = new Dictionary<Func<bool>, Action>();

    void CheckPredicate()
    {
        if (predicateMap.Count <= 0)
        {
            return;
        }
        try
        {
            for (int i = predicateMap.Keys.Count - 1; i >= 0; i--)
            {
                if (predicateMap.Keys.ElementAt(i)())
                {
                    predicateMap[predicateMap.Keys.ElementAt(i)]();
                    predicateMap.Remove(predicateMap.Keys.ElementAt(i));
                }
            }
        }
        catch(Exception e)
        {
            Debug.LogError("GlobalActionQueue: error: " + e);
            // The exception is logged and rethrown, which ends the checks for that tick.
            throw;
        }
    }
}
