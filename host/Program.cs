using System;

/// <summary>
/// Starts the game on the stand-in engine: builds a scene (stig, the default; range; car) and plays
/// it from typed input, one command a line (see README).
/// </summary>
public static class Program {
	public static void Main(string[] args) {
		Host host = new Host();
		host.Start(args.Length > 0 ? args[0] : "stig");
		host.Frame();
		Console.WriteLine(host.Status());
		string line;
		while (!host.quit && (line = Console.ReadLine()) != null) {
			host.Run(line);
		}
	}
}
