// Stand-in for Unity's AndroidJavaObject/AndroidJavaClass: there is no Java here; every call is written to the log.
// An android.content.Intent describes itself by its action, type and extras, so a logged startActivity shows the whole share intent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		static readonly Dictionary<string, string> knownStatics = new Dictionary<string, string>
		{
			{ "android.content.Intent.ACTION_SEND", "android.intent.action.SEND" },
			{ "android.content.Intent.ACTION_VIEW", "android.intent.action.VIEW" },
			{ "android.content.Intent.EXTRA_STREAM", "android.intent.extra.STREAM" },
			{ "android.content.Intent.EXTRA_TEXT", "android.intent.extra.TEXT" },
			{ "android.content.Intent.EXTRA_SUBJECT", "android.intent.extra.SUBJECT" },
		};

		readonly string description;
		string action;
		string mimeType;
		readonly List<KeyValuePair<string, object>> extras = new List<KeyValuePair<string, object>>();

		public AndroidJavaObject(string className, params object[] args)
			: this(className, "new " + className + "(" + Args(args) + ")")
		{
			Debug.Log("[android] " + description);
		}

		// An object or class that was not constructed by the game (a class, a static field, a call's result).
		internal AndroidJavaObject(string className, string description)
		{
			this.className = className;
			this.description = description;
		}

		public string className { get; }

		public void Call(string methodName, params object[] args)
		{
			Record(methodName, args);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			string call = Record(methodName, args);
			return Result<ReturnType>(call);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			string call = Record(methodName, args);
			return Result<ReturnType>(call);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			string field = className + "." + fieldName;
			if (typeof(FieldType) == typeof(string))
			{
				string value;
				return (FieldType)(object)(knownStatics.TryGetValue(field, out value) ? value : field);
			}
			return Result<FieldType>(field);
		}

		public override string ToString()
		{
			if (className != "android.content.Intent")
				return description;
			return "Intent { action=" + (action ?? "none") + ", type=" + (mimeType ?? "none") + ", extras={"
				+ string.Join(", ", extras.Select(e => e.Key + "=" + Arg(e.Value)).ToArray()) + "} }";
		}

		string Record(string methodName, object[] args)
		{
			args = args ?? new object[0];
			if (methodName == "setAction" && args.Length > 0)
				action = Convert.ToString(args[0]);
			else if (methodName == "setType" && args.Length > 0)
				mimeType = Convert.ToString(args[0]);
			else if (methodName == "putExtra" && args.Length > 1)
				extras.Add(new KeyValuePair<string, object>(Convert.ToString(args[0]), args[1]));
			string call = methodName + "(" + Args(args) + ")";
			Debug.Log("[android] " + description + "." + call);
			return description + "." + call;
		}

		// What a call or field gives back: a Java object named after it, or the default of a plain type.
		static T Result<T>(string source)
		{
			if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
				return (T)(object)new AndroidJavaObject(source, source);
			return default(T);
		}

		static string Args(object[] args)
		{
			return args == null ? "" : string.Join(", ", args.Select(Arg).ToArray());
		}

		static string Arg(object value)
		{
			if (value == null)
				return "null";
			if (value is string)
				return "\"" + value + "\"";
			return value.ToString();
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, className) { }
	}
}
