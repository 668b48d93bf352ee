// The host's part: starts a scene like Unity does, runs its frames and turns typed lines into taps and keys.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public const string PrefsFile = "desk-baseball.prefs";

	public static int Main(string[] _args)
	{
		string scene = _args.Length > 0 ? _args[0] : "TITLE";
		Scenes.Boot(PrefsFile);
		if (scene == "MAIN_GAME") ChooseMatch(_args.Length > 1 ? _args[1] : "SINGLE", _args.Length > 2 ? int.Parse(_args[2]) : 3);
		UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
		string line;
		while ((line = Console.ReadLine()) != null)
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
		GameSaveData.SetSelectInningIndex(Array.IndexOf(new[] { 1, 3, 5, 9 }, _innings));
	}

	/// <summary>One typed line: wait S, click OBJECT METHOD [ARG...], key KEY, tap X Y, net on|off, dump.</summary>
	public static void Command(string _line)
	{
		var w = _line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w[0])
		{
			case "wait": UnityHost.Run(float.Parse(w[1])); break;
			case "click": Click(w[1], w[2], w.Skip(3).ToArray()); break;
			case "key": UnityHost.PressKey(Enum.Parse<KeyCode>(w[1])); UnityHost.Step(); break;
			case "tap": UnityHost.Tap(new Vector2(float.Parse(w[1]), float.Parse(w[2]))); UnityHost.Run(2 * UnityHost.FrameTime); break;
			case "net": UnityHost.Reachability = w[1] == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; break;
			case "dump": Dump(); break;
			default: UnityHost.Out.WriteLine("unknown command: " + _line); break;
		}
	}

	/// <summary>A button tap: the method called on the object of that name, as a 2D Toolkit button sends it.</summary>
	static void Click(string _object, string _method, string[] _arg)
	{
		var go = UnityHost.AllObjects.FirstOrDefault(o => o.name == _object && o.activeInHierarchy);
		if (go == null) { UnityHost.Out.WriteLine($"click: no {_object} on screen"); return; }
		foreach (var c in go.GetComponents<MonoBehaviour>())
		{
			var m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(x => x.Name == _method && x.GetParameters().Length >= _arg.Length)
				.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			if (m == null) continue;
			// Arguments left out: their default value (a callback: none).
			object[] args = m.GetParameters().Select((p, i) => i < _arg.Length ? Convert(_arg[i], p.ParameterType) : p.HasDefaultValue ? p.DefaultValue : null).ToArray();
			object ret = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
			if (m.ReturnType != typeof(void)) UnityHost.Out.WriteLine($"{_object}.{_method} -> {ret}");
			return;
		}
		UnityHost.Out.WriteLine($"click: {_object} has no {_method}");
	}

	static object Convert(string _arg, Type _type) =>
		_arg == "null" ? null : _type.IsEnum ? Enum.Parse(_type, _arg) : System.Convert.ChangeType(_arg, _type, System.Globalization.CultureInfo.InvariantCulture);

	/// <summary>What the screen shows: each active object, with its sprite, text, alpha or fill.</summary>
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
				tk2dBaseSprite s => $" sprite={s.CurrentSprite?.name} alpha={s.color.a:0.##}",
				TMP_Text t => $" text=\"{t.text?.Replace("\n", "\\n")}\"",
				Image i => $" fill={i.fillAmount:0.##} alpha={i.color.a:0.##}",
				RawImage r => $" image={r.texture?.name}",
				Text t => $" text=\"{t.text}\"",
				Renderer r => $" material={r.material?.name}",
				Camera cam => $" fov={cam.fieldOfView:0.#}",
				_ => "",
			};
		UnityHost.Out.WriteLine(new string(' ', 2 * _depth) + _t.name + show);
		foreach (Transform child in _t) Dump(child, _depth + 1);
	}
}
