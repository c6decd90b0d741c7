// Stand-in for the LeanTween tween library (not its code): a small working replacement with the
// calls the game's scripts make. Tweens run over game time, stepped by the engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// LeanTween's own LeanTweenType offers many more eases; this stub has only these four.
/// </summary>
public enum LeanTweenType { linear, easeOutExpo, easeInOutQuart, easeInSine }

public class LTDescr
{
	internal GameObject target;
	internal float time, passed;
	internal Action<float> apply;
	internal LeanTweenType ease = LeanTweenType.linear;
	internal Vector3 point;
	internal Action onComplete;
	internal Action<float> onUpdate;
	internal bool loop;

	public LTDescr setEase(LeanTweenType type) { ease = type; return this; }
	public LTDescr setPoint(Vector3 p) { point = p; return this; }
	public LTDescr setOnUpdate(Action<float> action) { onUpdate = action; return this; }
	public LTDescr setOnComplete(Action action) { onComplete = action; return this; }
	// Starts again from the beginning each time it ends.
	public LTDescr setLoopClamp() { loop = true; return this; }

	internal float eased(float t)
	{
		switch (ease)
		{
			case LeanTweenType.easeOutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
			case LeanTweenType.easeInOutQuart: return t < 0.5f ? 8 * t * t * t * t : 1 - 8 * (float)Math.Pow(1 - t, 4);
			case LeanTweenType.easeInSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
		}
		return t;
	}
}

public static class LeanTween
{
	static List<LTDescr> tweens = new List<LTDescr>();

	internal static bool running { get { return tweens.Exists(t => !t.loop); } }
	internal static void reset() { tweens.Clear(); }

	static LTDescr add(GameObject target, float time, Func<Action<float>> start)
	{
		LTDescr d = new LTDescr { target = target, time = time };
		Action<float> apply = null;
		// The start value is read when the tween first runs.
		d.apply = v => { if (apply == null) apply = start(); apply(v); };
		tweens.Add(d);
		return d;
	}

	static LTDescr tween(GameObject go, float time, Func<float> get, Action<float> set, float to)
	{
		return add(go, time, () => { float from = get(); return v => set(from + (to - from) * v); });
	}

	public static LTDescr move(GameObject go, Vector3 to, float time)
	{
		return add(go, time, () => { Vector3 from = go.transform.position; return v => go.transform.position = from + (to - from) * v; });
	}

	public static LTDescr moveLocalX(GameObject go, float to, float time)
	{
		Transform t = go.transform;
		return tween(go, time, () => t.localPosition.x, x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z), to);
	}

	public static LTDescr moveY(GameObject go, float to, float time)
	{
		Transform t = go.transform;
		return tween(go, time, () => t.position.y, y => t.position = new Vector3(t.position.x, y, t.position.z), to);
	}

	// Turns about the axis through the point set by setPoint, given relative to the object.
	public static LTDescr rotateAround(GameObject go, Vector3 axis, float angle, float time)
	{
		LTDescr d = null;
		float turned = 0;
		d = add(go, time, () => v =>
		{
			Transform t = go.transform;
			t.RotateAround(t.TransformPoint(d.point), axis, angle * v - turned);
			turned = angle * v;
		});
		return d;
	}

	public static LTDescr delayedCall(float delay, Action action)
	{
		LTDescr d = add(null, delay, () => v => { });
		d.onComplete = action;
		return d;
	}

	internal static void update()
	{
		foreach (LTDescr d in tweens.ToArray())
		{
			if (!ReferenceEquals(d.target, null) && !d.target) { tweens.Remove(d); continue; }
			d.passed += Time.deltaTime;
			float t = d.time <= 0 ? 1 : Math.Min(1, d.passed / d.time);
			d.apply(d.eased(t));
			if (d.onUpdate != null) d.onUpdate(t);
			if (t < 1) continue;
			if (d.loop) { d.passed = 0; d.apply(0); continue; }
			tweens.Remove(d);
			if (d.onComplete != null) d.onComplete();
		}
	}
}
