// Stand-in for the iTween tween library as this project uses it (Unity can't run here): a tween is a component on its target, run in Update.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutQuad, easeOutCubic, easeInOutSine, easeOutExpo, easeOutBack }
	public enum LoopType { none, loop, pingPong }

	/// <summary>このプロジェクトのHashキー名</summary>
	public static class PARAM_LIST
	{
		public const string X = "x", Y = "y", Z = "z", TIME = "time", DELAY = "delay", IS_LOCAL = "islocal",
			EASE_TYPE = "easetype", LOOP_TYPE = "looptype", FROM = "from", TO = "to",
			CALL_UPDATE_METHOD = "onupdate", CALL_END_METHOD = "oncomplete", CALL_END_METHOD_TARGET = "oncompletetarget";
	}

	enum Kind { MoveTo, MoveAdd, RotateTo, ScaleTo, ShakeRotation, ValueTo }

	Kind kind;
	Hashtable args;
	float time, delay, wait, elapsed;
	EaseType ease;
	bool begun, running, reverse, done;
	float[] from, to;
	bool[] mask;

	public static Hashtable Hash(params object[] _args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < _args.Length; i += 2) table[((string)_args[i]).ToLower()] = _args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject _target, Hashtable _args) { Launch(_target, _args, Kind.MoveTo); }
	public static void MoveAdd(GameObject _target, Hashtable _args) { Launch(_target, _args, Kind.MoveAdd); }
	public static void RotateTo(GameObject _target, Hashtable _args) { Launch(_target, _args, Kind.RotateTo); }
	public static void ScaleTo(GameObject _target, Hashtable _args) { Launch(_target, _args, Kind.ScaleTo); }
	public static void ShakeRotation(GameObject _target, Hashtable _args) { Launch(_target, _args, Kind.ShakeRotation); }
	public static void ValueTo(GameObject _target, Hashtable _args) { Launch(_target, _args, Kind.ValueTo); }

	/// <summary>対象のトゥイーンを全て止める(値はその場のまま)</summary>
	public static void Stop(GameObject _target)
	{
		foreach (iTween tween in _target.GetComponents<iTween>()) if (!tween.done) tween.Finish();
	}

	static void Launch(GameObject _target, Hashtable _args, Kind _kind)
	{
		iTween tween = _target.AddComponent<iTween>();
		tween.kind = _kind;
		tween.args = _args;
		// Only time sets the duration here. Keys such as speed, which real iTween can use in place
		// of time, are ignored.
		tween.time = Num(_args, "time", 1f);
		tween.wait = tween.delay = Num(_args, "delay", 0f);
		tween.ease = _args["easetype"] is EaseType e ? e : EaseType.easeOutExpo;
	}

	static float Num(Hashtable _args, string _key, float _default)
	{
		return _args[_key] == null ? _default : Convert.ToSingle(_args[_key]);
	}

	void Update()
	{
		if (done) return;
		float dt = Time.deltaTime;
		if (!running)
		{
			wait -= dt;
			if (wait > 0f) return;
			dt = -wait;
			running = true;
			elapsed = 0f;
			if (!begun) Begin();
			if (done) return;
		}
		elapsed += dt;
		float p = time > 0f ? Math.Min(elapsed / time, 1f) : 1f;
		Apply(reverse ? 1f - p : p);
		if (p < 1f || done) return;
		LoopType loop = args["looptype"] is LoopType l ? l : LoopType.none;
		if (loop == LoopType.none) Finish();
		else
		{
			running = false;
			wait = delay;
			if (loop == LoopType.pingPong) reverse = !reverse;
		}
		Call("oncomplete", args["oncompleteparams"]);
	}

	/// <summary>開始: 同じ種類の動いているトゥイーンを置き換え、始点と終点を決めて onstart</summary>
	void Begin()
	{
		begun = true;
		if (kind != Kind.ValueTo)
			foreach (iTween other in GetComponents<iTween>())
				if (other != this && other.begun && !other.done && other.kind == kind) other.Finish();
		if (kind == Kind.ValueTo)
		{
			// ValueTo here only tweens single numbers, and Convert.ToSingle throws on anything
			// else. Real iTween also accepts Vector2, Vector3, Color and Rect for from and to.
			from = new float[] { Convert.ToSingle(args["from"]) };
			to = new float[] { Convert.ToSingle(args["to"]) };
		}
		else
		{
			Vector3 now = Read();
			from = new float[] { now.x, now.y, now.z };
			bool add = kind == Kind.MoveAdd, shake = kind == Kind.ShakeRotation;
			to = shake ? new float[3] : (float[])from.Clone();
			mask = new bool[3];
			object whole = kind == Kind.MoveTo ? args["position"] : null;
			float[] set = whole is Vector3 w ? new float[] { w.x, w.y, w.z } : new float[3];
			for (int i = 0; i < 3; i++)
			{
				object axis = args["xyz"[i].ToString()];
				if (axis == null && !(whole is Vector3)) continue;
				mask[i] = true;
				float v = axis != null ? Convert.ToSingle(axis) : set[i];
				to[i] = shake ? v : add ? from[i] + v : v;
			}
			if (kind == Kind.RotateTo || shake)
				for (int i = 0; i < 3; i++)
				{
					if (kind == Kind.RotateTo) to[i] = from[i] + (((to[i] - from[i]) % 360f + 540f) % 360f - 180f);
					mask[i] = true;
				}
		}
		Call("onstart", null);
	}

	void Apply(float _t)
	{
		float e = Ease(_t);
		float[] now = new float[from.Length];
		for (int i = 0; i < now.Length; i++)
		{
			if (kind == Kind.ShakeRotation)
				now[i] = _t >= 1f ? from[i] : from[i] + UnityEngine.Random.Range(-1f, 1f) * to[i] * (1f - _t);
			else
				now[i] = _t >= 1f ? to[i] : _t <= 0f ? from[i] : from[i] + (to[i] - from[i]) * e;
		}
		if (kind == Kind.ValueTo)
		{
			Call("onupdate", now[0]);
			return;
		}
		Vector3 cur = Read();
		Write(new Vector3(mask[0] ? now[0] : cur.x, mask[1] ? now[1] : cur.y, mask[2] ? now[2] : cur.z));
		Call("onupdate", null);
	}

	float Ease(float _t)
	{
		switch (ease)
		{
			case EaseType.easeOutQuad: return 1f - (1f - _t) * (1f - _t);
			case EaseType.easeOutCubic: return 1f + (_t - 1f) * (_t - 1f) * (_t - 1f);
			case EaseType.easeInOutSine: return (1f - MathF.Cos(MathF.PI * _t)) / 2f;
			case EaseType.easeOutExpo: return 1f - MathF.Pow(2f, -10f * _t);
			case EaseType.easeOutBack:
				float u = _t - 1f, s = 1.70158f;
				return u * u * ((s + 1f) * u + s) + 1f;
			default: return _t;
		}
	}

	bool Local { get { return args["islocal"] is bool b && b; } }

	Vector3 Read()
	{
		if (kind == Kind.ScaleTo) return transform.localScale;
		if (kind == Kind.RotateTo || kind == Kind.ShakeRotation) return transform.localEulerAngles;
		return Local ? transform.localPosition : transform.position;
	}

	void Write(Vector3 _v)
	{
		if (kind == Kind.ScaleTo) transform.localScale = _v;
		else if (kind == Kind.RotateTo || kind == Kind.ShakeRotation) transform.localEulerAngles = _v;
		else if (Local) transform.localPosition = _v;
		else transform.position = _v;
	}

	/// <summary>コールバック: メソッド名なら対象(既定は自分のGameObject)へSendMessage、デリゲートなら呼ぶ</summary>
	void Call(string _key, object _arg)
	{
		object callback = args[_key];
		if (callback is string name)
		{
			object given = args[_key + "target"];
			GameObject target = given == null ? gameObject : given as GameObject;
			if (target != null) target.SendMessage(name, _arg, SendMessageOptions.DontRequireReceiver);
		}
		else if (callback is Action<object> withArg) withArg(_arg);
		else if (callback is Action plain) plain();
	}

	void Finish()
	{
		done = true;
		Destroy(this);
	}
}
