using System;
using System.IO;

/// <summary>
/// Starts the game and reads commands from standard input, one a line. The save folder is the
/// first argument, else RUNNER_SAVE_FOLDER, else "save" in the working folder; the second
/// argument, when given, seeds Random so a session can be played again.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		string folder = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("RUNNER_SAVE_FOLDER");
		if (string.IsNullOrEmpty(folder)) {
			folder = Path.Combine(Environment.CurrentDirectory, "save");
		}
		int seed = args.Length > 1 ? int.Parse(args[1]) : Environment.TickCount;
		Host host = new Host(folder, seed);
		string line;
		while ((line = Console.ReadLine()) != null) {
			// A script's error is printed and the game goes on, as in the engine's console.
			try {
				string answer = host.Run(line);
				if (answer != string.Empty) {
					Console.WriteLine(answer);
				}
			} catch (Exception e) {
				Console.WriteLine(e);
			}
		}
	}
}
