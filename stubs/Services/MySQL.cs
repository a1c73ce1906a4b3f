// Stand-in for the game's report server: a report is written to the log and appended, with its type, to <persistentDataPath>/reports.txt.
using System;
using System.IO;
using UnityEngine;

public static class MySQL
{
	public static void SendReport(string report, int type)
	{
		string oneLine = (report ?? "").Replace("\r", "\\r").Replace("\n", "\\n");
		Debug.Log("[report] type " + type + ": " + oneLine);
		string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\ttype " + type + "\t" + oneLine + Environment.NewLine;
		File.AppendAllText(Path.Combine(Application.persistentDataPath, "reports.txt"), line);
	}
}
