// Stand-in for PlayMaker's PlayMakerFSM component. Not PlayMaker: the scene wires a plain action to
// each event name, and Fsm.Event runs it; an event that nothing is wired to does nothing.
using System;
using System.Collections.Generic;

public class PlayMakerFSM : UnityEngine.MonoBehaviour
{
    public readonly Fsm Fsm = new Fsm();
}

public class Fsm
{
    /// <summary>What the scene runs for each event name.</summary>
    public readonly Dictionary<string, Action> wired = new Dictionary<string, Action>();

    public void Event(string eventName)
    {
        if (wired.TryGetValue(eventName, out var action))
            action();
    }
}
