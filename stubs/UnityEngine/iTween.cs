// Replacement for the iTween tween library (own code, written from the game's calls): MoveTo,
// MoveFrom, ScaleTo, ScaleFrom, RotateTo and ShakeRotation move, turn and scale the object over
// simulated time; positions and rotations are in world space, as the scripts pass them.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeOutBounce, easeInOutSine, easeOutBack }

    enum Kind { Move, Scale, Rotate, Shake }
    Kind kind;
    Vector3 from, to;
    Vector3[] path;
    float duration, elapsed;
    /// <summary>
    /// The default ease is easeOutQuad here, whereas iTween defaults to easeOutExpo.
    /// </summary>
    EaseType ease = EaseType.easeOutQuad;

    static Hashtable Args(Vector3 v, float time, string key) { var h = new Hashtable(); h[key] = v; h["time"] = time; return h; }
    static float Time_(Hashtable h) { return h.ContainsKey("time") ? System.Convert.ToSingle(h["time"]) : 1f; }
    static Vector3 Target(Hashtable h, string key, Vector3 current)
    {
        if (h.ContainsKey(key)) return (Vector3)h[key];
        Vector3 v = current;
        if (h.ContainsKey("x")) v.x = System.Convert.ToSingle(h["x"]);
        if (h.ContainsKey("y")) v.y = System.Convert.ToSingle(h["y"]);
        if (h.ContainsKey("z")) v.z = System.Convert.ToSingle(h["z"]);
        return v;
    }

    static iTween Launch(GameObject target, Kind kind, Hashtable h, Vector3 from, Vector3 to)
    {
        foreach (var old in target.GetComponents<iTween>())
            if (old.kind == kind || (kind == Kind.Shake && old.kind == Kind.Rotate) || (kind == Kind.Rotate && old.kind == Kind.Shake)) Destroy(old);
        var tw = target.AddComponent<iTween>();
        tw.kind = kind;
        tw.from = from;
        tw.to = to;
        tw.duration = Time_(h);
        if (h.ContainsKey("easeType")) tw.ease = (EaseType)h["easeType"];
        if (kind == Kind.Move && h.ContainsKey("path"))
        {
            Vector3[] p = (Vector3[])h["path"];
            tw.path = new Vector3[p.Length + 1];
            tw.path[0] = target.transform.position;
            p.CopyTo(tw.path, 1);
            tw.to = p[p.Length - 1];
        }
        tw.Apply(0);
        return tw;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Args(position, time, "position")); }
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Move, args, target.transform.position, Target(args, "position", target.transform.position));
    }
    public static void MoveFrom(GameObject target, Vector3 position, float time) { MoveFrom(target, Args(position, time, "position")); }
    public static void MoveFrom(GameObject target, Hashtable args)
    {
        Vector3 end = target.transform.position;
        Launch(target, Kind.Move, args, Target(args, "position", end), end);
    }
    public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Args(scale, time, "scale")); }
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Scale, args, target.transform.localScale, Target(args, "scale", target.transform.localScale));
    }
    public static void ScaleFrom(GameObject target, Vector3 scale, float time) { ScaleFrom(target, Args(scale, time, "scale")); }
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        Vector3 end = target.transform.localScale;
        Launch(target, Kind.Scale, args, Target(args, "scale", end), end);
    }
    public static void RotateTo(GameObject target, Vector3 rotation, float time) { RotateTo(target, Args(rotation, time, "rotation")); }
    public static void RotateTo(GameObject target, Hashtable args)
    {
        Vector3 start = target.transform.eulerAngles, end = Target(args, "rotation", start);
        // Turns the short way round each axis unless asked for more than a whole turn.
        for (int i = 0; i < 3; i++)
        {
            float s = i == 0 ? start.x : i == 1 ? start.y : start.z, e = i == 0 ? end.x : i == 1 ? end.y : end.z;
            if (Mathf.Abs(e) <= 360) { while (e - s > 180) s += 360; while (s - e > 180) s -= 360; }
            if (i == 0) start.x = s; else if (i == 1) start.y = s; else start.z = s;
        }
        Launch(target, Kind.Rotate, args, start, end);
    }
    public static void ShakeRotation(GameObject target, Vector3 amount, float time)
    {
        Launch(target, Kind.Shake, Args(amount, time, "amount"), target.transform.eulerAngles, amount);
    }

    float Ease(float t)
    {
        switch (ease)
        {
            case EaseType.linear: return t;
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeInOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
            case EaseType.easeInOutSine: return 0.5f - 0.5f * Mathf.Cos(t * Mathf.PI);
            case EaseType.easeOutBounce:
                if (t < 1 / 2.75f) return 7.5625f * t * t;
                if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
            default: return 1 - (1 - t) * (1 - t);
        }
    }

    void Apply(float t)
    {
        float e = Ease(t);
        switch (kind)
        {
            case Kind.Move:
                if (path != null)
                {
                    // A path is followed as straight segments, each taking an equal share of the
                    // eased time. iTween instead moves along a curve through the points.
                    float seg = e * (path.Length - 1);
                    int i = Mathf.Min((int)seg, path.Length - 2);
                    transform.position = Vector3.Lerp(path[i], path[i + 1], seg - i);
                }
                else transform.position = Vector3.Lerp(from, to, e);
                break;
            case Kind.Scale: transform.localScale = Vector3.Lerp(from, to, e); break;
            case Kind.Rotate: transform.eulerAngles = Vector3.Lerp(from, to, e); break;
            case Kind.Shake:
                // The shake is a fixed sine that fades to nothing and ends exactly on the starting
                // rotation. iTween shakes by random amounts.
                transform.eulerAngles = t >= 1 ? from : from + to * ((1 - t) * Mathf.Sin(t * 40));
                break;
        }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = duration <= 0 ? 1 : Mathf.Min(1, elapsed / duration);
        Apply(t);
        if (t >= 1) Destroy(this);
    }
}
