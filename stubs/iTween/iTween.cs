// Stand-in for the iTween animation library: one component per tween on the target, driven by its own Update.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum LoopType { none, loop, pingPong }
	public enum EaseType { linear, easeInElastic, easeOutElastic }

	enum Kind { Audio, Fade, Look, Move, Rotate, Scale, Value }

	Kind kind;
	Dictionary<string, object> args;
	string tweenName;
	float time, delay, runTime;
	LoopType loopType;
	EaseType easeType;
	bool islocal, begun, reverse, stopped;
	Vector3 startVec, endVec;
	float startFloat, endFloat;
	bool valueIsVector2, valueIsVector3;
	object currentValue;

	public static void AudioTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Audio); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Fade); }
	public static void LookTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Look); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }

	// Ends every tween on target (not on its children).
	public static void Stop(GameObject target) {
		foreach (iTween tween in Tweens(target)) tween.End();
	}

	// Ends the tweens on target launched with this "name".
	public static void StopByName(GameObject target, string name) {
		foreach (iTween tween in Tweens(target)) if (tween.tweenName == name) tween.End();
	}

	static List<iTween> Tweens(GameObject target) {
		List<iTween> list = new List<iTween>();
		if (target == null) return list;
		foreach (iTween tween in target.GetComponentsInChildren<iTween>(true)) {
			if (tween.gameObject == target && !tween.stopped) list.Add(tween);
		}
		return list;
	}

	static void Launch(GameObject target, Hashtable table, Kind kind) {
		if (target == null) return;
		Dictionary<string, object> args = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		if (table != null) foreach (DictionaryEntry entry in table) if (entry.Key is string) args[(string)entry.Key] = entry.Value;
		// A new tween runs beside any earlier one of the same kind on the target, and both apply
		// each frame; iTween's own conflict check ends the earlier one.
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.tweenName = args.ContainsKey("name") ? args["name"] as string : null;
		tween.delay = ReadFloat(args, "delay", 0f);
		tween.loopType = ReadEnum(args, "looptype", LoopType.none);
		// An unset easetype means linear here, while iTween defaults to easeOutExpo.
		tween.easeType = ReadEnum(args, "easetype", EaseType.linear);
		tween.islocal = args.ContainsKey("islocal") && Convert.ToBoolean(args["islocal"]);
	}

	void End() {
		stopped = true;
		Destroy(this);
	}

	void Update() {
		if (stopped || args == null) return;
		if (!begun) {
			if (delay > 0f) {
				delay -= Time.deltaTime;
				if (delay > 0f) return;
			}
			Begin();
			if (stopped) return;
		}
		runTime += Time.deltaTime;
		bool done = time <= 0f || runTime >= time;
		float percent = done ? 1f : runTime / time;
		Apply(Ease(reverse ? 1f - percent : percent));
		if (stopped) return;
		Callback("onupdate", true);
		if (!done || stopped) return;
		switch (loopType) {
			case LoopType.none:
				Callback("oncomplete", false);
				End();
				break;
			case LoopType.loop:
				runTime = time > 0f ? runTime - time : 0f;
				break;
			case LoopType.pingPong:
				runTime = time > 0f ? runTime - time : 0f;
				reverse = !reverse;
				break;
		}
	}

	// Reads the start and end values (at the end of the delay, as the tween starts) and the duration.
	void Begin() {
		begun = true;
		Transform t = transform;
		float distance = 1f;
		switch (kind) {
			case Kind.Move:
				startVec = islocal ? t.localPosition : t.position;
				endVec = ReadVector("position", startVec);
				endVec = new Vector3(ReadFloat(args, "x", endVec.x), ReadFloat(args, "y", endVec.y), ReadFloat(args, "z", endVec.z));
				distance = Vector3.Distance(startVec, endVec);
				break;
			case Kind.Scale:
				startVec = t.localScale;
				endVec = ReadVector("scale", startVec);
				endVec = new Vector3(ReadFloat(args, "x", endVec.x), ReadFloat(args, "y", endVec.y), ReadFloat(args, "z", endVec.z));
				distance = Vector3.Distance(startVec, endVec);
				break;
			case Kind.Rotate:
				startVec = (islocal ? t.localRotation : t.rotation).eulerAngles;
				endVec = ReadVector("rotation", startVec);
				endVec = new Vector3(ReadFloat(args, "x", endVec.x), ReadFloat(args, "y", endVec.y), ReadFloat(args, "z", endVec.z));
				endVec = new Vector3(Nearest(startVec.x, endVec.x), Nearest(startVec.y, endVec.y), Nearest(startVec.z, endVec.z));
				distance = Vector3.Distance(startVec, endVec);
				break;
			case Kind.Value:
				object from = args.ContainsKey("from") ? args["from"] : 0f;
				object to = args.ContainsKey("to") ? args["to"] : from;
				valueIsVector3 = from is Vector3;
				valueIsVector2 = from is Vector2;
				if (valueIsVector3 || valueIsVector2) {
					startVec = AsVector(from);
					endVec = AsVector(to);
					distance = Vector3.Distance(startVec, endVec);
				} else {
					startFloat = Convert.ToSingle(from);
					endFloat = Convert.ToSingle(to);
					distance = Mathf.Abs(endFloat - startFloat);
				}
				break;
		}
		float speed = ReadFloat(args, "speed", 0f);
		time = speed != 0f ? distance / Mathf.Abs(speed) : ReadFloat(args, "time", 1f);
		Callback("onstart", false);
	}

	// Audio, fade and look tweens only change what a renderer or a speaker would show: they keep their timing alone.
	void Apply(float e) {
		Transform t = transform;
		Vector3 v = new Vector3(startVec.x + (endVec.x - startVec.x) * e, startVec.y + (endVec.y - startVec.y) * e, startVec.z + (endVec.z - startVec.z) * e);
		switch (kind) {
			case Kind.Move:
				if (islocal) t.localPosition = v; else t.position = v;
				break;
			case Kind.Scale:
				t.localScale = v;
				break;
			case Kind.Rotate:
				if (islocal) t.localRotation = Quaternion.Euler(v.x, v.y, v.z); else t.rotation = Quaternion.Euler(v.x, v.y, v.z);
				break;
		}
		if (kind == Kind.Value) currentValue = valueIsVector3 ? (object)v : valueIsVector2 ? (object)new Vector2(v.x, v.y) : (object)(startFloat + (endFloat - startFloat) * e);
	}

	// Sends the callback by name to its target (default: the tweened object). ValueTo's onupdate gets the current value.
	void Callback(string key, bool isUpdate) {
		string method = args.ContainsKey(key) ? args[key] as string : null;
		if (string.IsNullOrEmpty(method)) return;
		GameObject target = args.ContainsKey(key + "target") ? args[key + "target"] as GameObject : null;
		if (target == null) target = gameObject;
		if (isUpdate && kind == Kind.Value) target.SendMessage(method, currentValue, SendMessageOptions.DontRequireReceiver);
		else if (args.ContainsKey(key + "params")) target.SendMessage(method, args[key + "params"], SendMessageOptions.DontRequireReceiver);
		else target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
	}

	float Ease(float p) {
		switch (easeType) {
			case EaseType.easeOutElastic: return ElasticOut(p);
			case EaseType.easeInElastic: return 1f - ElasticOut(1f - p);
			default: return p;
		}
	}

	// Overshoots and settles: 1 - 2^(-10p) * cos(p * 6.5 * pi), exactly 0 at p = 0 and 1 at p = 1.
	static float ElasticOut(float p) {
		if (p <= 0f) return 0f;
		if (p >= 1f) return 1f;
		return 1f - (float)(Math.Pow(2, -10 * p) * Math.Cos(p * 6.5 * Math.PI));
	}

	// The end angle closest to the start, so a rotation takes the short way round.
	static float Nearest(float from, float to) {
		float d = (to - from) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return from + d;
	}

	// A Vector3, a Vector2, or a Transform (its local or world position, its scale, or its rotation per kind).
	Vector3 ReadVector(string key, Vector3 fallback) {
		if (!args.ContainsKey(key)) return fallback;
		object value = args[key];
		Transform t = value as Transform;
		if (t != null) {
			if (kind == Kind.Scale) return t.localScale;
			if (kind == Kind.Rotate) return (islocal ? t.localRotation : t.rotation).eulerAngles;
			return islocal ? t.localPosition : t.position;
		}
		return AsVector(value);
	}

	static Vector3 AsVector(object value) {
		if (value is Vector3) return (Vector3)value;
		if (value is Vector2) { Vector2 v = (Vector2)value; return new Vector3(v.x, v.y, 0f); }
		return Vector3.zero;
	}

	static float ReadFloat(Dictionary<string, object> args, string key, float fallback) {
		return args.ContainsKey(key) && args[key] != null ? Convert.ToSingle(args[key]) : fallback;
	}

	static T ReadEnum<T>(Dictionary<string, object> args, string key, T fallback) where T : struct {
		if (!args.ContainsKey(key) || args[key] == null) return fallback;
		object value = args[key];
		if (value is T) return (T)value;
		T parsed;
		// Any other ease name, such as easeOutExpo, fails to parse and falls back to linear;
		// iTween knows many more curves.
		return Enum.TryParse(value.ToString(), true, out parsed) ? parsed : fallback;
	}
}
