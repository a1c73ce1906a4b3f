// The console host (stand-in for the Unity player): reads commands, one a line, from a file given as argument or from stdin.
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
		var host = new Host();
		string line;
		while (!host.quit && (line = input.ReadLine()) != null)
			host.Run(line);
		return 0;
	}
}
