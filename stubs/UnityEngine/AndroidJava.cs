// Stand-in for Unity's bridge to Java on Android (AndroidJavaClass, AndroidJavaObject), not the
// bridge itself: a Java class name is looked up among the stand-ins in stubs/Android, whose
// methods carry the Java method names, and calls go to them by name.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal readonly object instance;
		internal readonly Type javaClass;

		internal AndroidJavaObject(object instance, Type javaClass) { this.instance = instance; this.javaClass = javaClass; }

		internal static Type FindClass(string className)
		{
			Type t = typeof(AndroidJavaObject).Assembly.GetType(className);
			if (t == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
			return t;
		}

		object Invoke(string methodName, object[] args)
		{
			BindingFlags flags = BindingFlags.Public | (instance == null ? BindingFlags.Static : BindingFlags.Instance);
			MethodInfo m = javaClass.GetMethod(methodName, flags);
			if (m == null) throw new Exception("java.lang.NoSuchMethodError: " + javaClass.FullName + "." + methodName);
			return m.Invoke(instance, args);
		}

		public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return (T)Invoke(methodName, args); }

		public T GetStatic<T>(string fieldName)
		{
			FieldInfo f = javaClass.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
			if (f == null) throw new Exception("java.lang.NoSuchFieldError: " + fieldName);
			object value = f.GetValue(null);
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)(value == null ? null : new AndroidJavaObject(value, value.GetType()));
			return (T)value;
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(null, FindClass(className)) { }
	}
}
