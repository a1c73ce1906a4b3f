// Stand-in for Unity's JsonUtility: Unity's serialization rules (which fields, which types) over System.Text.Json for the text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
	// Fields: public ones and [SerializeField] non-public ones, base class first; not static, const, readonly or [NonSerialized].
	// Types: numbers, bool, string, enums (as numbers), Unity's structs (Vector2/3, Color, ...) by their public fields,
	// [Serializable] classes and structs, and one-level arrays and List<T> of those. Other fields are left out.
	// A null string is written as "", a null array or list as [], a null [Serializable] class as its default field values.
	public static class JsonUtility
	{
		const int MaxDepth = 10;

		public static string ToJson(object obj)
		{
			return ToJson(obj, false);
		}

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null)
				return "";
			var options = new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
			using (var stream = new MemoryStream())
			{
				using (var writer = new Utf8JsonWriter(stream, options))
					WriteObject(writer, obj, obj.GetType(), 0);
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		// Creates a T with its parameterless constructor (fields keep their initial values) and sets the fields the text has.
		public static T FromJson<T>(string json)
		{
			return (T)FromJson(json, typeof(T));
		}

		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json))
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			using (JsonDocument doc = Parse(json))
			{
				if (doc.RootElement.ValueKind != JsonValueKind.Object)
					throw new ArgumentException("JSON must represent an object type.");
				// A root type derived from UnityEngine.Object is constructed and filled here like
				// any other class, unlike Unity, which throws an ArgumentException when FromJson
				// is asked for a MonoBehaviour or ScriptableObject type.
				return ReadObject(doc.RootElement, type);
			}
		}

		static JsonDocument Parse(string json)
		{
			try
			{
				return JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true });
			}
			catch (JsonException e)
			{
				throw new ArgumentException("JSON parse error: " + e.Message, e);
			}
		}

		// ---- which fields and types ----

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		static FieldInfo[] SerializedFields(Type type)
		{
			lock (fieldCache)
			{
				FieldInfo[] cached;
				if (fieldCache.TryGetValue(type, out cached))
					return cached;
				var chain = new List<Type>();
				for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
					chain.Insert(0, t);
				var fields = new List<FieldInfo>();
				foreach (Type t in chain)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!IsSerializedField(f) || !IsSerializable(f.FieldType, true))
							continue;
						fields.Add(f);
					}
				}
				cached = fields.ToArray();
				fieldCache[type] = cached;
				return cached;
			}
		}

		static bool IsSerializable(Type type, bool allowCollection)
		{
			if (IsSimple(type) || IsUnityStruct(type))
				return true;
			Type element = ElementType(type);
			if (element != null)
				return allowCollection && IsSerializable(element, false);
			return IsCustom(type);
		}

		static bool IsSimple(Type type)
		{
			return type.IsPrimitive || type.IsEnum || type == typeof(string);
		}

		// Vector2, Vector3, Color, Quaternion, Rect, ...: written as their public fields.
		static bool IsUnityStruct(Type type)
		{
			return type.IsValueType && !type.IsPrimitive && !type.IsEnum && type.Namespace == "UnityEngine";
		}

		static bool IsCustom(Type type)
		{
			if (type.IsAbstract || type.IsInterface || type.IsGenericTypeDefinition || typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type))
				return false;
			return (type.Attributes & TypeAttributes.Serializable) != 0 && (type.IsClass || type.IsValueType);
		}

		// Public or [SerializeField], and not readonly or [NonSerialized].
		internal static bool IsSerializedField(FieldInfo f)
		{
			return !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
		}

		// An array or list that Unity serializes on a script: of the types above, or of object references.
		internal static bool IsSerializedCollection(Type type)
		{
			Type element = ElementType(type);
			return element != null && (IsSerializable(element, false) || typeof(Object).IsAssignableFrom(element));
		}

		static Type ElementType(Type type)
		{
			if (type.IsArray)
				return type.GetArrayRank() == 1 ? type.GetElementType() : null;
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return type.GetGenericArguments()[0];
			return null;
		}

		static FieldInfo[] StructFields(Type type)
		{
			return type.GetFields(BindingFlags.Instance | BindingFlags.Public);
		}

		// ---- writing ----

		static void WriteObject(Utf8JsonWriter writer, object obj, Type type, int depth)
		{
			writer.WriteStartObject();
			if (depth <= MaxDepth)
			{
				FieldInfo[] fields = IsUnityStruct(type) ? StructFields(type) : SerializedFields(type);
				foreach (FieldInfo f in fields)
				{
					writer.WritePropertyName(f.Name);
					WriteValue(writer, f.GetValue(obj), f.FieldType, depth + 1);
				}
			}
			writer.WriteEndObject();
		}

		static void WriteValue(Utf8JsonWriter writer, object value, Type type, int depth)
		{
			if (type == typeof(string))
			{
				writer.WriteStringValue((string)value ?? "");
			}
			else if (type == typeof(bool))
			{
				writer.WriteBooleanValue((bool)value);
			}
			else if (type.IsEnum)
			{
				writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
			}
			else if (type == typeof(float))
			{
				WriteFloat(writer, (float)value);
			}
			else if (type == typeof(double))
			{
				double d = (double)value;
				if (double.IsNaN(d) || double.IsInfinity(d))
					writer.WriteStringValue(d.ToString(CultureInfo.InvariantCulture));
				else
					writer.WriteNumberValue(d);
			}
			else if (type == typeof(ulong))
			{
				writer.WriteNumberValue((ulong)value);
			}
			else if (type.IsPrimitive)
			{
				writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
			}
			else if (ElementType(type) != null)
			{
				Type element = ElementType(type);
				writer.WriteStartArray();
				if (value != null)
					foreach (object item in (IEnumerable)value)
						WriteValue(writer, item, element, depth);
				writer.WriteEndArray();
			}
			else
			{
				if (value == null)
					value = NewDefault(type);
				WriteObject(writer, value, type, depth);
			}
		}

		static void WriteFloat(Utf8JsonWriter writer, float f)
		{
			if (float.IsNaN(f) || float.IsInfinity(f))
			{
				writer.WriteStringValue(f.ToString(CultureInfo.InvariantCulture));
				return;
			}
			// Shortest text that reads back as the same float.
			string text = f.ToString("R", CultureInfo.InvariantCulture);
			writer.WriteNumberValue(double.Parse(text, CultureInfo.InvariantCulture));
		}

		// ---- reading ----

		static object ReadObject(JsonElement json, Type type)
		{
			object obj = Construct(type);
			Populate(json, obj);
			return obj;
		}

		static void Populate(JsonElement json, object obj)
		{
			Type type = obj.GetType();
			FieldInfo[] fields = IsUnityStruct(type) ? StructFields(type) : SerializedFields(type);
			foreach (FieldInfo f in fields)
			{
				JsonElement value;
				if (!json.TryGetProperty(f.Name, out value) || value.ValueKind == JsonValueKind.Null)
					continue;
				object read;
				if (TryRead(value, f.FieldType, out read))
					f.SetValue(obj, read);
			}
		}

		static bool TryRead(JsonElement json, Type type, out object result)
		{
			result = null;
			if (type == typeof(string))
			{
				result = json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText();
				return true;
			}
			if (type == typeof(bool))
			{
				if (json.ValueKind == JsonValueKind.True || json.ValueKind == JsonValueKind.False)
					result = json.GetBoolean();
				else if (json.ValueKind == JsonValueKind.Number)
					result = json.GetDouble() != 0;
				return result != null;
			}
			if (type.IsEnum)
			{
				if (json.ValueKind == JsonValueKind.Number)
					result = Enum.ToObject(type, (long)json.GetDouble());
				else if (json.ValueKind == JsonValueKind.String && Enum.IsDefined(type, json.GetString()))
					result = Enum.Parse(type, json.GetString());
				return result != null;
			}
			if (type.IsPrimitive)
			{
				double number;
				if (json.ValueKind == JsonValueKind.Number)
					number = json.GetDouble();
				else if (json.ValueKind != JsonValueKind.String || !double.TryParse(json.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
					return false;
				if (type == typeof(float) || type == typeof(double))
					result = Convert.ChangeType(number, type, CultureInfo.InvariantCulture);
				else if (type == typeof(long) && json.ValueKind == JsonValueKind.Number && json.TryGetInt64(out long l))
					result = l;
				else if (type == typeof(ulong) && json.ValueKind == JsonValueKind.Number && json.TryGetUInt64(out ulong ul))
					result = ul;
				else if (type == typeof(char))
					result = (char)(long)number;
				else
					result = Convert.ChangeType((long)number, type, CultureInfo.InvariantCulture);
				return true;
			}
			Type element = ElementType(type);
			if (element != null)
			{
				if (json.ValueKind != JsonValueKind.Array)
					return false;
				var items = new List<object>();
				foreach (JsonElement item in json.EnumerateArray())
				{
					object read;
					items.Add(TryRead(item, element, out read) ? read : DefaultOf(element));
				}
				if (type.IsArray)
				{
					Array array = Array.CreateInstance(element, items.Count);
					for (int i = 0; i < items.Count; i++)
						array.SetValue(items[i], i);
					result = array;
				}
				else
				{
					var list = (IList)Activator.CreateInstance(type);
					foreach (object item in items)
						list.Add(item);
					result = list;
				}
				return true;
			}
			if (json.ValueKind != JsonValueKind.Object)
				return false;
			result = ReadObject(json, type);
			return true;
		}

		// The parameterless constructor when there is one (private too), else an object with all fields at their defaults.
		static object Construct(Type type)
		{
			if (type.IsValueType)
				return Activator.CreateInstance(type);
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (ctor != null)
				return ctor.Invoke(null);
			return FormatterServices.GetUninitializedObject(type);
		}

		static object NewDefault(Type type)
		{
			return type.IsValueType ? Activator.CreateInstance(type) : FormatterServices.GetUninitializedObject(type);
		}

		static object DefaultOf(Type type)
		{
			if (type == typeof(string))
				return "";
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		}
	}
}
