using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs queued actions in its Update on the main thread; Initialize (called on the main thread) creates it.
/// </summary>
public class Loom : MonoBehaviour
{
    private static readonly List<Action> _actions = new List<Action>();
    private static Loom _current;

    public static void Initialize()
    {
        if (_current == null)
            _current = new GameObject("Loom").AddComponent<Loom>();
    }

    public static void QueueOnMainThread(Action action)
    {
        Initialize();
        lock (_actions)
        {
            _actions.Add(action);
        }
    }

    private void Update()
    {
        Action[] actions;
        lock (_actions)
        {
            actions = _actions.ToArray();
            _actions.Clear();
        }
        foreach (Action action in actions)
            action();
    }
}
