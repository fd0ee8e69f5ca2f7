// Stands in for the iTween animation library: MoveTo and RotateTo animate the object over "time" seconds in the frame loop.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	bool rotate;
	Hashtable args;
	Vector3 from, to;
	float duration, elapsed;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	/// Moves to the world position given by "x", "y", "z" (missing axes stay).
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, false);
	}

	/// Turns to the world euler angles given by "x", "y", "z" the short way round.
	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, args, true);
	}

	static void Launch(GameObject target, Hashtable args, bool rotate)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.rotate = rotate;
	}

	void Start()
	{
		from = rotate ? transform.eulerAngles : transform.position;
		to = new Vector3(Value("x", from.x), Value("y", from.y), Value("z", from.z));
		if (rotate)
			to = from + new Vector3(ShortAngle(from.x, to.x), ShortAngle(from.y, to.y), ShortAngle(from.z, to.z));
		duration = Value("time", 0f);
	}

	float Value(string key, float fallback)
	{
		return args.Contains(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	static float ShortAngle(float a, float b)
	{
		return ((b - a) % 360f + 540f) % 360f - 180f;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = duration > 0f ? Math.Min(elapsed / duration, 1f) : 1f;
		float e = "easeOutQuad".Equals(args["easetype"]) ? t * (2f - t) : t;
		Vector3 v = from + (to - from) * e;
		if (rotate)
			transform.eulerAngles = v;
		else
			transform.position = v;
		if (t >= 1f)
			Destroy(this);
	}
}
