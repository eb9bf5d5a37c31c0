/*
 * The game's tweens: moves go through iTween.MoveTo; alpha fades of a UI Image or Text run here,
 * advanced each frame by Time.deltaTime, and end with their completion message.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class STweenManager : MonoBehaviour
{
    private class Fade
    {
        public GameObject target;
        public float from;
        public float to;
        public float time;
        public float elapsed;
        public GameObject onCompleteTarget;
        public string onComplete;
        public object onCompleteParams;
    }

    private List<Fade> m_ListFades;

    private static STweenManager instance = null;

    public static STweenManager GetInstance()
    {
        if (instance == null)
        {
            GameObject Me = new GameObject("STweenManager");
            DontDestroyOnLoad(Me);
            instance = Me.AddComponent<STweenManager>();
            instance.startClass();
        }
        return instance;
    }

    private void startClass()
    {
        m_ListFades = new List<Fade>();
    }

    /// <summary>
    /// Moves the object to position in world space. The completion goes to onCompleteTarget (the
    /// moved object when null) with onCompleteParams as its value; extraArgs, when given, adds or
    /// overrides iTween arguments.
    /// </summary>
    public void iTweenMoveTo(GameObject target, Vector3 position, float time, float delay, string easeType,
        GameObject onCompleteTarget = null, string onComplete = null, object onCompleteParams = null, Hashtable extraArgs = null)
    {
        Hashtable hash = iTween.Hash("position", position, "time", time, "delay", delay, "easetype", easeType);
        if (!string.IsNullOrEmpty(onComplete))
        {
            hash.Add("oncomplete", onComplete);
            if (onCompleteTarget != null)
                hash.Add("oncompletetarget", onCompleteTarget);
            if (onCompleteParams != null)
                hash.Add("oncompleteparams", onCompleteParams);
        }
        if (extraArgs != null)
        {
            foreach (DictionaryEntry entry in extraArgs)
                hash[entry.Key] = entry.Value;
        }
        iTween.MoveTo(target, hash);
    }

    /// <summary>
    /// Sets the alpha of the object's Image (or else Text) to from, then fades it to over time
    /// seconds, replacing any fade running on that object. At the end onComplete is sent to
    /// onCompleteTarget, with onCompleteParams when not null.
    /// </summary>
    public void iTweenFadeTo(GameObject target, float from, float to, float time,
        GameObject onCompleteTarget = null, string onComplete = null, object onCompleteParams = null)
    {
        m_ListFades.RemoveAll(f => f.target == target);
        Fade fade = new Fade();
        fade.target = target;
        fade.from = from;
        fade.to = to;
        fade.time = time;
        fade.onCompleteTarget = onCompleteTarget;
        fade.onComplete = onComplete;
        fade.onCompleteParams = onCompleteParams;
        m_ListFades.Add(fade);
        setAlpha(target, from);
    }

    private void setAlpha(GameObject target, float alpha)
    {
        Image image = target.GetComponent<Image>();
        if (image != null)
        {
            Color color = image.color;
            color.a = alpha;
            image.color = color;
            return;
        }
        Text text = target.GetComponent<Text>();
        if (text != null)
        {
            Color color = text.color;
            color.a = alpha;
            text.color = color;
        }
    }

    /// <summary>
    /// A fade whose object was destroyed is dropped without its completion.
    /// </summary>
    void Update()
    {
        foreach (Fade fade in m_ListFades.ToArray())
        {
            if (!m_ListFades.Contains(fade))
                continue;
            if (fade.target == null)
            {
                m_ListFades.Remove(fade);
                continue;
            }
            fade.elapsed += Time.deltaTime;
            float t = fade.time > 0f ? Mathf.Clamp01(fade.elapsed / fade.time) : 1f;
            setAlpha(fade.target, Mathf.Lerp(fade.from, fade.to, t));
            if (t < 1f)
                continue;
            m_ListFades.Remove(fade);
            if (fade.onCompleteTarget == null || string.IsNullOrEmpty(fade.onComplete))
                continue;
            if (fade.onCompleteParams == null)
                fade.onCompleteTarget.SendMessage(fade.onComplete);
            else
                fade.onCompleteTarget.SendMessage(fade.onComplete, fade.onCompleteParams);
        }
    }
}
