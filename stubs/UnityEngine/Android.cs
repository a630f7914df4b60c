// Stand-in for the phone's Java side (AndroidJavaObject, AndroidJavaClass): every call is recorded
// in Host.JavaCalls, and a call that returns a value answers what the device would with no such
// service (null), so the scripts' own fallbacks run.
using System;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		private readonly string className_;
		public AndroidJavaObject(string className, params object[] args) { className_ = className; }

		public void Call(string methodName, params object[] args)
		{
			Host.JavaCalls.Add(methodName + "(" + string.Join(",", (args ?? new object[0]).Select(a => a?.ToString())) + ")");
		}
		public T Call<T>(string methodName, params object[] args)
		{
			Call(methodName, args);
			return default(T);
		}
		public T GetStatic<T>(string fieldName)
		{
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className_ + "." + fieldName) : default(T);
		}
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
