// Stand-in for the iTween package (plain): ValueTo tweens a float/Vector2/Vector3/Color and reports through SendMessage (onupdate each frame, oncomplete at the end).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart, easeInOutQuart,
        easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
        easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack, easeInOutBack,
        easeInElastic, easeOutElastic, easeInOutElastic, punch
    }

    public static class Defaults
    {
        public static float time = 1f;
        public static float delay = 0f;
        public static EaseType easeType = EaseType.easeOutExpo;
    }

    public string type = "value";
    public bool isRunning;
    Hashtable args;
    object from, to;
    float time, delay, runningTime, percentage;
    EaseType easeType;
    bool started;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0) { Debug.LogError("Tween Error: Hash requires an even number of arguments!"); return null; }
        for (int i = 0; i < args.Length - 1; i += 2) h.Add(args[i], args[i + 1]);
        return h;
    }

    // As iTween's CleanArgs: ints and doubles become floats, keys are case-insensitive.
    static Hashtable Clean(Hashtable args)
    {
        Hashtable h = new Hashtable(args.Count);
        foreach (DictionaryEntry e in args)
        {
            object v = e.Value;
            if (v is int || v is double || v is long || v is decimal) v = Convert.ToSingle(v);
            h[e.Key.ToString().ToLowerInvariant()] = v;
        }
        return h;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        if (target == null || args == null) return;
        args = Clean(args);
        if (!args.Contains("onupdate") || !args.Contains("from") || !args.Contains("to"))
        {
            Debug.LogError("iTween Error: ValueTo() requires an 'onupdate' callback function and a 'from' and 'to' property.");
            return;
        }
        object f = args["from"], t = args["to"];
        // Rect is not accepted here, though iTween's ValueTo also tweens Rects.
        if (!(f is float || f is Vector2 || f is Vector3 || f is Color) || f.GetType() != t.GetType())
        {
            Debug.LogError("iTween Error: ValueTo() only works with interpolating Vector3s, Vector2s, floats, ints, and Colors!");
            return;
        }
        // Keys such as looptype and ignoretimescale are kept in args but never read, so each tween
        // runs once on scaled time, unlike iTween.
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.from = f;
        tween.to = t;
        // A 'speed' value is taken as the duration in seconds, whereas iTween turns speed into a
        // time using the distance to travel.
        tween.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : args.Contains("speed") ? Convert.ToSingle(args["speed"]) : Defaults.time;
        tween.delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : Defaults.delay;
        tween.easeType = Defaults.easeType;
        if (args.Contains("easetype"))
        {
            object e = args["easetype"];
            if (e is EaseType et) tween.easeType = et;
            else if (!Enum.TryParse(e.ToString(), true, out tween.easeType)) tween.easeType = Defaults.easeType;
        }
    }

    // As iTween: the first update reports the start value, each frame advances by Time.deltaTime, the last one reports the end value then oncomplete.
    void Update()
    {
        if (args == null) return;
        if (!started)
        {
            if (delay > 0) { delay -= Time.deltaTime; return; }
            started = true;
            isRunning = true;
            Callback("onstart");
        }
        if (!isRunning) return;
        if (percentage < 1f)
        {
            Apply(percentage);
            runningTime += Time.deltaTime;
            percentage = time > 0 ? runningTime / time : 1f;
        }
        else
        {
            isRunning = false;
            Apply(1f);
            Callback("oncomplete");
            Destroy(this);
        }
    }

    void Apply(float p)
    {
        float e = Ease(easeType, Mathf.Clamp01(p));
        object v;
        if (from is float a) v = a + ((float)to - a) * e;
        else if (from is Vector2 v2) v = v2 + ((Vector2)to - v2) * e;
        else if (from is Vector3 v3) v = v3 + ((Vector3)to - v3) * e;
        else { Color c = (Color)from, d = (Color)to; v = new Color(c.r + (d.r - c.r) * e, c.g + (d.g - c.g) * e, c.b + (d.b - c.b) * e, c.a + (d.a - c.a) * e); }
        Send(args["onupdate"], args["onupdatetarget"] as GameObject, v, true);
    }

    void Callback(string name)
    {
        if (!args.Contains(name)) return;
        Send(args[name], args[name + "target"] as GameObject, args[name + "params"], args.Contains(name + "params"));
    }

    void Send(object method, GameObject target, object value, bool withValue)
    {
        if (target == null) target = gameObject;
        if (target == null) return;
        if (method is Action<object> act) { act(value); return; }
        string name = method as string;
        if (string.IsNullOrEmpty(name)) return;
        if (withValue) target.SendMessage(name, value, SendMessageOptions.DontRequireReceiver);
        else target.SendMessage(name, SendMessageOptions.DontRequireReceiver);
    }

    public static float Ease(EaseType type, float t)
    {
        const float PI = Mathf.PI;
        switch (type)
        {
            case EaseType.linear: return t;
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeOutQuad: return -t * (t - 2);
            case EaseType.easeInOutQuad: return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
            case EaseType.easeInCubic: return t * t * t;
            case EaseType.easeOutCubic: { float u = t - 1; return u * u * u + 1; }
            case EaseType.easeInOutCubic: return t < 0.5f ? 4 * t * t * t : (t - 1) * (2 * t - 2) * (2 * t - 2) + 1;
            case EaseType.easeInSine: return 1 - Mathf.Cos(t * PI / 2);
            case EaseType.easeOutSine: return Mathf.Sin(t * PI / 2);
            case EaseType.easeInOutSine: return -0.5f * (Mathf.Cos(PI * t) - 1);
            case EaseType.easeInExpo: return t == 0 ? 0 : Mathf.Pow(2, 10 * (t - 1));
            case EaseType.easeOutExpo: return t == 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
            case EaseType.easeInOutExpo: return t == 0 || t == 1 ? t : t < 0.5f ? 0.5f * Mathf.Pow(2, 20 * t - 10) : 1 - 0.5f * Mathf.Pow(2, -20 * t + 10);
            case EaseType.easeInCirc: return 1 - Mathf.Sqrt(1 - t * t);
            case EaseType.easeOutCirc: return Mathf.Sqrt(1 - (t - 1) * (t - 1));
            case EaseType.easeInBack: return t * t * (2.70158f * t - 1.70158f);
            case EaseType.easeOutBack: { float u = t - 1; return 1 + u * u * (2.70158f * u + 1.70158f); }
            case EaseType.easeOutBounce:
                if (t < 1 / 2.75f) return 7.5625f * t * t;
                if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
            case EaseType.easeInBounce: return 1 - Ease(EaseType.easeOutBounce, 1 - t);
            // Quart, quint, elastic, spring and punch types, plus in-out circ, bounce and back,
            // all land here and follow an in-out quadratic curve instead of iTween's own shapes.
            default: return t < 0.5f ? 0.5f * Ease(EaseType.easeInQuad, 2 * t) : 0.5f + 0.5f * Ease(EaseType.easeOutQuad, 2 * t - 1);
        }
    }
}
