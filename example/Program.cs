// The start: does the host's part (scenes, frames, input) and reads commands from standard input.
using System;
using System.Linq;

public static class Program
{
	public static void Main(string[] args)
	{
		Host.Start(!args.Contains("--offline"));
		string line;
		while ((line = Console.ReadLine()) != null && Host.Execute(line, Console.Out)) { }
	}
}
