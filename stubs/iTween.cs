// Stand-in for iTween, a tween library that no registry serves: ScaleTo, FadeTo (SpriteRenderer or
// Text alpha) and Stop, with delay, easeOutCubic, ping-pong loops and oncomplete. A tween is a
// component on its object, so it stops with it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum LoopType { none, pingPong }
    public enum EaseType { linear, easeOutCubic }

    Hashtable args;
    bool fade;
    float time, delay, elapsed;
    int leg;
    LoopType loop;
    EaseType ease;
    string oncomplete;
    Action<float> apply;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, false); }

    /// <summary>
    /// Fades the alpha of the object's SpriteRenderer or Text, and its children's unless
    /// includechildren is false.
    /// </summary>
    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, true); }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.enabled = false;
            Destroy(tween);
        }
    }

    static void Launch(GameObject target, Hashtable args, bool fade)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.fade = fade;
        tween.time = Convert.ToSingle(args["time"]);
        tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0;
        tween.loop = args["looptype"] is LoopType loop ? loop : LoopType.none;
        tween.ease = args["easetype"] is EaseType ease ? ease : EaseType.linear;
        tween.oncomplete = args["oncomplete"] as string;
    }

    /// <summary>
    /// The start values are taken when the tween begins, after its delay.
    /// </summary>
    Action<float> Begin()
    {
        if (!fade)
        {
            Vector3 from = transform.localScale, to = (Vector3)args["scale"];
            return t => transform.localScale = Vector3.Lerp(from, to, t);
        }
        float alpha = Convert.ToSingle(args["alpha"]);
        var targets = new List<IColored>(args["includechildren"] is false ? GetComponents<IColored>() : GetComponentsInChildren<IColored>());
        List<float> starts = targets.ConvertAll(target => target.color.a);
        return t =>
        {
            for (int i = 0; i < targets.Count; i++)
            {
                Color color = targets[i].color;
                color.a = Mathf.Lerp(starts[i], alpha, t);
                targets[i].color = color;
            }
        };
    }

    /// <summary>
    /// oncomplete is sent at the end, and with pingPong at the end of every leg.
    /// </summary>
    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay)
        {
            return;
        }
        apply = apply ?? Begin();
        float p = Math.Min(1, (elapsed - delay) / time);
        float eased = ease == EaseType.easeOutCubic ? 1 - (1 - p) * (1 - p) * (1 - p) : p;
        apply(leg % 2 == 0 ? eased : 1 - eased);
        if (p < 1)
        {
            return;
        }
        if (loop == LoopType.pingPong)
        {
            leg++;
            elapsed = delay;
        }
        else
        {
            enabled = false;
            Destroy(this);
        }
        if (oncomplete != null)
        {
            gameObject.SendMessage(oncomplete);
        }
    }
}
