// Stand-in for iTween: one component per tween on its target, moving/scaling/rotating the transform or a value over time and calling onupdate/oncomplete by method name.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only four ease names exist here, while iTween has many more. Any other name given as
    /// "easetype" makes Enum.Parse throw.
    /// </summary>
    public enum EaseType
    {
        linear,
        easeInOutCirc,
        easeOutSine,
        easeOutExpo,
    }

    enum Kind { Move, Scale, Rotate, Value, Shake }

    Kind mKind;
    Hashtable mArgs;
    Vector3[] mPoints;          // path from the start value to the end value
    float mTime;
    float mElapsed;
    EaseType mEase;
    bool mPaused;
    bool mDone;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        // An odd argument count silently drops the last key here, where iTween logs an error and
        // returns null.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Vector3 from = target.transform.position;
        Vector3[] path = args["path"] as Vector3[];
        Vector3[] points;
        if (path != null)
        {
            // iTween curves a spline through the path points, but here the path is followed as
            // straight segments.
            points = new Vector3[path.Length + 1];
            points[0] = from;
            path.CopyTo(points, 1);
        }
        else
        {
            points = new[] { from, (Vector3)args["position"] };
        }
        Launch(target, Kind.Move, args, points);
    }

    public static void MoveBy(GameObject target, Hashtable args)
    {
        Vector3 from = target.transform.position;
        Launch(target, Kind.Move, args, new[] { from, from + (Vector3)args["amount"] });
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Scale, args, new[] { target.transform.localScale, (Vector3)args["scale"] });
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Vector3 from = target.transform.eulerAngles;
        Vector3 to = from;
        if (args.Contains("rotation")) to = (Vector3)args["rotation"];
        if (args.Contains("x")) to.x = Convert.ToSingle(args["x"]);
        if (args.Contains("y")) to.y = Convert.ToSingle(args["y"]);
        if (args.Contains("z")) to.z = Convert.ToSingle(args["z"]);
        Launch(target, Kind.Rotate, args, new[] { from, to });
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        Vector3 from = new Vector3(Convert.ToSingle(args["from"]), 0f, 0f);
        Vector3 to = new Vector3(Convert.ToSingle(args["to"]), 0f, 0f);
        Launch(target, Kind.Value, args, new[] { from, to });
    }

    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        Launch(target, Kind.Shake, Hash("time", time), new[] { target.transform.position, amount });
    }

    // Moves the target a step toward "position" (or the path's last point) each call
    public static void MoveUpdate(GameObject target, Hashtable args)
    {
        Vector3[] path = args["path"] as Vector3[];
        Vector3 to = path != null && path.Length > 0 ? path[path.Length - 1]
            : args.Contains("position") ? (Vector3)args["position"] : target.transform.position;
        float time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 0.05f;
        target.transform.position = Vector3.Lerp(target.transform.position, to, time > 0f ? Mathf.Clamp01(Time.deltaTime / time) : 1f);
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.mDone = true;
            Destroy(tween);
        }
    }

    public static void Pause(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.mPaused = true;
        }
    }

    public static void Resume(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.mPaused = false;
        }
    }

    static void Launch(GameObject target, Kind kind, Hashtable args, Vector3[] points)
    {
        // a new tween replaces the running one of the same kind
        foreach (iTween old in target.GetComponents<iTween>())
        {
            if (old.mKind == kind && !old.mDone)
            {
                old.mDone = true;
                Destroy(old);
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.mKind = kind;
        tween.mArgs = args;
        tween.mPoints = points;
        // Only "time" sets the duration here. iTween's "speed", "delay" and "looptype" are
        // ignored.
        tween.mTime = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
        // With no "easetype" the tween is linear here, where iTween defaults to easeOutExpo.
        object ease = args["easetype"];
        tween.mEase = ease is EaseType ? (EaseType)ease : ease != null ? (EaseType)Enum.Parse(typeof(EaseType), ease.ToString()) : EaseType.linear;
        tween.Callback("onstart", null);
    }

    void Update()
    {
        if (mDone || mPaused)
        {
            return;
        }
        mElapsed += Time.deltaTime;
        float t = mTime > 0f ? Mathf.Clamp01(mElapsed / mTime) : 1f;
        Apply(t);
        if (t >= 1f)
        {
            mDone = true;
            Callback("oncomplete", null);
            Destroy(this);
        }
    }

    void Apply(float t)
    {
        float e = Ease(mEase, t);
        switch (mKind)
        {
            case Kind.Move:
                transform.position = PointOnPath(e);
                break;
            case Kind.Scale:
                transform.localScale = Vector3.Lerp(mPoints[0], mPoints[1], e);
                break;
            case Kind.Rotate:
                transform.eulerAngles = Vector3.Lerp(mPoints[0], mPoints[1], e);
                break;
            case Kind.Value:
                Callback("onupdate", Mathf.Lerp(mPoints[0].x, mPoints[1].x, e));
                return;
            case Kind.Shake:
                Vector3 a = mPoints[1] * (1f - t);
                transform.position = t >= 1f ? mPoints[0]
                    : mPoints[0] + new Vector3(UnityEngine.Random.Range(-a.x, a.x), UnityEngine.Random.Range(-a.y, a.y), UnityEngine.Random.Range(-a.z, a.z));
                break;
        }
        Callback("onupdate", null);
    }

    // Linear interpolation along the path's segments by length
    Vector3 PointOnPath(float t)
    {
        float total = 0f;
        for (int i = 1; i < mPoints.Length; i++) total += Vector3.Distance(mPoints[i - 1], mPoints[i]);
        if (total <= 0f) return Vector3.Lerp(mPoints[0], mPoints[mPoints.Length - 1], t);
        float d = t * total;
        for (int i = 1; i < mPoints.Length; i++)
        {
            float seg = Vector3.Distance(mPoints[i - 1], mPoints[i]);
            if (d <= seg || i == mPoints.Length - 1)
            {
                return Vector3.Lerp(mPoints[i - 1], mPoints[i], seg > 0f ? d / seg : 1f);
            }
            d -= seg;
        }
        return mPoints[mPoints.Length - 1];
    }

    static float Ease(EaseType ease, float t)
    {
        switch (ease)
        {
            case EaseType.easeInOutCirc:
                return t < 0.5f ? (1f - Mathf.Sqrt(1f - 4f * t * t)) / 2f : (Mathf.Sqrt(1f - Mathf.Pow(-2f * t + 2f, 2f)) + 1f) / 2f;
            case EaseType.easeOutSine:
                return Mathf.Sin(t * Mathf.PI / 2f);
            case EaseType.easeOutExpo:
                return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
            default:
                return t;
        }
    }

    // Sends name's method (args[name]) to its target (args[name + "target"], default this object) with args[name + "params"] or the value
    void Callback(string key, object value)
    {
        string method = mArgs[key] as string;
        if (string.IsNullOrEmpty(method))
        {
            return;
        }
        GameObject target = mArgs[key + "target"] as GameObject ?? gameObject;
        object param = mArgs.Contains(key + "params") ? mArgs[key + "params"] : value;
        target.SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
    }
}
