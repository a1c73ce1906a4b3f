/*
 * Saves and loads objects four ways: JSON strings in PlayerPrefs keyed by path, byte arrays via
 * BinaryFormatter through a temporary file, and XML or BinaryFormatter files under
 * Application.persistentDataPath. The file methods join that folder and the path with no
 * separator, so paths are expected to start with one. The file loaders log an error and return the
 * default when the file is missing.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


public static class Serializator
{
	public static void SerializeJSON(object o, string path)
	{
		PlayerPrefs.SetString(path, JsonUtility.ToJson(o, false));
	}
	
	public static T DeserializeJSON<T>(string path)
	{
		// A missing key yields default(T), which is null for reference types.
		if (PlayerPrefs.HasKey (path))
			return JsonUtility.FromJson<T> (PlayerPrefs.GetString (path));
		else
			return default(T);
	}
	
	public static T DeserializeJSON<T>(TextAsset text)
	{
		return JsonUtility.FromJson<T>(text.text);
	}
	static string appPath { get { return Application.persistentDataPath; } }
	
	// Save object to byte array
	public static byte[] SerializeToByteArray(object target)
	{
		// The object is written to a randomly named file in the data folder and read back; finally
		// deletes that file even if serialization throws.
		string tempPath = appPath + "/" + Path.GetRandomFileName();
		FileStream stream = File.Create(tempPath);
		try
		{
			BinaryFormatter serializer = new BinaryFormatter();	
			serializer.Serialize(stream, target);
			stream.Close();
			
			return File.ReadAllBytes(tempPath);
		}
		finally
		{
			stream.Close();
			File.Delete(tempPath);
		}
	}

	// Load from byte array
	public static T DeSerializeFromByteArray<T>(byte[] byteArray)
	{
		// An empty array returns default(T) without touching disk; a deserialization failure is
		// logged and also yields default(T).
		if (byteArray.Length > 0)
		{
			string tempPath = appPath + "/" + Path.GetRandomFileName();
			File.WriteAllBytes(tempPath, byteArray);

			FileStream stream = File.OpenRead(tempPath);
			BinaryFormatter serializer = new BinaryFormatter();
			T target = default(T);
			try{
			target = (T)serializer.Deserialize(stream);
			}catch(Exception e){
				Debug.Log(string.Format("{0}", e.Message));
			}
			stream.Close();
			
			File.Delete(tempPath);
			
			return target;
		}
		return default(T);
	}
	
	public static bool FileExists (string path)
	{
		return File.Exists (appPath + path);
	}
	
	public static void SerializeXml<T> (object obj, string path)
	{
		path += ".xml";
		// The serializer is built for T rather than obj's runtime type, so obj is written as a T.
		XmlSerializer ser = new XmlSerializer (typeof(T));
		using (FileStream fs = new FileStream (appPath + path, FileMode.Create)) {
			ser.Serialize (fs, obj);
		}
		
	}
	
	public static T DeserizlizeXml<T> (string path)
	{
		path += ".xml";
		XmlSerializer ser = new XmlSerializer (typeof(T));
		string fullPath = appPath + path;
		if (File.Exists (fullPath)) {
			using (FileStream fs = new FileStream (fullPath, FileMode.Open)) {
				XmlReaderSettings settings = new XmlReaderSettings ();
				// With no resolver, external resources referenced by the XML are not fetched.
				settings.XmlResolver = null;
				using (XmlReader reader = XmlReader.Create (fs, settings)) {
					return (T)ser.Deserialize (reader);
				}
			}
		}
		Debug.LogError (string.Format("Error deserializing {1} object. File not found at path: {0}", fullPath, typeof(T).Name));
		return default(T);
		
	}
	
	public static void SerializeBinary(object obj, string path)
	{
		// Binary files get a .dat suffix, matching what DeserializeBinary appends.
		path += ".dat";
		using (FileStream fs = new FileStream (Application.persistentDataPath + path, FileMode.Create)) {
			BinaryFormatter f = new BinaryFormatter ();
			f.Serialize (fs, obj);
		}
	}
	
	public static T DeserializeBinary<T> (string path)
	{
		path += ".dat";
		string fullPath = appPath + path;
		if (File.Exists (fullPath)) {
			using (FileStream fs = new FileStream (fullPath, FileMode.Open)) {
				BinaryFormatter f = new BinaryFormatter ();
				return (T)f.Deserialize (fs);
			}
		}
		Debug.LogError (string.Format("Error deserializing {1} object. File not found at path: {0}", fullPath, typeof(T).Name));
		return default(T);
	}
}
