// The host's part: starts a scene like Unity does, runs its frames and turns typed lines into taps and keys.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public const string PrefsFile = "desk-baseball.prefs";
	/// <summary>イニング選択の選択肢(SetSelectInningIndexの番号順)</summary>
	internal static readonly int[] Innings = { 1, 3, 5, 9 };

	public static int Main(string[] _args)
	{
		string scene = _args.Length > 0 ? _args[0] : "TITLE", mode = _args.Length > 1 ? _args[1] : "SINGLE", innings = _args.Length > 2 ? _args[2] : "3";
		if (scene == "MAIN_GAME" && (!new[] { "SINGLE", "MULTI", "NETWORK", "TOURNAMENT" }.Contains(mode) || !Innings.Any(i => i.ToString() == innings)))
		{
			Console.Error.WriteLine("usage: MAIN_GAME [SINGLE|MULTI|NETWORK|TOURNAMENT] [1|3|5|9]");
			return 1;
		}
		Scenes.Boot(PrefsFile);
		if (scene == "MAIN_GAME") ChooseMatch(mode, int.Parse(innings));
		// Leading "net" lines: the device's network as the app starts.
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim().StartsWith("net ")) Command(line);
		UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
		for (; line != null; line = Console.ReadLine())
			if (line.Trim().Length > 0) Command(line);
		PlayerPrefs.Save();	// Unity writes the prefs when the app quits
		return 0;
	}

	/// <summary>What the mode buttons and the inning-select scene (not in this part of the game) would have stored.</summary>
	public static void ChooseMatch(string _mode, int _innings)
	{
		var mode = Enum.Parse<GameSaveData.MainGameMode>(_mode);
		GameSaveData.SetSelectMainGameMode(mode);
		GameSaveData.SetIsVsCpu(mode == GameSaveData.MainGameMode.SINGLE);
		GameSaveData.SetSelectInningIndex(Array.IndexOf(Innings, _innings));
	}

	/// <summary>One typed line: wait S, click OBJECT METHOD [ARG...], set OBJECT MEMBER VALUE, key KEY, tap X Y, net on|off, pause on|off, dump.</summary>
	public static void Command(string _line)
	{
		var w = _line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w[0])
		{
			case "wait": UnityHost.Run(Number(w[1])); break;
			case "click": Click(w[1], w[2], w.Skip(3).ToArray()); break;
			case "key": UnityHost.PressKey(Enum.Parse<KeyCode>(w[1])); UnityHost.Step(); break;
			case "tap": UnityHost.Tap(new Vector2(Number(w[1]), Number(w[2]))); UnityHost.Run(2 * UnityHost.FrameTime); break;
			case "net": UnityHost.Reachability = w[1] == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; break;
			case "set": Set(w[1], w[2], w[3]); break;
			case "pause": StateBaseClass.SetPauseLevel(w[1] == "on" ? StateBaseClass.PAUSE_LEVEL.GAME : StateBaseClass.PAUSE_LEVEL.NONE); break;
			case "dump": Dump(); break;
			default: UnityHost.Out.WriteLine("unknown command: " + _line); break;
		}
	}

	/// <summary>A button tap: the method called on the object of that name, as a 2D Toolkit button sends it.</summary>
	static void Click(string _object, string _method, string[] _arg)
	{
		var go = OnScreen("click", _object);
		if (go == null) return;
		foreach (var c in go.GetComponents<MonoBehaviour>())
		{
			var m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(x => x.Name == _method && x.GetParameters().Length >= _arg.Length)
				.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			if (m == null) continue;
			// Arguments left out: their default value (a callback: none).
			object[] args = m.GetParameters().Select((p, i) => i < _arg.Length ? Convert(_arg[i], p.ParameterType) : p.HasDefaultValue ? p.DefaultValue : null).ToArray();
			// An exception in a handler is logged and the game goes on, as in Unity.
			try
			{
				object ret = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
				if (m.ReturnType != typeof(void)) UnityHost.Out.WriteLine($"{_object}.{_method} -> {ret}");
			}
			catch (Exception e) { UnityHost.Out.WriteLine(e); }
			return;
		}
		UnityHost.Out.WriteLine($"click: {_object} has no {_method}");
	}

	/// <summary>The active object of that name; none: a note for the typed command.</summary>
	static GameObject OnScreen(string _command, string _object)
	{
		var go = UnityHost.AllObjects.FirstOrDefault(o => o.name == _object && o.activeInHierarchy);
		if (go == null) UnityHost.Out.WriteLine($"{_command}: no {_object} on screen");
		return go;
	}

	/// <summary>What an animation clip keys: a public field or property of the first component of the object that has it.</summary>
	static void Set(string _object, string _member, string _value)
	{
		var go = OnScreen("set", _object);
		if (go == null) return;
		foreach (var c in go.GetComponents<Component>())
		{
			var f = c.GetType().GetField(_member);
			var p = c.GetType().GetProperty(_member);
			if (f != null) f.SetValue(c, Convert(_value, f.FieldType));
			else if (p != null && p.CanWrite) p.SetValue(c, Convert(_value, p.PropertyType));
			else continue;
			return;
		}
		UnityHost.Out.WriteLine($"set: {_object} has no {_member}");
	}

	/// <summary>A typed argument; a Vector3 is typed x,y,z and a Color r,g,b,a.</summary>
	static object Convert(string _arg, Type _type) =>
		_arg == "null" ? null : _type.IsEnum ? Enum.Parse(_type, _arg)
		: _type == typeof(Vector3) ? new Vector3(Part(_arg, 0), Part(_arg, 1), Part(_arg, 2))
		: _type == typeof(Color) ? new Color(Part(_arg, 0), Part(_arg, 1), Part(_arg, 2), Part(_arg, 3))
		: System.Convert.ChangeType(_arg, _type, System.Globalization.CultureInfo.InvariantCulture);

	static float Part(string _arg, int _index) => Number(_arg.Split(',')[_index]);

	/// <summary>A typed number, read alike in every language (0.5, never 0,5).</summary>
	static float Number(string _arg) => float.Parse(_arg, System.Globalization.CultureInfo.InvariantCulture);

	/// <summary>What the screen shows: each active object, with its sprite, text, alpha or fill, then its local position and angles.</summary>
	public static void Dump()
	{
		foreach (var go in UnityHost.AllObjects.Where(o => o.transform.parent == null)) Dump(go.transform, 0);
	}

	static void Dump(Transform _t, int _depth)
	{
		if (!_t.gameObject.activeSelf) return;
		string show = "";
		foreach (var c in _t.gameObject.GetComponents<Component>())
			show += c switch
			{
				tk2dBaseSprite s => $" sprite={s.CurrentSprite?.name} alpha={s.color.a:0.##} built={s.BuiltColor} {s.BuiltScale}",
				tk2dTextMesh m => $" committed={m.CommittedColor} {m.CommittedScale}",
				TMP_Text t => $" text=\"{t.text?.Replace("\n", "\\n")}\"",
				Image i => $" fill={i.fillAmount:0.##} alpha={i.color.a:0.##}",
				RawImage r => $" image={r.texture?.name}",
				Text t => $" text=\"{t.text}\"",
				Renderer r => $" material={r.material?.name}",
				Camera cam => $" fov={cam.fieldOfView:0.#}",
				_ => "",
			};
		UnityHost.Out.WriteLine(new string(' ', 2 * _depth) + _t.name + show + $" pos={_t.localPosition} rot={_t.localEulerAngles}");
		foreach (Transform child in _t) Dump(child, _depth + 1);
	}
}
