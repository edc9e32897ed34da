// Stand-in for the game's clan/profile server: the console start (port from --port N, else CLAN_SERVER_PORT, else 8765; 0 = a free port).
using System;

namespace ClanServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string setting = Environment.GetEnvironmentVariable("CLAN_SERVER_PORT");
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--port") setting = args[i + 1];
            int port = 8765;
            if (!string.IsNullOrEmpty(setting) && (!int.TryParse(setting, out port) || port < 0 || port > 65535))
            {
                Console.Error.WriteLine("bad port: " + setting);
                return 2;
            }
            var server = new Server();
            port = server.Start(port);
            Console.WriteLine("listening on http://127.0.0.1:" + port + "/");
            server.WaitForShutdown();
            return 0;
        }
    }
}
