/*
 * Sends a message to an object once a delay of game time has passed, like MonoBehaviour.Invoke
 * but for any target, with an optional object[] handed on as the message's one value. Countdowns
 * can be paused and resumed, and calls whose target was destroyed are dropped.
 */
using UnityEngine;
using System.Collections.Generic;

public class SInvokeManager : MonoBehaviour
{
    private class InvokeCall
    {
        public GameObject target;
        public string method;
        public float time;          //seconds left
        public object[] parameters;
        public bool paused;
        public bool due;
    }

    private List<InvokeCall> m_ListInvokes;

    private static SInvokeManager instance = null;

    public static SInvokeManager GetInstance()
    {
        if (instance == null)
        {
            GameObject Me = new GameObject("SInvokeManager");
            DontDestroyOnLoad(Me);
            instance = Me.AddComponent<SInvokeManager>();
            instance.startClass();
        }
        return instance;
    }

    private void startClass()
    {
        m_ListInvokes = new List<InvokeCall>();
    }

    public void invokeMethod(GameObject target, string method, float delay, object[] parameters = null)
    {
        InvokeCall call = new InvokeCall();
        call.target = target;
        call.method = method;
        call.time = delay;
        call.parameters = parameters;
        m_ListInvokes.Add(call);
    }

    public void pauseInvoke()
    {
        foreach (InvokeCall call in m_ListInvokes)
            call.paused = true;
    }

    /// <summary>
    /// "" resumes every call; any other name only the calls of that method.
    /// </summary>
    public void resumeInvoke(string method)
    {
        foreach (InvokeCall call in m_ListInvokes)
        {
            if (method == "" || call.method == method)
                call.paused = false;
        }
    }

    public void cancelInvoke()
    {
        m_ListInvokes.Clear();
    }

    public void cancelInvoke(string method)
    {
        m_ListInvokes.RemoveAll(call => call.method == method);
    }

    /// <summary>
    /// Calls made due this frame are sent one by one, so a message that cancels others still
    /// pending stops them; calls added meanwhile wait for the next frame.
    /// </summary>
    void Update()
    {
        m_ListInvokes.RemoveAll(call => call.target == null);
        foreach (InvokeCall call in m_ListInvokes)
        {
            if (call.paused)
                continue;
            call.time -= Time.deltaTime;
            call.due = call.time <= 0f;
        }

        InvokeCall next;
        while ((next = m_ListInvokes.Find(call => call.due && !call.paused)) != null)
        {
            m_ListInvokes.Remove(next);
            if (next.target == null)
                continue;
            if (next.parameters == null)
                next.target.SendMessage(next.method);
            else
                next.target.SendMessage(next.method, next.parameters);
        }
    }
}
