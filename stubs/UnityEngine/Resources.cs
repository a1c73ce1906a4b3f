// Stand-in for Unity's Resources: there are no asset files, so Load returns a blank placeholder of the asked type named after the path (the same one for the same path).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object
		{
			string key = typeof(T).FullName + ":" + path;
			Object asset;
			if (loaded.TryGetValue(key, out asset) && asset)
				return (T)asset;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (typeof(T) == typeof(GameObject))
			{
				asset = new GameObject(name);
			}
			else if (typeof(Component).IsAssignableFrom(typeof(T)))
			{
				var holder = new GameObject(name);
				MethodInfo add = typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(typeof(T));
				asset = (Object)add.Invoke(holder, null);
			}
			else
			{
				asset = (Object)Activator.CreateInstance(typeof(T), true);
				asset.name = name;
			}
			loaded[key] = asset;
			return (T)asset;
		}
	}
}
