// Stand-in for iTween, the animation plug-in, not the plug-in itself: a tween is a component on the
// moved object that reaches its end value after delay + time on the engine clock, then sends its
// oncomplete message to that object; pingPong and loop tweens run until Stop. Easing is linear.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	enum Kind { MoveTo, MoveBy, ScaleTo, ScaleBy }

	static readonly System.Collections.Generic.List<iTween> live = new System.Collections.Generic.List<iTween>();

	/// <summary>A tween that will end keeps the player busy while its object is active.</summary>
	static iTween()
	{
		Engine.PendingChecks.Add(() => live.Exists(t => t != null && t.loopType == "none" && t.gameObject.activeInHierarchy));
		Engine.Resetting += () => live.Clear();
	}

	Kind kind;
	Hashtable args;
	float delay, duration, elapsed;
	string loopType;
	bool begun, finished;
	Vector3 from, to;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i].ToString().ToLowerInvariant()] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.MoveTo, args); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, Kind.MoveBy, args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.ScaleTo, args); }
	public static void ScaleBy(GameObject target, Hashtable args) { Launch(target, Kind.ScaleBy, args); }

	/// <summary>Removes every tween on the object, leaving it where it is.</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
			tween.End(false);
	}

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.delay = Number(args, "delay", 0f);
		tween.duration = Number(args, "time", 1f);
		tween.loopType = args.ContainsKey("looptype") ? args["looptype"].ToString().ToLowerInvariant() : "none";
		live.Add(tween);
	}

	static float Number(Hashtable args, string key, float fallback)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	Vector3 Current { get { return kind == Kind.MoveTo || kind == Kind.MoveBy ? transform.position : transform.localScale; } }

	void Begin()
	{
		begun = true;
		from = Current;
		float x = Number(args, "x", kind == Kind.ScaleBy ? 1f : kind == Kind.MoveBy ? 0f : from.x);
		float y = Number(args, "y", kind == Kind.ScaleBy ? 1f : kind == Kind.MoveBy ? 0f : from.y);
		float z = Number(args, "z", kind == Kind.ScaleBy ? 1f : kind == Kind.MoveBy ? 0f : from.z);
		switch (kind)
		{
			case Kind.MoveBy: to = from + new Vector3(x, y, z); break;
			case Kind.ScaleBy: to = new Vector3(from.x * x, from.y * y, from.z * z); break;
			default: to = new Vector3(x, y, z); break;
		}
	}

	void Apply(Vector3 value)
	{
		if (kind == Kind.MoveTo || kind == Kind.MoveBy) transform.position = value;
		else transform.localScale = value;
	}

	void Update()
	{
		if (finished) return;
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!begun) Begin();
		float t = duration <= 0f ? 1f : (elapsed - delay) / duration;
		if (loopType == "none")
		{
			Apply(Vector3.Lerp(from, to, t));
			if (t >= 1f) End(true);
			return;
		}
		float phase = t % (loopType == "pingpong" ? 2f : 1f);
		Apply(Vector3.Lerp(from, to, phase <= 1f ? phase : 2f - phase));
	}

	void End(bool complete)
	{
		if (finished) return;
		finished = true;
		live.Remove(this);
		Destroy(this);
		if (complete && args.ContainsKey("oncomplete"))
			gameObject.SendMessage(args["oncomplete"].ToString(), SendMessageOptions.DontRequireReceiver);
	}

	void OnDestroy()
	{
		finished = true;
		live.Remove(this);
	}
}
