// Stands in for part of the Unity engine: AndroidJavaObject / AndroidJavaClass. Not a Java bridge but a
// plain device stand-in answering the calls the scripts make (current activity, its content resolver,
// Settings.Secure.getString(resolver, "android_id")).
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal readonly string _className;

		public AndroidJavaObject(string className) { _className = className; }

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			if (_className == "android.app.Activity" && methodName == "getContentResolver")
				return (ReturnType)(object)new AndroidJavaObject("android.content.ContentResolver");
			throw new NotSupportedException("device stand-in: " + _className + "." + methodName);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		/// <summary>The device's Settings.Secure.ANDROID_ID: 16 lower-case hex digits. The host may set it.</summary>
		public static string androidId = "3f9c2a71d04e8b56";

		public AndroidJavaClass(string className) : base(className) { }

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			if (_className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
				return (FieldType)(object)new AndroidJavaObject("android.app.Activity");
			throw new NotSupportedException("device stand-in: " + _className + "." + fieldName);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			if (_className == "android.provider.Settings$Secure" && methodName == "getString"
				&& args.Length == 2 && args[0] is AndroidJavaObject resolver && resolver._className == "android.content.ContentResolver")
				return (ReturnType)(object)((string)args[1] == "android_id" ? androidId : null);
			throw new NotSupportedException("device stand-in: " + _className + "." + methodName);
		}
	}
}
