/*
 * Stand-in for the game's Android activity, reached through Unity's AndroidJavaClass and
 * AndroidJavaObject (not rebuilt): there is no Java side, so each call only prints its method's name
 * ("Android: Move"); it answers nothing and calls nothing back (no ads, no privacy page, no
 * customer service, no channel).
 */
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public void Call(string methodName, params object[] args) => Debug.Log("Android: " + methodName);

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
		}

		// Only currentActivity is asked for.
		public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() => new T();
	}
}
