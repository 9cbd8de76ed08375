// Replacement for the iTween tween library's extension methods: after `delay` seconds of scaled
// time, moves the position (or scale) evenly to the target over `time` seconds, ending exactly on it.
using System;
using System.Collections;
using UnityEngine;

public static class iTweenExtensions
{
    public static void MoveTo(this GameObject target, Vector3 position, float time, float delay)
    {
        StandInEngine.StartRoutine(target, Tween(target, false, from => position, time, delay));
    }

    public static void MoveBy(this GameObject target, Vector3 amount, float time, float delay)
    {
        StandInEngine.StartRoutine(target, Tween(target, false, from => from + amount, time, delay));
    }

    public static void ScaleTo(this GameObject target, Vector3 scale, float time, float delay)
    {
        StandInEngine.StartRoutine(target, Tween(target, true, from => scale, time, delay));
    }

    static IEnumerator Tween(GameObject target, bool scale, Func<Vector3, Vector3> end, float time, float delay)
    {
        for (float waited = 0; waited < delay - 1e-4f; waited += Time.deltaTime) yield return null;
        Transform t = target.transform;
        Vector3 from = scale ? t.localScale : t.position;
        Vector3 to = end(from);
        for (float done = 0; done < time - 1e-4f; done += Time.deltaTime)
        {
            Vector3 now = from + (to - from) * (done / time);
            if (scale) t.localScale = now; else t.position = now;
            yield return null;
        }
        if (scale) t.localScale = to; else t.position = to;
    }
}
