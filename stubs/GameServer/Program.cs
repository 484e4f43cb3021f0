// Stand-in for the game's web server: the command line start (--port N, default 8085; --data DIR,
// default the shipped data folder).
using System;
using System.IO;
using System.Threading;

static class Program
{
	static void Main(string[] args)
	{
		int port = 8085;
		string dataDir = GameServer.DefaultDataDir;
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--port")
				port = int.Parse(args[++i]);
			else if (args[i] == "--data")
				dataDir = args[++i];
		}
		var server = new GameServer();
		server.Start(port, dataDir);
		Console.WriteLine("Game server stand-in on " + server.BaseUrl + "/, data folder " + Path.GetFullPath(dataDir) + " (Ctrl+C stops it)");
		var quit = new ManualResetEvent(false);
		Console.CancelKeyPress += (sender, e) => { e.Cancel = true; quit.Set(); };
		quit.WaitOne();
		server.Stop();
	}
}
