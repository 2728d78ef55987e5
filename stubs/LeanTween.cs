// Stand-in for the LeanTween tweening library: the calls the game makes. Each is a linear tween
// that a hidden component advances every frame and that ends exactly on its target.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    internal float time, passed;
    internal Action<float> apply, onUpdate;
    Action onComplete;

    public LTDescr setOnUpdate(Action<float> a) { onUpdate = a; return this; }
    public LTDescr setOnComplete(Action a) { onComplete = a; return this; }

    internal bool Tick(float dt) {
        passed += dt;
        float r = time > 0 ? Mathf.Clamp01(passed / time) : 1;
        apply(r);
        if (r < 1) return false;
        onComplete?.Invoke();
        return true;
    }
}

public static class LeanTween
{
    class Runner : MonoBehaviour
    {
        internal List<LTDescr> tweens = new List<LTDescr>();
        void Update() { foreach (var t in tweens.ToArray()) if (t.Tick(Time.deltaTime)) tweens.Remove(t); }
    }

    static Runner runner;

    static LTDescr Add(float time, Action<float> apply) {
        if (runner == null) runner = new GameObject("LeanTween").AddComponent<Runner>();
        var d = new LTDescr { time = time, apply = apply };
        runner.tweens.Add(d);
        return d;
    }

    public static LTDescr value(float from, float to, float time) {
        LTDescr d = null;
        return d = Add(time, r => d.onUpdate?.Invoke(Mathf.Lerp(from, to, r)));
    }

    public static LTDescr rotateAround(GameObject go, Vector3 axis, float degrees, float time) {
        Transform t = go.transform; Quaternion s = t.rotation;
        return Add(time, r => t.rotation = Quaternion.AngleAxis(degrees * r, axis) * s);
    }

    public static LTDescr move(GameObject go, Transform to, float time) {
        Transform t = go.transform; Vector3 s = t.position;
        return Add(time, r => t.position = Vector3.Lerp(s, to.position, r));
    }

    public static LTDescr moveLocal(GameObject go, Vector3 to, float time) {
        Transform t = go.transform; Vector3 s = t.localPosition;
        return Add(time, r => t.localPosition = Vector3.Lerp(s, to, r));
    }

    public static LTDescr rotateLocal(GameObject go, Vector3 to, float time) {
        Transform t = go.transform; Quaternion s = t.localRotation, e = Quaternion.Euler(to);
        return Add(time, r => t.localRotation = Quaternion.Slerp(s, e, r));
    }

    public static LTDescr scale(GameObject go, Vector3 to, float time) {
        Transform t = go.transform; Vector3 s = t.localScale;
        return Add(time, r => t.localScale = Vector3.Lerp(s, to, r));
    }
}
