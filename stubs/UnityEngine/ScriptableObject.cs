// Stand-in for Unity's ScriptableObject: a plain data object made with CreateInstance (Awake/OnEnable called if it has them).
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			var so = (T)Activator.CreateInstance(typeof(T), true);
			Scene.Call(so, "Awake");
			Scene.Call(so, "OnEnable");
			return so;
		}
	}
}
