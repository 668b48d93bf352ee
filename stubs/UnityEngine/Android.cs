// Stand-in for Unity's UnityEngine.AndroidJavaObject/AndroidJavaClass (Unity can't run here): compile only; there is no Java VM, every call throws.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) => throw new NotSupportedException("No Java VM here: " + className);
		public void Call(string methodName, params object[] args) => throw new NotSupportedException(methodName);
		public T Call<T>(string methodName, params object[] args) => throw new NotSupportedException(methodName);
		public T Get<T>(string fieldName) => throw new NotSupportedException(fieldName);
		public T GetStatic<T>(string fieldName) => throw new NotSupportedException(fieldName);
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
