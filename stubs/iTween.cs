// A small working replacement for iTween, an outside tween library that no registry serves, written
// from the calls in src/. As in iTween, each tween is a component on the tweened object: every frame
// it moves its value along the ease, and at the end it sets the exact target and sends "oncomplete".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    string method;
    Hashtable args;
    float delay, duration, elapsed;
    bool begun, stopped;
    Vector3 from3, to3;
    Color fromColor, toColor;
    float fromValue, toValue;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        // An odd trailing argument is silently dropped here, whereas iTween logs an error and
        // returns null when given an odd count.
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "MoveTo", args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "ScaleTo", args); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "RotateTo", args); }
    public static void ColorTo(GameObject target, Hashtable args) { Launch(target, "ColorTo", args); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "ValueTo", args); }
    public static void AudioTo(GameObject target, Hashtable args) { Launch(target, "AudioTo", args); }

    public static void Stop(GameObject target) { Stop(target, null); }

    public static void Stop(GameObject target, string type)
    {
        foreach (var t in Tweens(target).Where(t => type == null || t.method.Equals(type, StringComparison.OrdinalIgnoreCase)))
        {
            t.stopped = true;
            Destroy(t);
        }
    }

    public static int Count(GameObject target) => Tweens(target).Count();

    static IEnumerable<iTween> Tweens(GameObject target) => target.components.OfType<iTween>().Where(t => !t.stopped).ToList();

    static void Launch(GameObject target, string method, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.method = method;
        tween.args = args;
        tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0;
        // Only "delay" and "time" set the timing; keys that iTween honours, such as "speed" and
        // "looptype", are ignored by this stub.
        tween.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1;
    }

    bool Local => args.ContainsKey("islocal") && (bool)args["islocal"];

    // The target: a whole vector (from "position", "rotation" or "color") or single axes over the start.
    Vector3 Target(Vector3 start, string whole)
    {
        object value = args[whole];
        if (value is Transform t) return whole == "position" ? (Local ? t.localPosition : t.position) : (Local ? t.localEulerAngles : t.eulerAngles);
        if (value is Vector3 v) return v;
        return new Vector3(Axis("x", start.x), Axis("y", start.y), Axis("z", start.z));
    }

    float Axis(string key, float start) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : start;

    void Begin()
    {
        begun = true;
        Transform tr = transform;
        switch (method)
        {
            case "MoveTo": from3 = Local ? tr.localPosition : tr.position; to3 = Target(from3, "position"); break;
            case "ScaleTo": from3 = tr.localScale; to3 = Target(from3, "scale"); break;
            case "RotateTo":
                from3 = Local ? tr.localEulerAngles : tr.eulerAngles;
                to3 = Target(from3, "rotation");
                // the shortest way round each axis
                to3 = from3 + new Vector3(Delta(from3.x, to3.x), Delta(from3.y, to3.y), Delta(from3.z, to3.z));
                break;
            case "ColorTo": fromColor = renderer.material.color; toColor = (Color)args["color"]; break;
            case "ValueTo": fromValue = Convert.ToSingle(args["from"]); toValue = Convert.ToSingle(args["to"]); break;
            case "AudioTo": fromValue = audio.volume; toValue = Convert.ToSingle(args["volume"]); break;
        }
    }

    public void Update()
    {
        if (stopped) return;
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        if (!begun) Begin();
        float t = duration <= 0 ? 1 : Math.Min(1, (elapsed - delay) / duration);
        Apply(t >= 1 ? 1 : Ease(args["easetype"] as string, t));
        if (t < 1) return;
        stopped = true;
        Destroy(this);
        // The completion message is always sent with a null argument, because "oncompleteparams",
        // which iTween passes along, is never read here.
        if (args["oncomplete"] is string done) ((args["oncompletetarget"] as GameObject) ?? gameObject).SendMessage(done, null);
    }

    void Apply(float k)
    {
        Vector3 v = from3 + (to3 - from3) * k;
        float value = fromValue + (toValue - fromValue) * k;
        Transform tr = transform;
        switch (method)
        {
            case "MoveTo": if (Local) tr.localPosition = v; else tr.position = v; break;
            case "ScaleTo": tr.localScale = v; break;
            case "RotateTo": if (Local) tr.localEulerAngles = v; else tr.eulerAngles = v; break;
            case "ColorTo":
                renderer.material.color = new Color(fromColor.r + (toColor.r - fromColor.r) * k, fromColor.g + (toColor.g - fromColor.g) * k,
                    fromColor.b + (toColor.b - fromColor.b) * k, fromColor.a + (toColor.a - fromColor.a) * k);
                break;
            case "ValueTo": if (args["onupdate"] is string update) gameObject.SendMessage(update, value); break;
            case "AudioTo": audio.volume = value; break;
        }
    }

    static float Delta(float from, float to)
    {
        float d = (to - from) % 360;
        return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
    }

    static float Ease(string type, float t)
    {
        // Only linear, easeOutBack and easeInOutQuart are computed. Every other name, such as
        // easeInQuad, falls back to easeOutExpo, whereas iTween computes each of its eases.
        switch (type)
        {
            case "linear": return t;
            case "easeOutBack": t -= 1; return t * t * (2.70158f * t + 1.70158f) + 1;
            case "easeInOutQuart": return t < 0.5f ? 8 * t * t * t * t : 1 - 8 * (t - 1) * (t - 1) * (t - 1) * (t - 1);
            default: return 1 - (float)Math.Pow(2, -10 * t); // easeOutExpo, iTween's default
        }
    }
}
