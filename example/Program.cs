// The start: registers the levels, loads "Loading" and plays the typed commands read from standard input.
using System;

public static class Program
{
	public static void Main()
	{
		Levels.Register();
		Host host = new Host();
		string line;
		while ((line = Console.ReadLine()) != null && host.Run(line)) { }
		host.End();
	}
}
