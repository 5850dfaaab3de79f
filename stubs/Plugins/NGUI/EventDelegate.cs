// Stands in for NGUI's EventDelegate: a callback, or a target MonoBehaviour + method name called by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    public MonoBehaviour target;
    public string methodName;

    [NonSerialized] Callback mCallback;

    public EventDelegate() { }

    public EventDelegate(Callback call) { mCallback = call; }

    public void Execute()
    {
        if (mCallback != null)
        {
            mCallback();
            return;
        }
        if (target == null || string.IsNullOrEmpty(methodName)) return;
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            // Only a parameterless method is found here, while NGUI's EventDelegate can also pass
            // parameters to the method it calls.
            MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (m != null)
            {
                m.Invoke(target, null);
                return;
            }
        }
        Debug.LogError("EventDelegate: " + target.GetType() + " has no method " + methodName);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        foreach (EventDelegate d in list)
        {
            if (d.mCallback == callback) return d;
        }
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    // Like NGUI, an exception in one handler is logged and the others still run.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray())
        {
            if (d == null) continue;
            try
            {
                d.Execute();
            }
            catch (Exception ex)
            {
                Debug.LogError((ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex).ToString());
            }
        }
    }
}
