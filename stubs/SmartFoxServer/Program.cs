// Stands in for the game server process: `dotnet run --project stubs/SmartFoxServer -- --users FILE --http DIR`
// (defaults: the users.txt shipped beside this file; no http folder, so every GET is 404). Prints what the
// server sees on standard output; each line of standard input is an operator command (see StandInServer).
using System;
using System.IO;
using System.Threading;

namespace SmartFoxServer
{
	static class Program
	{
		static int Main(string[] args)
		{
			string users = Path.Combine(AppContext.BaseDirectory, "users.txt"), http = null;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--users" && i + 1 < args.Length) users = args[++i];
				else if (args[i] == "--http" && i + 1 < args.Length) http = args[++i];
				else { Console.Error.WriteLine("usage: SmartFoxServer [--users FILE] [--http DIR]"); return 2; }
			}
			var server = new StandInServer(users, http);
			server.Output += Console.WriteLine;
			server.Start();
			string line;
			while ((line = Console.ReadLine()) != null) server.Operator(line);
			Thread.Sleep(Timeout.Infinite);   // standard input closed: keep serving until the process is stopped
			return 0;
		}
	}
}
