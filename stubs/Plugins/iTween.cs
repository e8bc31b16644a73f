// Plug-in stand-in for iTween, the tween library: ValueTo goes from "from" to "to" over "time"
// seconds of frames, calls the "onupdate" method by name with each value and, at the end, the
// "oncomplete" method on "oncompletetarget".
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (var i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.StartCoroutine(tween.Run(target, args));
    }

    IEnumerator Run(GameObject target, Hashtable args)
    {
        var from = System.Convert.ToSingle(args["from"]);
        var to = System.Convert.ToSingle(args["to"]);
        var duration = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
        var onUpdate = args["onupdate"] as string;
        var elapsed = 0f;
        while (true)
        {
            var t = duration <= 0f ? 1f : Clamp01(elapsed / duration);
            if (onUpdate != null) target.SendMessage(onUpdate, from + (to - from) * t);
            if (t >= 1f) break;
            yield return null;
            elapsed += Time.deltaTime;
        }
        var onComplete = args["oncomplete"] as string;
        if (onComplete != null) ((args["oncompletetarget"] as GameObject) ?? target).SendMessage(onComplete);
        Destroy(this);
    }

    static float Clamp01(float value)
    {
        return value < 0f ? 0f : value > 1f ? 1f : value;
    }
}
