// Stand-in for Unity's Material: a name, a shader name and the property values set on it (floats, colors, textures, offsets, scales).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public Material() { }

		// A blank material with that name.
		public Material(string name)
		{
			// Unity's obsolete string constructor takes shader source, not a name.
			this.name = name;
		}

		public Material(Material source)
		{
			shaderName = source.shaderName;
			name = source.name;
			values = new Dictionary<string, object>(source.values);
		}

		public string shaderName { get; set; } = "Standard";

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public void SetFloat(string name, float value) { Set(name, value); }

		public void SetColor(string name, Color value) { Set(name, value); }
		public Color GetColor(string name) { return Get(name, new Color(1f, 1f, 1f, 1f)); }

		public void SetTexture(string name, Texture value) { Set(name, value); }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }

		public void SetTextureOffset(string name, Vector2 value) { Set(name + "_ST.offset", value); }

		public void SetTextureScale(string name, Vector2 value) { Set(name + "_ST.scale", value); }

		void Set(string name, object value)
		{
			values[name] = value;
		}

		T Get<T>(string name, T fallback)
		{
			object v;
			return values.TryGetValue(name, out v) && v is T ? (T)v : fallback;
		}
	}
}
