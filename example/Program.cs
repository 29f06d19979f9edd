// The start: does the host's part (scenes, frames, input) and reads commands from standard input.
using System;
using System.Linq;

public static class Program
{
	public static void Main(string[] args)
	{
		int server = Array.IndexOf(args, "--server");
		GooglePlayGames.PlayGamesPlatform.SignInFails = args.Contains("--no-play-games");
		Host.Start(!args.Contains("--offline"), server >= 0 ? args[server + 1] : "127.0.0.1:5080");
		string line;
		while ((line = Console.ReadLine()) != null && Host.Execute(line, Console.Out)) { }
	}
}
