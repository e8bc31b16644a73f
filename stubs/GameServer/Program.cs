// Stand-in for the game's server: starts the Server on --port (default 8080); --ap-status
// (Error, Expired or Maintenance) and --ap-message set what the access point answers.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var port = 8080;
            string apStatus = null;
            string apMessage = null;
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--ap-status": apStatus = args[i + 1]; break;
                    case "--ap-message": apMessage = args[i + 1]; break;
                    default:
                        Console.Error.WriteLine("usage: GameServer [--port N] [--ap-status Error|Expired|Maintenance] [--ap-message TEXT]");
                        return;
                }
            }
            var server = new Server(port, Server.LoadData()) { ApStatus = apStatus ?? "Normal", ApMessage = apMessage };
            server.Start();
            Console.WriteLine("Game server listening on http://localhost:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
