using System.Collections.Generic;
using UnityEngine;

public static class MySQL
{
	public static void SendReport(string report, int type) { throw new System.NotImplementedException(); }
}
