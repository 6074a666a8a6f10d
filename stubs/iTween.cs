/*
 * Replacement for the iTween animation library (outside code that no registry here serves), written
 * from the game's own calls and holding only those: MoveTo, ScaleTo, RotateTo and PunchScale run as a
 * component of their target in game time, so a tween waits while its object is inactive. At its end
 * a tween sets the exact end value and sends oncomplete; a pingPong tween runs back and forth without
 * end and sends it after every leg. Pause and Resume hold and release every tween of an object.
 */
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInBounce, easeOutBack, easeInBack }

	public enum LoopType { none, pingPong }

	private string kind;
	private Hashtable args;
	private Vector3 from, to;
	private float time, delay, elapsed;
	private bool begun, paused;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) => Launch(target, "move", args);
	public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, "scale", args);
	public static void RotateTo(GameObject target, Hashtable args) => Launch(target, "rotate", args);
	public static void PunchScale(GameObject target, Hashtable args) => Launch(target, "punch", args);

	public static void Pause(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) tween.paused = true;
	}

	public static void Resume(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) tween.paused = false;
	}

	// A new tween replaces the one of the same kind already on the object.
	private static void Launch(GameObject target, string kind, Hashtable args)
	{
		foreach (iTween old in target.GetComponents<iTween>())
			if (old.kind == kind) Destroy(old);
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.time = tween.Number("time", 1);
		tween.delay = tween.Number("delay", 0);
	}

	private float Number(string key, float otherwise) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;

	private bool local => Equals(args["islocal"], true);

	private Vector3 value
	{
		get
		{
			if (kind == "move") return local ? transform.localPosition : transform.position;
			if (kind == "rotate") return local ? transform.localEulerAngles : transform.eulerAngles;
			return transform.localScale;
		}
		set
		{
			if (kind == "move" && local) transform.localPosition = value;
			else if (kind == "move") transform.position = value;
			else if (kind == "rotate" && local) transform.localEulerAngles = value;
			else if (kind == "rotate") transform.eulerAngles = value;
			else transform.localScale = value;
		}
	}

	// The start is taken when the delay is over; an axis not given keeps its value, a rotation
	// takes the shorter way, and speed gives the time for the distance.
	private void Begin()
	{
		begun = true;
		from = value;
		to = kind == "punch" ? Vector3.zero : from;
		if (args.ContainsKey("x")) to.x = Number("x", 0);
		if (args.ContainsKey("y")) to.y = Number("y", 0);
		if (args.ContainsKey("z")) to.z = Number("z", 0);
		if (kind == "rotate")
			to = from + new Vector3(Mathf.DeltaAngle(from.x, to.x), Mathf.DeltaAngle(from.y, to.y), Mathf.DeltaAngle(from.z, to.z));
		if (args.ContainsKey("speed"))
			time = Vector3.Distance(from, to) / Number("speed", 1);
	}

	private void Update()
	{
		if (paused) return;
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!begun) Begin();
		float t = time > 0 ? Mathf.Clamp01((elapsed - delay) / time) : 1;
		if (kind == "punch")
			value = from + to * (Mathf.Sin(t * Mathf.PI * 6) * (1 - t));
		else
			value = t < 1 ? from + (to - from) * Ease(t) : to;
		if (t < 1) return;
		if (kind == "punch") value = from;
		if (Equals(args["looptype"], LoopType.pingPong))
		{
			(from, to) = (to, from);
			delay = elapsed = 0;
		}
		else
		{
			Destroy(this);
		}
		if (args["oncomplete"] is string message)
		{
			GameObject receiver = args["oncompletetarget"] as GameObject ?? gameObject;
			if (args.ContainsKey("oncompleteparams")) receiver.SendMessage(message, args["oncompleteparams"]);
			else receiver.SendMessage(message);
		}
	}

	private float Ease(float t)
	{
		const float s = 1.70158f;
		switch ((EaseType)(args["easetype"] ?? EaseType.linear))
		{
		case EaseType.easeInBack:
			return t * t * ((s + 1) * t - s);
		case EaseType.easeOutBack:
			t -= 1;
			return t * t * ((s + 1) * t + s) + 1;
		case EaseType.easeInBounce:
			return 1 - BounceOut(1 - t);
		default:
			return t;
		}
	}

	private static float BounceOut(float t)
	{
		if (t < 1 / 2.75f) return 7.5625f * t * t;
		if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
		if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
		return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
	}
}
