// Stand-in only (no vendor API): puts the ad-service stand-ins' static state (events, connection, listeners, spots, Tapjoy balance) back to app start, as a restart of the app would.
using System;
using System.Reflection;
using TapjoyUnity;

public static class AdServices
{
	/// For UnityHost.Reset and tests; the ranking server's records are kept (they live on the server).
	public static void Reset()
	{
		foreach (Type t in new[] { typeof(IMobileSdkAdsUnityPlugin), typeof(Maio), typeof(AppLovin), typeof(Tapjoy), typeof(TJPlacement) })
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (f.IsLiteral) continue;
				if (f.IsInitOnly) f.FieldType.GetMethod("Clear", Type.EmptyTypes)?.Invoke(f.GetValue(null), null);
				else f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			}
	}
}
