// Entry point: sets the game up, then runs the commands read from standard input, one a line.
using System;

public static class Program
{
	public static void Main(string[] args)
	{
		string save = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--save")
			{
				save = args[i + 1];
			}
		}
		if (string.IsNullOrEmpty(save))
		{
			save = "save";
		}
		HostApp.Setup(save);
		string line;
		while (!HostApp.QuitRequested && (line = Console.In.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0)
			{
				continue;
			}
			Console.Out.WriteLine("> " + line);
			string output = HostApp.Execute(line);
			if (!string.IsNullOrEmpty(output))
			{
				Console.Out.WriteLine(output);
			}
		}
	}
}
