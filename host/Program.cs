using System;
using UnityEngine;

// The Unity player's part: builds the scenes, loads the first one, then runs the commands read from
// standard input.
public static class Program
{
	public static void Main(string[] args)
	{
		HostCommands.RealTime = true;
		HostCommands.Start();
		HostCommands.Run(Console.In, Console.Out);
	}
}
