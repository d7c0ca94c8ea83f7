/// <summary>
/// Class For Queue task which only execute when task complete (delay)
/// </summary>
using System.Collections.Generic;
using System;

/// <summary>
/// Runs callback-style actions one at a time; each action gets a "done" callback that starts the
/// next.
/// </summary>
public class ActionQueue
{
    private Queue<Action<Action>> actionQueue;
    // Raised by Reset, so a done from an action started before it is ignored.
    private int generation;

    public ActionQueue()
    {
        actionQueue = new Queue<Action<Action>>();
    }

    public void AddAction(Action<Action> action)
    {
        actionQueue.Enqueue(action);

        // Runs at once only when the queue was empty; otherwise it waits for the running action to
        // finish.
        if (actionQueue.Count == 1)
        {
            // The running action stays at the head until it calls done, so Count stays above 0
            // while it runs.
            int current = generation;
            actionQueue.Peek().Invoke(() => RunNext(current));
        }
    }

    private void RunNext(int current)
    {
        if (actionQueue.Count > 0 && current == generation)
        {
            // Removes the finished action, then starts the next one if there is one.
            actionQueue.Dequeue();

            if (actionQueue.Count > 0)
                actionQueue.Peek().Invoke(() => RunNext(current));
        }
    }

    public void Reset()
    {
        // An action still running can call done after Reset; the new generation makes that done
        // a no-op, so it cannot dequeue a newly added action.
        generation++;
        actionQueue.Clear();
    }
}
