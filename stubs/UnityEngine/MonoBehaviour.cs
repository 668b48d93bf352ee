// Stand-in for Unity's UnityEngine.MonoBehaviour, coroutines and yield instructions (Unity can't run here).
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, deferred;

		public void Invoke(string methodName, float time) => UnityHost.AddInvoke(this, methodName, time);
		public void CancelInvoke() => UnityHost.invokes.RemoveAll(i => i.target == this);

		public Coroutine StartCoroutine(IEnumerator routine) => UnityHost.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		/// Starts the IEnumerator method of that name (any visibility); StopCoroutine(methodName) stops it.
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var mi = UnityHost.Method(GetType(), methodName, value);
			if (mi == null) { Debug.LogError($"Coroutine '{methodName}' couldn't be started!"); return null; }
			var e = (IEnumerator)UnityHost.Call(this, mi, mi.GetParameters().Length == 1 ? new[] { value } : null);
			return UnityHost.StartCoroutine(this, e, methodName);
		}
		public void StopCoroutine(string methodName) => UnityHost.StopCoroutines(c => c.owner == this && c.byName == methodName);
		public void StopAllCoroutines() => UnityHost.StopCoroutines(c => c.owner == this);
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// A running coroutine: a stack of enumerators (nested ones on top) and what it waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string byName;
		internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal bool done, atEndOfFrame;
		internal int frame;
		internal double time;
		internal Coroutine waitFor;
	}
}
