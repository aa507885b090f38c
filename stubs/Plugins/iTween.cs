// Stand-in for the iTween plug-in: the tweens the game starts, run over time after a delay (linear easing).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Each tween is an iTween component on the target, removed when it ends; unlike iTween, easing is
/// always linear and the speed and islocal keys are ignored.
/// </summary>
public class iTween : MonoBehaviour
{
	enum Kind { Move, Rotate, Scale, Value }

	Kind kind;
	Dictionary<string, object> args;
	object from, to;
	float time, delay, elapsed;
	bool pingPong;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		MoveTo(target, Hash("position", position, "time", time));
	}

	public static void MoveTo(GameObject target, Hashtable args) { tweenTo(target, Kind.Move, "position", args); }

	public static void MoveFrom(GameObject target, Hashtable args) { tweenFrom(target, Kind.Move, "position", args); }

	public static void RotateBy(GameObject target, Hashtable args)
	{
		var a = normalize(args);
		var now = target.transform.localEulerAngles;
		var by = vectorFrom(a, "amount", Vector3.zero) * 360f;
		launch(target, Kind.Rotate, a, now, now + by);
	}

	public static void ScaleTo(GameObject target, Hashtable args) { tweenTo(target, Kind.Scale, "scale", args); }

	public static void ScaleFrom(GameObject target, Hashtable args) { tweenFrom(target, Kind.Scale, "scale", args); }

	static Vector3 current(Transform t, Kind kind) { return kind == Kind.Move ? t.position : t.localScale; }

	static void tweenTo(GameObject target, Kind kind, string key, Hashtable args)
	{
		var a = normalize(args);
		var now = current(target.transform, kind);
		launch(target, kind, a, now, vectorFrom(a, key, now));
	}

	/// <summary>Starts at the given value at once and tweens back to where the object is now.</summary>
	static void tweenFrom(GameObject target, Kind kind, string key, Hashtable args)
	{
		var a = normalize(args);
		var now = current(target.transform, kind);
		launch(target, kind, a, vectorFrom(a, key, now), now).apply(0);
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		var a = normalize(args);
		launch(target, Kind.Value, a, a["from"], a["to"]);
	}

	public static void Stop(GameObject target)
	{
		foreach (var tween in target.GetComponents<iTween>()) Destroy(tween);
	}

	static Dictionary<string, object> normalize(Hashtable args)
	{
		return args.Cast<DictionaryEntry>().ToDictionary(e => e.Key.ToString().ToLowerInvariant(), e => e.Value);
	}

	/// <summary>A vector under key, else the x, y and z keys over the given value.</summary>
	static Vector3 vectorFrom(Dictionary<string, object> a, string key, Vector3 current)
	{
		if (a.TryGetValue(key, out var v)) return v is Vector2 v2 ? (Vector3)v2 : (Vector3)v;
		return new Vector3(number(a, "x", current.x), number(a, "y", current.y), number(a, "z", current.z));
	}

	static float number(Dictionary<string, object> a, string key, float fallback)
	{
		return a.TryGetValue(key, out var v) ? Convert.ToSingle(v) : fallback;
	}

	static iTween launch(GameObject target, Kind kind, Dictionary<string, object> a, object from, object to)
	{
		var tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = a;
		tween.from = from;
		tween.to = to;
		tween.time = number(a, "time", 1f);
		tween.delay = number(a, "delay", 0f);
		// Loop types other than pingpong, loop included, play once here; iTween restarts a loop
		// tween.
		tween.pingPong = a.TryGetValue("looptype", out var loop) && loop.ToString().ToLowerInvariant() == "pingpong";
		return tween;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		float t = time <= 0 ? 1 : Mathf.Clamp01((elapsed - delay) / time);
		apply(t);
		if (t < 1) return;
		if (pingPong)
		{
			var swap = from;
			from = to;
			to = swap;
			elapsed = delay;
			return;
		}
		Destroy(this);
		if (args.TryGetValue("oncomplete", out var message))
		{
			var target = args.TryGetValue("oncompletetarget", out var ct) ? (GameObject)ct : gameObject;
			args.TryGetValue("oncompleteparams", out var param);
			target.SendMessage((string)message, param, SendMessageOptions.DontRequireReceiver);
		}
	}

	void apply(float t)
	{
		switch (kind)
		{
			case Kind.Move: transform.position = Vector3.LerpUnclamped((Vector3)from, (Vector3)to, t); break;
			case Kind.Rotate: transform.localEulerAngles = Vector3.LerpUnclamped((Vector3)from, (Vector3)to, t); break;
			case Kind.Scale: transform.localScale = Vector3.LerpUnclamped((Vector3)from, (Vector3)to, t); break;
			case Kind.Value:
				object value;
				// Only floats, Vector2 and Vector3 are tweened here; iTween's ValueTo also takes
				// Color and Rect.
				if (from is Vector2 a2) value = Vector2.LerpUnclamped(a2, (Vector2)to, t);
				else if (from is Vector3 a3) value = Vector3.LerpUnclamped(a3, (Vector3)to, t);
				else value = Mathf.LerpUnclamped(Convert.ToSingle(from), Convert.ToSingle(to), t);
				if (args.TryGetValue("onupdate", out var update))
				{
					var target = args.TryGetValue("onupdatetarget", out var ut) ? (GameObject)ut : gameObject;
					target.SendMessage((string)update, value, SendMessageOptions.DontRequireReceiver);
				}
				break;
		}
	}
}
