// The start: does Unity's part for this game. Usage:
//   dotnet run --project host -- [--server 127.0.0.1:5055] [--data DIR] [--version V]
// then one command a line on standard input (see GameHost.Execute).
using System;

namespace Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var host = new GameHost(Console.Out);
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--server": host.server = args[i + 1]; break;
                    case "--data": host.data = args[i + 1]; break;
                    case "--version": host.version = args[i + 1]; break;
                }
            }
            host.Start();
            host.Run(Console.In);
        }
    }
}
