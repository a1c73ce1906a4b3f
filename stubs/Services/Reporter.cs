using System.Collections.Generic;
using UnityEngine;

public static class Reporter
{
	public static void SendFPSReport() { throw new System.NotImplementedException(); }
	public static void SendSessionReport(int gems, int distance, int sessions, int time) { throw new System.NotImplementedException(); }
}
