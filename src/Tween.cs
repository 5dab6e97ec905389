/*
 * Starts iTween animations on a GameObject from typed, defaulted parameters, so callers don't have
 * to build iTween's argument tables by hand. Each method fills a new Hashtable with iTween's
 * lower-case keys, hands it to the matching iTween call, and returns the name it stored under
 * "name". The name is the target's name plus a fixed suffix for each kind of tween, so a caller
 * can keep it and later pass it to StopByName. Callback keys are added only when a callback name
 * is given, and their receiver falls back to the tweened object. The class holds no state between
 * calls.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Static-only helper with no fields; every method forwards to iTween and keeps nothing between
/// calls.
/// </summary>
public class Tween
{
	/// <summary>
	/// Animates the volume and pitch of audioSource towards the given values. There is no speed
	/// parameter, so the length is always set by time.
	/// </summary>
	public static string AudioTo(GameObject target, AudioSource audioSource,
						float volume = 1f,
						float pitch = 1f,
						float time = 1f,
						float delay = 0.0f,
						iTween.LoopType loopType = iTween.LoopType.none,
						iTween.EaseType easeType = iTween.EaseType.linear,
						GameObject onStartTarget = null,	 string onStart = "",
						GameObject onUpdateTarget = null,	 string onUpdate = "",
						GameObject onCompleteTarget = null, string onComplete = "")
	{
		// For an object named "Door" the id is "Door_AudioTo". Two AudioTo tweens started on the
		// same object get the same id.
		string id = target.name + "_AudioTo";
		// The inner braces below only group the key assignments and open no new scope that
		// matters; the table is passed to iTween once it is complete.
		Hashtable args = new Hashtable();
		{
			args["name"]			= id;
			args["audiosource"]		= audioSource;
			args["volume"]			= volume;
			args["pitch"]			= pitch;
			args["time"]			= time;
			// The delay key is written only for a positive delay. Zero or a negative value leaves
			// it out of the table, so a delay of -1 and a delay of 0 are handled the same way.
			if (delay > 0f)
				args["delay"]		= delay;
			args["looptype"]		= loopType;
			args["easetype"]		= easeType;
			// The callback keys are added only when a method name is given. A null name is not
			// equal to string.Empty, so it passes this test and is stored as it is.
			if (onStart != string.Empty)
			{
				// With no receiver given, the callback goes to the tweened object itself. For
				// example, onComplete "Done" with onCompleteTarget null stores target under
				// "oncompletetarget".
				args["onstarttarget"] = onStartTarget != null ? onStartTarget : target;
				args["onstart"]		= onStart;
			}
			if (onUpdate != string.Empty)
			{
				args["onupdatetarget"] = onUpdateTarget != null ? onUpdateTarget : target;
				args["onupdate"]		= onUpdate;
			}
			if (onComplete != string.Empty)
			{
				args["oncompletetarget"] = onCompleteTarget != null ? onCompleteTarget : target;
				args["oncomplete"]		= onComplete;
			}
		}
		iTween.AudioTo(target, args);
		return id;
	}

	/// <summary>
	/// Fades the target towards the given alpha. As in AudioTo, the length always comes from time,
	/// because no speed parameter exists.
	/// </summary>
	public static string FadeTo(GameObject target, float alpha,
						float time = 1f,
						float delay = 0f,
						iTween.LoopType loopType = iTween.LoopType.none,
						iTween.EaseType easeType = iTween.EaseType.linear,
						GameObject onStartTarget = null,	 string onStart = "",
						GameObject onUpdateTarget = null,	 string onUpdate = "",
						GameObject onCompleteTarget = null,	 string onComplete = "")
	{
		// Same naming rule as the other methods: "<object name>_FadeTo".
		string id = target.name + "_FadeTo";
		Hashtable args = new Hashtable();
		{
			args["name"]		= id;
			args["alpha"]		= alpha;
			args["time"]		= time;
			if (delay > 0f)
				args["delay"]	= delay;
			args["looptype"]	= loopType;
			args["easetype"]	= easeType;
			if (onStart != string.Empty)
			{
				args["onstarttarget"]	= onStartTarget != null ? onStartTarget : target;
				args["onstart"]			= onStart;
			}
			if (onUpdate != string.Empty)
			{
				args["onupdatetarget"]	= onUpdateTarget != null ? onUpdateTarget : target;
				args["onupdate"]		= onUpdate;
			}
			if (onComplete != string.Empty)
			{
				args["oncompletetarget"] = onCompleteTarget != null ? onCompleteTarget : target;
				args["oncomplete"]		= onComplete;
			}
		}
		iTween.FadeTo(target, args);
		return id;
	}

	/// <summary>
	/// Turns the target to face the world point lookTarget. The length is given either by time or
	/// by speed, never by both.
	/// </summary>
	public static string LookTo(GameObject target, Vector3 lookTarget,
						float time = 1f,
						float speed = 0f,
						float delay = 0f,
						iTween.LoopType loopType = iTween.LoopType.none,
						iTween.EaseType easeType = iTween.EaseType.linear,
						GameObject onStartTarget = null, string onStart = "",
						GameObject onUpdateTarget = null, string onUpdate = "",
						GameObject onCompleteTarget = null, string onComplete = "")
	{
		string id = target.name + "_LookTo";
		Hashtable args = new Hashtable();
		{
			args["name"]		= id;
			args["looktarget"]	= lookTarget;
			// A speed of exactly 0 selects time; any other speed, negative included, is stored
			// instead and time is dropped. For example, speed 2 with time 5 stores only speed = 2.
			if (speed == 0f)
				args["time"]	= time;
			else
				args["speed"]	= speed;
			if (delay > 0f)
				args["delay"]	= delay;
			args["looptype"]	= loopType;
			args["easetype"]	= easeType;
			if (onStart != string.Empty)
			{
				args["onstarttarget"]	= onStartTarget != null ? onStartTarget : target;
				args["onstart"]			= onStart;
			}
			if (onUpdate != string.Empty)
			{
				args["onupdatetarget"]	= onUpdateTarget != null ? onUpdateTarget : target;
				args["onupdate"]		= onUpdate;
			}
			if (onComplete != string.Empty)
			{
				args["oncompletetarget"] = onCompleteTarget != null ? onCompleteTarget : target;
				args["oncomplete"]		= onComplete;
			}
		}
		iTween.LookTo(target, args);
		return id;
	}

	/// <summary>
	/// Moves the target to a Vector3 position. isLocal is always stored, and defaults to true, so
	/// the position is read in local space unless the caller passes false.
	/// </summary>
	public static string MoveTo(GameObject target, Vector3 position,
						float time = 1f,
						float speed = 0f,
						float delay = 0f,
						bool isLocal = true,
						iTween.LoopType loopType = iTween.LoopType.none,
						iTween.EaseType easeType = iTween.EaseType.linear,
						GameObject onStartTarget = null,	 string onStart = "",
						GameObject onUpdateTarget = null,	 string onUpdate = "",
						GameObject onCompleteTarget = null, string onComplete = "")
	{
		// Both MoveTo overloads use the suffix "_MoveTo", so a move started by either one can be
		// stopped by the same name.
		string id = target.name + "_MoveTo";
		Hashtable args = new Hashtable();
		{
			args["name"]		= id;
			args["position"]	= position;
			args["islocal"]		= isLocal;
			// Same rule as in LookTo: speed 0 means time sets the length; any nonzero speed
			// replaces it.
			if (speed == 0f)
				args["time"]	= time;
			else
				args["speed"]	= speed;
			if (delay > 0f)
				args["delay"]	= delay;
			args["looptype"]	= loopType;
			args["easetype"]	= easeType;
			if (onStart != string.Empty)
			{
				args["onstarttarget"]	= onStartTarget != null ? onStartTarget : target;
				args["onstart"]			= onStart;
			}
			if (onUpdate != string.Empty)
			{
				args["onupdatetarget"]	= onUpdateTarget != null ? onUpdateTarget : target;
				args["onupdate"]		= onUpdate;
			}
			if (onComplete != string.Empty)
			{
				args["oncompletetarget"] = onCompleteTarget != null ? onCompleteTarget : target;
				args["oncomplete"]		= onComplete;
			}
		}
		iTween.MoveTo(target, args);
		return id;
	}
	/// <summary>
	/// Same as the Vector3 overload, except that the Transform object itself is stored under
	/// "position" in place of a vector.
	/// </summary>
	public static string MoveTo(GameObject target, Transform position,
						float time = 1f,
						float speed = 0f,
						float delay = 0f,
						bool isLocal = true,
						iTween.LoopType loopType = iTween.LoopType.none,
						iTween.EaseType easeType = iTween.EaseType.linear,
						GameObject onStartTarget = null, string onStart = "",
						GameObject onUpdateTarget = null, string onUpdate = "",
						GameObject onCompleteTarget = null, string onComplete = "")
	{
		string id = target.name + "_MoveTo";
		Hashtable args = new Hashtable();
		{
			args["name"]		= id;
			// The Transform is passed as it is, not converted to a Vector3, so iTween receives the
			// reference and not a copied position.
			args["position"]	= position;
			args["islocal"]		= isLocal;
			if (speed == 0f)
				args["time"]	= time;
			else
				args["speed"]	= speed;
			if (delay > 0f)
				args["delay"]	= delay;
			args["looptype"]	= loopType;
			args["easetype"]	= easeType;
			if (onStart != string.Empty)
			{
				args["onstarttarget"]	= onStartTarget != null ? onStartTarget : target;
				args["onstart"]			= onStart;
			}
			if (onUpdate != string.Empty)
			{
				args["onupdatetarget"]	= onUpdateTarget != null ? onUpdateTarget : target;
				args["onupdate"]		= onUpdate;
			}
			if (onComplete != string.Empty)
			{
				args["oncompletetarget"] = onCompleteTarget != null ? onCompleteTarget : target;
				args["oncomplete"]		= onComplete;
			}
		}
		iTween.MoveTo(target, args);
		return id;
	}

	/// <summary>
	/// Rotates the target towards a Vector3 rotation under the same time, speed, delay, loop and
	/// callback rules as MoveTo, with isLocal again stored every time.
	/// </summary>
	public static string RotateTo(GameObject target, Vector3 rotation,
						float time = 1f,
						float speed = 0f,
						float delay = 0f,
						bool isLocal = true,
						iTween.LoopType loopType = iTween.LoopType.none,
						iTween.EaseType easeType = iTween.EaseType.linear,
						GameObject onStartTarget = null,	 string onStart = "",
						GameObject onUpdateTarget = null,	 string onUpdate = "",
						GameObject onCompleteTarget = null, string onComplete = "")
	{
		// Both RotateTo overloads share the "_RotateTo" suffix and so produce the same id for a
		// given object.
		string id = target.name + "_RotateTo";
		Hashtable args = new Hashtable();
		{
			args["name"]		= id;
			args["rotation"]	= rotation;
			args["islocal"]		= isLocal;
			if (speed == 0f)
				args["time"]	= time;
			else
				args["speed"]	= speed;
			if (delay > 0f)
				args["delay"]	= delay;
			args["looptype"]	= loopType;
			args["easetype"]	= easeType;
			if (onStart != string.Empty)
			{
				args["onstarttarget"]	= onStartTarget != null ? onStartTarget : target;
				args["onstart"]			= onStart;
			}
			if (onUpdate != string.Empty)
			{
				args["onupdatetarget"]	= onUpdateTarget != null ? onUpdateTarget : target;
				args["onupdate"]		= onUpdate;
			}
			if (onComplete != string.Empty)
			{
				args["oncompletetarget"] = onCompleteTarget != null ? onCompleteTarget : target;
				args["oncomplete"]		= onComplete;
			}
		}
		iTween.RotateTo(target, args);
		return id;
	}
	/// <summary>
	/// RotateTo with a Transform instead of a vector; the Transform reference is stored under
	/// "rotation" without conversion.
	/// </summary>
	public static string RotateTo(GameObject target, Transform rotation,
						float time = 1f,
						float speed = 0f,
						float delay = 0f,
						bool isLocal = true,
						iTween.LoopType loopType = iTween.LoopType.none,
						iTween.EaseType easeType = iTween.EaseType.linear,
						GameObject onStartTarget = null, string onStart = "",
						GameObject onUpdateTarget = null, string onUpdate = "",
						GameObject onCompleteTarget = null, string onComplete = "")
	{
		string id = target.name + "_RotateTo";
		Hashtable args = new Hashtable();
		{
			args["name"]		= id;
			args["rotation"]	= rotation;
			args["islocal"]		= isLocal;
			if (speed == 0f)
				args["time"]	= time;
			else
				args["speed"]	= speed;
			if (delay > 0f)
				args["delay"]	= delay;
			args["looptype"]	= loopType;
			args["easetype"]	= easeType;
			if (onStart != string.Empty)
			{
				args["onstarttarget"]	= onStartTarget != null ? onStartTarget : target;
				args["onstart"]			= onStart;
			}
			if (onUpdate != string.Empty)
			{
				args["onupdatetarget"]	= onUpdateTarget != null ? onUpdateTarget : target;
				args["onupdate"]		= onUpdate;
			}
			if (onComplete != string.Empty)
			{
				args["oncompletetarget"] = onCompleteTarget != null ? onCompleteTarget : target;
				args["oncomplete"]		= onComplete;
			}
		}
		iTween.RotateTo(target, args);
		return id;
	}

	/// <summary>
	/// Scales the target towards a Vector3 scale. Like MoveTo and RotateTo, it stores isLocal and
	/// picks speed over time when speed is nonzero.
	/// </summary>
	public static string ScaleTo(GameObject target, Vector3 scale,
						float time = 1f,
						float speed = 0f,
						float delay = 0f,
						bool isLocal = true,
						iTween.LoopType loopType = iTween.LoopType.none,
						iTween.EaseType easeType = iTween.EaseType.linear,
						GameObject onStartTarget = null,	 string onStart = "",
						GameObject onUpdateTarget = null,	 string onUpdate = "",
						GameObject onCompleteTarget = null, string onComplete = "")
	{
		string id = target.name + "_ScaleTo";
		Hashtable args = new Hashtable();
		{
			args["name"]		= id;
			args["scale"]		= scale;
			args["islocal"]		= isLocal;
			if (speed == 0f)
				args["time"]	= time;
			else
				args["speed"]	= speed;
			if (delay > 0f)
				args["delay"]	= delay;
			args["looptype"]	= loopType;
			args["easetype"]	= easeType;
			if (onStart != string.Empty)
			{
				args["onstarttarget"]	= onStartTarget != null ? onStartTarget : target;
				args["onstart"]			= onStart;
			}
			if (onUpdate != string.Empty)
			{
				args["onupdatetarget"]	= onUpdateTarget != null ? onUpdateTarget : target;
				args["onupdate"]		= onUpdate;
			}
			if (onComplete != string.Empty)
			{
				args["oncompletetarget"] = onCompleteTarget != null ? onCompleteTarget : target;
				args["oncomplete"]		= onComplete;
			}
		}
		iTween.ScaleTo(target, args);
		return id;
	}
	/// <summary>
	/// Uniform-scale shortcut that builds a vector with the same value on each axis and delegates.
	/// For example, scale 2 becomes (2, 2, 2). It returns the Vector3 overload's id,
	/// "&lt;name&gt;_ScaleTo".
	/// </summary>
	public static string ScaleTo(GameObject target, float scale,
						float time = 1f,
						float speed = 0f,
						float delay = 0f,
						bool isLocal = true,
						iTween.LoopType loopType = iTween.LoopType.none,
						iTween.EaseType easeType = iTween.EaseType.linear,
						GameObject onStartTarget = null,	 string onStart = "",
						GameObject onUpdateTarget = null,	 string onUpdate = "",
						GameObject onCompleteTarget = null, string onComplete = "")
	{
		// Every parameter is forwarded in order, so this overload keeps the same defaults as the
		// Vector3 overload.
		return ScaleTo (target, new Vector3(scale, scale, scale), time, speed, delay, isLocal, loopType, easeType, onStartTarget, onStart, onUpdateTarget, onUpdate, onCompleteTarget, onComplete);
	}
	/// <summary>
	/// ScaleTo with a Transform; the reference is stored under "scale" and the id matches the other
	/// ScaleTo overloads.
	/// </summary>
	public static string ScaleTo(GameObject target, Transform scale,
						float time = 1f,
						float speed = 0f,
						float delay = 0f,
						bool isLocal = true,
						iTween.LoopType loopType = iTween.LoopType.none,
						iTween.EaseType easeType = iTween.EaseType.linear,
						GameObject onStartTarget = null,	 string onStart = "",
						GameObject onUpdateTarget = null,	 string onUpdate = "",
						GameObject onCompleteTarget = null, string onComplete = "")
	{
		string id = target.name + "_ScaleTo";
		Hashtable args = new Hashtable();
		{
			args["name"]		= id;
			args["scale"]		= scale;
			args["islocal"]		= isLocal;
			if (speed == 0f)
				args["time"]	= time;
			else
				args["speed"]	= speed;
			if (delay > 0f)
				args["delay"]	= delay;
			args["looptype"]	= loopType;
			args["easetype"]	= easeType;
			if (onStart != string.Empty)
			{
				args["onstarttarget"]	= onStartTarget != null ? onStartTarget : target;
				args["onstart"]			= onStart;
			}
			if (onUpdate != string.Empty)
			{
				args["onupdatetarget"]	= onUpdateTarget != null ? onUpdateTarget : target;
				args["onupdate"]		= onUpdate;
			}
			if (onComplete != string.Empty)
			{
				args["oncompletetarget"] = onCompleteTarget != null ? onCompleteTarget : target;
				args["oncomplete"]		= onComplete;
			}
		}
		iTween.ScaleTo(target, args);
		return id;
	}

	/// <summary>
	/// Tweens a plain float from "from" to "to". Nothing on the target changes by itself here; the
	/// value is only passed on to the callbacks.
	/// </summary>
	public static string ValueTo(GameObject target, float from, float to,
						float time = 1f,
						float speed = 0f,
						float delay = 0f,
						iTween.LoopType loopType = iTween.LoopType.none,
						iTween.EaseType easeType = iTween.EaseType.linear,
						GameObject onStartTarget = null,	 string onStart = "",
						GameObject onUpdateTarget = null,	 string onUpdate = "",
						GameObject onCompleteTarget = null, string onComplete = "")
	{
		// All three ValueTo overloads share the "_ValueTo" suffix, so float, Vector2 and Vector3
		// value tweens on one object get the same id.
		string id = target.name + "_ValueTo";
		Hashtable args = new Hashtable();
		{
			args["name"]		= id;
			args["from"]		= from;
			args["to"]			= to;
			// As in the other methods, a nonzero speed replaces time, and a speed of 0 keeps the
			// time default of 1.
			if (speed == 0f)
				args["time"]	= time;
			else
				args["speed"]	= speed;
			if (delay > 0f)
				args["delay"]	= delay;
			args["looptype"]	= loopType;
			args["easetype"]	= easeType;
			// The callbacks are the only channel through which the caller sees the tweened value,
			// so a ValueTo with no onUpdate name leaves the caller no way to read it.
			if (onStart != string.Empty)
			{
				args["onstarttarget"]	= onStartTarget != null ? onStartTarget : target;
				args["onstart"]			= onStart;
			}
			if (onUpdate != string.Empty)
			{
				args["onupdatetarget"]	= onUpdateTarget != null ? onUpdateTarget : target;
				args["onupdate"]		= onUpdate;
			}
			if (onComplete != string.Empty)
			{
				args["oncompletetarget"] = onCompleteTarget != null ? onCompleteTarget : target;
				args["oncomplete"]		= onComplete;
			}
		}
		iTween.ValueTo(target, args);
		return id;
	}
	/// <summary>
	/// Vector2 version of ValueTo. The key layout matches the float overload exactly; only the
	/// types of from and to differ.
	/// </summary>
	public static string ValueTo(GameObject target, Vector2 from, Vector2 to,
						float time = 1f,
						float speed = 0f,
						float delay = 0f,
						iTween.LoopType loopType = iTween.LoopType.none,
						iTween.EaseType easeType = iTween.EaseType.linear,
						GameObject onStartTarget = null,	 string onStart = "",
						GameObject onUpdateTarget = null,	 string onUpdate = "",
						GameObject onCompleteTarget = null, string onComplete = "")
	{
		string id = target.name + "_ValueTo";
		Hashtable args = new Hashtable();
		{
			args["name"]		= id;
			args["from"]		= from;
			args["to"]			= to;
			if (speed == 0f)
				args["time"]	= time;
			else
				args["speed"]	= speed;
			if (delay > 0f)
				args["delay"]	= delay;
			args["looptype"]	= loopType;
			args["easetype"]	= easeType;
			if (onStart != string.Empty)
			{
				args["onstarttarget"]	= onStartTarget != null ? onStartTarget : target;
				args["onstart"]			= onStart;
			}
			if (onUpdate != string.Empty)
			{
				args["onupdatetarget"]	= onUpdateTarget != null ? onUpdateTarget : target;
				args["onupdate"]		= onUpdate;
			}
			if (onComplete != string.Empty)
			{
				args["oncompletetarget"] = onCompleteTarget != null ? onCompleteTarget : target;
				args["oncomplete"]		= onComplete;
			}
		}
		iTween.ValueTo(target, args);
		return id;
	}
	/// <summary>
	/// Vector3 version of ValueTo, built the same way as the float and Vector2 overloads.
	/// </summary>
	public static string ValueTo(GameObject target,
		Vector3 from, Vector3 to,
						float time = 1f,
						float speed = 0f,
						float delay = 0f,
						iTween.LoopType loopType = iTween.LoopType.none,
						iTween.EaseType easeType = iTween.EaseType.linear,
						GameObject onStartTarget = null,	 string onStart = "",
						GameObject onUpdateTarget = null,	 string onUpdate = "",
						GameObject onCompleteTarget = null, string onComplete = "")
	{
		string id = target.name + "_ValueTo";
		Hashtable args = new Hashtable();
		{
			args["name"]		= id;
			args["from"]		= from;
			args["to"]			= to;
			if (speed == 0f)
				args["time"]	= time;
			else
				args["speed"]	= speed;
			if (delay > 0f)
				args["delay"]	= delay;
			args["looptype"]	= loopType;
			args["easetype"]	= easeType;
			if (onStart != string.Empty)
			{
				args["onstarttarget"]	= onStartTarget != null ? onStartTarget : target;
				args["onstart"]			= onStart;
			}
			if (onUpdate != string.Empty)
			{
				args["onupdatetarget"]	= onUpdateTarget != null ? onUpdateTarget : target;
				args["onupdate"]		= onUpdate;
			}
			if (onComplete != string.Empty)
			{
				args["oncompletetarget"] = onCompleteTarget != null ? onCompleteTarget : target;
				args["oncomplete"]		= onComplete;
			}
		}
		iTween.ValueTo(target, args);
		return id;
	}

	/// <summary>
	/// Forwards straight to iTween.Stop for the whole object. It takes no name, so it is not
	/// limited to one id returned by these methods.
	/// </summary>
	public static void Stop(GameObject target)
	{
		iTween.Stop(target);
	}

	/// <summary>
	/// Forwards to iTween.StopByName. Passing an id returned by the methods above targets tweens
	/// stored under that name, which can be several when the same kind of tween was started more
	/// than once on the object.
	/// </summary>
	public static void StopByName(GameObject target, string name)
	{
		iTween.StopByName(target, name);
	}
}
