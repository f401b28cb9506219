// Stand-in for the outside RunAfter helper: runs a task after a delay in scaled game time, and
// drops an owner's pending tasks. A pump object kept across scene loads runs them; a task whose
// owner is gone is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

public class RunAfter : MonoBehaviour
{
    private struct PendingTask
    {
        public GameObject Owner;
        public Action Task;
        public float Due;
    }

    private static readonly List<PendingTask> _tasks = new List<PendingTask>();
    private static RunAfter _pump;

    public static void runAfter(GameObject owner, Action task, float delay)
    {
        if (!_pump)
        {
            _tasks.Clear();
            _pump = new GameObject("RunAfter").AddComponent<RunAfter>();
            DontDestroyOnLoad(_pump.gameObject);
        }

        _tasks.Add(new PendingTask { Owner = owner, Task = task, Due = Time.time + delay });
    }

    public static void removeTasks(GameObject owner)
    {
        _tasks.RemoveAll(pending => pending.Owner == owner);
    }

    private void Update()
    {
        float now = Time.time;
        List<PendingTask> dueTasks = _tasks.FindAll(pending => pending.Due <= now);
        _tasks.RemoveAll(pending => pending.Due <= now);
        foreach (var pending in dueTasks)
        {
            if (pending.Owner)
            {
                pending.Task();
            }
        }
    }
}
