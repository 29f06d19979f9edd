// Stand-in for the Unity engine's Android Java bridge: calls do nothing; they return a blank Java object where one is asked for, an empty string where a string is, else the default value.
// The push plug-in's GetRegistrationId answers the device's push registration ID: one per device (its PlayerPrefs file), the same at each start.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }
		static T Blank<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("") : typeof(T) == typeof(string) ? (T)(object)"" : default(T); }
		static string RegistrationId() { return "APA91b" + Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Path.GetFullPath(Engine.PlayerPrefsPath)))); }
		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return Blank<T>(); }
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return methodName == "GetRegistrationId" && typeof(T) == typeof(string) ? (T)(object)RegistrationId() : Blank<T>(); }
		public T GetStatic<T>(string fieldName) { return Blank<T>(); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
