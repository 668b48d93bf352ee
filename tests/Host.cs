// Test helper: boots the example's scenes on the engine stand-in, in-memory prefs, output captured.
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Host
{
	public static StringWriter Log;

	/// <summary>Boots the engine stand-in (prefs from that file, none = a first launch; the network on or off) and loads the scene, as the example does.</summary>
	public static void Start(string _scene, string _mode = "SINGLE", int _innings = 3, string _prefsFile = null, bool _online = true)
	{
		Scenes.Boot(_prefsFile);
		Log = new StringWriter();
		UnityHost.Out = Log;
		StateBaseClass.SetPauseLevel(StateBaseClass.PAUSE_LEVEL.NONE);
		if (_scene == "MAIN_GAME") Program.ChooseMatch(_mode, _innings);
		if (!_online) UnityHost.Reachability = NetworkReachability.NotReachable;
		UnityEngine.SceneManagement.SceneManager.LoadScene(_scene);
	}

	/// <summary>Typed lines, as the example reads them.</summary>
	public static void Do(params string[] _lines)
	{
		foreach (var line in _lines) Program.Command(line);
	}

	public static GameObject Find(string _name) => System.Linq.Enumerable.FirstOrDefault(UnityHost.AllObjects, o => o.name == _name);
	public static T Get<T>() where T : Object => Object.FindObjectOfType<T>();
	public static T Field<T>(object _target, string _name) => (T)_target.GetType().GetField(_name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(_target);
}
