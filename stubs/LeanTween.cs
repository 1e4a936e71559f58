// Stand-in for the LeanTween library: linear tweens of position, scale, rotation, colour and values,
// run each frame by a hidden kept object.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LTDescr
{
    internal GameObject target;
    internal float time, delay, passed, valueFrom, valueTo;
    internal int repeat = 1;
    internal bool pingPong, started;
    internal Action begin;
    internal Action<float> apply;
    Action<float> onUpdate;

    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setRepeat(int repeat) { this.repeat = repeat; return this; }
    public LTDescr setLoopPingPong() { pingPong = true; repeat = -1; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }

    /// <summary>Advances the tween; false once it has ended.</summary>
    internal bool Advance(float dt)
    {
        if (!target) return false;
        if (delay > 0) { delay -= dt; if (delay > 0) return true; dt = -delay; delay = 0; }
        if (!started) { started = true; begin?.Invoke(); }
        passed += dt;
        float ratio = time <= 0 ? 1 : Math.Min(passed / time, 1);
        int cycle = time <= 0 ? 0 : (int)(passed / time);
        if (repeat < 0 || cycle < repeat)
        {
            if (time > 0 && passed >= time) ratio = passed % time / time;
            if (pingPong && cycle % 2 == 1) ratio = 1 - ratio;
        }
        apply(ratio);
        onUpdate?.Invoke(valueFrom + (valueTo - valueFrom) * ratio);
        return repeat < 0 || passed < time * repeat;
    }
}

public class LeanTween : MonoBehaviour
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static LeanTween runner;

    void Update()
    {
        foreach (var t in tweens.ToList())
            if (!t.Advance(Time.deltaTime)) tweens.Remove(t);
    }

    static LTDescr Add(GameObject go, float time, Action<LTDescr> begin)
    {
        if (!runner)
        {
            tweens.Clear();
            var g = new GameObject("~LeanTween");
            DontDestroyOnLoad(g);
            runner = g.AddComponent<LeanTween>();
        }
        var d = new LTDescr { target = go, time = time };
        d.begin = () => begin(d);
        tweens.Add(d);
        return d;
    }

    static LTDescr Move(GameObject go, float time, Func<Vector3, Vector3> to) => Add(go, time, d =>
    {
        Vector3 from = go.transform.localPosition, end = to(from);
        d.apply = r => go.transform.localPosition = Vector3.Lerp(from, end, r);
    });

    public static bool isTweening(GameObject go) => tweens.Any(t => t.target == go);

    public static LTDescr move(GameObject go, Vector3 to, float time) => Add(go, time, d =>
    {
        Vector3 from = go.transform.position;
        d.apply = r => go.transform.position = Vector3.Lerp(from, to, r);
    });
    public static LTDescr moveLocalX(GameObject go, float to, float time) => Move(go, time, p => new Vector3(to, p.y, p.z));
    public static LTDescr moveLocalY(GameObject go, float to, float time) => Move(go, time, p => new Vector3(p.x, to, p.z));

    public static LTDescr scaleY(GameObject go, float to, float time) => Add(go, time, d =>
    {
        float from = go.transform.localScale.y;
        d.apply = r => go.transform.localScale = new Vector3(go.transform.localScale.x, from + (to - from) * r, go.transform.localScale.z);
    });

    public static LTDescr rotateAround(GameObject go, Vector3 axis, float angle, float time) => Add(go, time, d =>
    {
        Quaternion from = go.transform.rotation;
        d.apply = r => go.transform.rotation = Quaternion.AngleAxis(angle * r, axis) * from;
    });
    public static LTDescr rotateAroundLocal(GameObject go, Vector3 axis, float angle, float time) => Add(go, time, d =>
    {
        Quaternion from = go.transform.localRotation;
        d.apply = r => go.transform.localRotation = from * Quaternion.AngleAxis(angle * r, axis);
    });

    public static LTDescr value(GameObject go, float from, float to, float time)
    {
        var tween = Add(go, time, d => d.apply = r => { });
        tween.valueFrom = from;
        tween.valueTo = to;
        return tween;
    }

    /// <summary>Tweens the colour of the object's renderer: a sprite's, or a text mesh's.</summary>
    public static LTDescr color(GameObject go, Color to, float time) => Add(go, time, d =>
    {
        // Only a SpriteRenderer or a TextMesh is tweened in this stub; on any other object the
        // tween runs its time but changes nothing, whereas LeanTween tweens the renderer's
        // material colour.
        var mesh = go.GetComponent<TextMesh>(); var sprite = go.GetComponent<SpriteRenderer>();
        Color from = sprite ? sprite.color : mesh ? mesh.rendererColor : to;
        d.apply = r =>
        {
            if (sprite) sprite.color = Color.Lerp(from, to, r);
            else if (mesh) mesh.rendererColor = Color.Lerp(from, to, r);
        };
    });
}
