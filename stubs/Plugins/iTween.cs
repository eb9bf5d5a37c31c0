/*
 * Replacement for iTween, the outside tweening library, written from the calls in src/. A tween
 * moves, scales or rotates one object's transform along an ease curve and is advanced each frame
 * by Time.deltaTime from a hidden component that iTween adds to the tweened object, so the
 * engine's frame loop drives it and it halts with its object. A finished tween lands exactly on
 * its target, then sends oncomplete (with oncompleteparams) to oncompletetarget or the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class iTween
{
    // The names of SItweenEasy's NamesEase table, in its order.
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
        easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
        easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
        easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce, easeInOutBounce,
        easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic, punch
    }

    enum Kind { Move, Scale, Rotate }
    enum Loop { none, loop, pingPong }

    class Tween
    {
        public GameObject go;
        public Kind kind;
        public bool relative;
        public float?[] axes = new float?[3];
        public float time = 1f, speed, delay, elapsed;
        public EaseType ease = EaseType.easeOutExpo;
        public Loop loop;
        public string onComplete;
        public GameObject onCompleteTarget;
        public object onCompleteParams;
        public bool paused, started;
        public Vector3 from, to;
    }

    // The hidden driver: one on each tweened object, advancing that object's tweens.
    class Runner : MonoBehaviour
    {
        void Update()
        {
            foreach (Tween t in s_Tweens.ToArray())
            {
                if (t.go == gameObject && !t.paused && s_Tweens.Contains(t))
                {
                    advance(t, Time.deltaTime);
                }
            }
        }
    }

    static readonly List<Tween> s_Tweens = new List<Tween>();

    /// <summary>Gives a Hashtable of name/value pairs whose names match in any case.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    /// <summary>Readies the driver on the object ahead of its first tween.</summary>
    public static void Init(GameObject target)
    {
        runner(target);
    }

    public static void MoveTo(GameObject target, Hashtable args) { add(target, Kind.Move, false, args, "position"); }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    public static void MoveBy(GameObject target, Hashtable args) { add(target, Kind.Move, true, args, "amount"); }

    public static void ScaleTo(GameObject target, Hashtable args) { add(target, Kind.Scale, false, args, "scale"); }

    public static void RotateTo(GameObject target, Vector3 rotation, float time)
    {
        add(target, Kind.Rotate, false, Hash("rotation", rotation, "time", time), "rotation");
    }

    public static void RotateAdd(GameObject target, Hashtable args) { add(target, Kind.Rotate, true, args, "amount"); }

    public static void RotateAdd(GameObject target, Vector3 amount, float time)
    {
        RotateAdd(target, Hash("amount", amount, "time", time));
    }

    /// <summary>Drops the object's tweens where they stand, without their callbacks.</summary>
    public static void Stop(GameObject target)
    {
        s_Tweens.RemoveAll(t => t.go == target);
    }

    public static void Pause() { setPaused(null, true, true); }

    public static void Pause(GameObject target) { setPaused(target, false, true); }

    public static void Resume() { setPaused(null, true, false); }

    public static void Resume(GameObject target) { setPaused(target, false, false); }

    static void setPaused(GameObject target, bool all, bool paused)
    {
        foreach (Tween t in s_Tweens)
        {
            if (all || t.go == target)
            {
                t.paused = paused;
            }
        }
    }

    static void runner(GameObject target)
    {
        if (target.GetComponent<Runner>() == null)
        {
            target.AddComponent<Runner>();
        }
    }

    static object arg(Hashtable args, string key)
    {
        foreach (DictionaryEntry entry in args)
        {
            if (string.Equals(entry.Key as string, key, StringComparison.OrdinalIgnoreCase))
            {
                return entry.Value;
            }
        }
        return null;
    }

    // A new tween replaces the object's tween of the same kind (a move stops the move before it).
    static void add(GameObject target, Kind kind, bool relative, Hashtable args, string vectorKey)
    {
        Tween t = new Tween { go = target, kind = kind, relative = relative };
        object value = arg(args, vectorKey);
        if (value is Vector3)
        {
            Vector3 v = (Vector3)value;
            t.axes[0] = v.x; t.axes[1] = v.y; t.axes[2] = v.z;
        }
        string[] names = { "x", "y", "z" };
        for (int i = 0; i < 3; i++)
        {
            if ((value = arg(args, names[i])) != null) t.axes[i] = Convert.ToSingle(value);
        }
        if ((value = arg(args, "time")) != null) t.time = Convert.ToSingle(value);
        if ((value = arg(args, "speed")) != null) t.speed = Convert.ToSingle(value);
        if ((value = arg(args, "delay")) != null) t.delay = Convert.ToSingle(value);
        value = arg(args, "easetype");
        EaseType ease;
        if (value is EaseType) t.ease = (EaseType)value;
        else if (value != null && Enum.TryParse(value.ToString(), true, out ease)) t.ease = ease;
        Loop loop;
        if ((value = arg(args, "looptype")) != null && Enum.TryParse(value.ToString(), true, out loop)) t.loop = loop;
        t.onComplete = arg(args, "oncomplete") as string;
        t.onCompleteTarget = arg(args, "oncompletetarget") as GameObject;
        t.onCompleteParams = arg(args, "oncompleteparams");

        s_Tweens.RemoveAll(o => o.go == null || (o.go == target && o.kind == kind));
        s_Tweens.Add(t);
        runner(target);
    }

    static Vector3 get(Tween t)
    {
        if (t.kind == Kind.Move) return t.go.transform.position;
        if (t.kind == Kind.Scale) return t.go.transform.localScale;
        return t.go.transform.eulerAngles;
    }

    static void set(Tween t, Vector3 v)
    {
        if (t.kind == Kind.Move) t.go.transform.position = v;
        else if (t.kind == Kind.Scale) t.go.transform.localScale = v;
        else t.go.transform.eulerAngles = v;
    }

    // Start values are read when the delay is over; a rotation to a target takes the short way.
    static void begin(Tween t)
    {
        t.started = true;
        t.from = get(t);
        float[] from = { t.from.x, t.from.y, t.from.z };
        float[] to = new float[3];
        for (int i = 0; i < 3; i++)
        {
            if (t.relative) to[i] = from[i] + (t.axes[i] ?? 0f);
            else if (t.kind == Kind.Rotate && t.axes[i].HasValue) to[i] = from[i] + ((t.axes[i].Value - from[i]) % 360f + 540f) % 360f - 180f;
            else to[i] = t.axes[i] ?? from[i];
        }
        t.to = new Vector3(to[0], to[1], to[2]);
        if (t.speed > 0f)
        {
            float dx = to[0] - from[0], dy = to[1] - from[1], dz = to[2] - from[2];
            t.time = MathF.Sqrt(dx * dx + dy * dy + dz * dz) / t.speed;
        }
    }

    static void advance(Tween t, float dt)
    {
        if (!t.started)
        {
            t.delay -= dt;
            if (t.delay > 0f) return;
            dt = -t.delay;
            begin(t);
        }
        t.elapsed += dt;
        if (t.loop == Loop.none && t.elapsed >= t.time)
        {
            set(t, t.to);
            s_Tweens.Remove(t);
            GameObject target = t.onCompleteTarget != null ? t.onCompleteTarget : t.go;
            if (!string.IsNullOrEmpty(t.onComplete) && target != null)
            {
                if (t.onCompleteParams == null) target.SendMessage(t.onComplete);
                else target.SendMessage(t.onComplete, t.onCompleteParams);
            }
            return;
        }
        float p = t.time > 0f ? t.elapsed / t.time : 1f;
        if (t.loop == Loop.loop)
        {
            p -= MathF.Floor(p);
        }
        else if (t.loop == Loop.pingPong)
        {
            p %= 2f;
            if (p > 1f) p = 2f - p;
        }
        set(t, t.from + (t.to - t.from) * ease(t.ease, p));
    }

    // Each family's ease-in curve; ease-out mirrors it and ease-in-out joins the two halves.
    static float ease(EaseType type, float p)
    {
        if (type == EaseType.linear) return p;
        // A spring overshoots and settles; a punch hits harder and shakes out faster.
        if (type == EaseType.spring) return 1f - MathF.Exp(-6f * p) * MathF.Cos(3f * MathF.PI * p);
        if (type == EaseType.punch) return 1f - MathF.Exp(-9f * p) * MathF.Cos(6f * MathF.PI * p);
        int index = (int)type < (int)EaseType.linear ? (int)type : (int)type - 2;
        int family = index / 3;
        switch (index % 3)
        {
            case 0: return easeIn(family, p);
            case 1: return 1f - easeIn(family, 1f - p);
            default: return p < 0.5f ? easeIn(family, 2f * p) / 2f : 1f - easeIn(family, 2f - 2f * p) / 2f;
        }
    }

    // Families: quad, cubic, quart, quint, sine, expo, circ, bounce, back, elastic.
    static float easeIn(int family, float p)
    {
        switch (family)
        {
            case 4: return 1f - MathF.Cos(p * MathF.PI / 2f);
            case 5: return p <= 0f ? 0f : MathF.Pow(2f, 10f * (p - 1f));
            case 6: return 1f - MathF.Sqrt(MathF.Max(0f, 1f - p * p));
            case 7: return 1f - bounceOut(1f - p);
            case 8: return p * p * (2.70158f * p - 1.70158f);
            case 9: return p <= 0f || p >= 1f ? p : -MathF.Pow(2f, 10f * (p - 1f)) * MathF.Sin((p - 1.075f) * 2f * MathF.PI / 0.3f);
            default: return MathF.Pow(p, family + 2);
        }
    }

    static float bounceOut(float p)
    {
        const float k = 7.5625f, d = 2.75f;
        if (p < 1f / d) return k * p * p;
        if (p < 2f / d) { p -= 1.5f / d; return k * p * p + 0.75f; }
        if (p < 2.5f / d) { p -= 2.25f / d; return k * p * p + 0.9375f; }
        p -= 2.625f / d;
        return k * p * p + 0.984375f;
    }
}
