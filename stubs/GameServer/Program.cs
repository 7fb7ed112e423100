// Starts the server stand-in on 127.0.0.1 (port from the first argument, 8180 by default) until Ctrl+C or SIGTERM.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8180;
			Server server = new Server(port);
			new Game(Game.FindResources()).Register(server);
			server.Start();
			Console.WriteLine("game server stand-in listening on " + server.Url);
			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (sender, e) =>
			{
				e.Cancel = true;
				stop.Set();
			};
			using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, context =>
			{
				context.Cancel = true;
				stop.Set();
			}))
				stop.WaitOne();
			server.Stop();
			Console.WriteLine("stopped");
			return 0;
		}
	}
}
