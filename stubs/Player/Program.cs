// The start: does the Unity player's part. It loads the first scene, runs frames in real time and carries out one
// typed command a line from standard input (see Host), writing what it does to standard output.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			BlockingCollection<string> lines = new BlockingCollection<string>();
			Thread reader = new Thread(() =>
			{
				string line;
				while ((line = Console.ReadLine()) != null)
					lines.Add(line);
				lines.CompleteAdding();
			});
			reader.IsBackground = true;
			reader.Start();

			Host host = new Host(Console.Out, true);
			host.Start(args.Length > 0 ? args[0] : "AwakeScene");
			Stopwatch clock = Stopwatch.StartNew();
			while (!host.Quit)
			{
				string line;
				if (lines.TryTake(out line, 1000 / Host.FramesPerSecond))
				{
					host.Run(line);
					clock.Restart();
				}
				else if (lines.IsCompleted)
					break;
				float dt = (float)clock.Elapsed.TotalSeconds;
				clock.Restart();
				host.Frame(dt);
			}
			return 0;
		}
	}
}
