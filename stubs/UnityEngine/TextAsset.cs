// Stand-in for Unity's TextAsset: a named piece of text (the host makes it from a file's contents).
namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string content;

		public TextAsset(string text) { content = text ?? ""; }

		public string text { get { return content; } }

		public override string ToString() { return content; }
	}
}
