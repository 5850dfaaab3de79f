// Stands in for the game's server: starts GameServer on 127.0.0.1 (GAME_SERVER_PORT, default 8090; CDN folder GAME_SERVER_CDN_PATH).
using System;
using System.Threading;

public static class Program
{
    public static void Main()
    {
        string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
        string cdn = Environment.GetEnvironmentVariable("GAME_SERVER_CDN_PATH");
        GameServer server = GameServer.Start(string.IsNullOrEmpty(port) ? 8090 : int.Parse(port), string.IsNullOrEmpty(cdn) ? null : cdn);
        Console.WriteLine("Game server stand-in on http://127.0.0.1:" + server.Port + "/ (CDN folder " + server.CdnFolder + "), Ctrl+C stops it");
        Thread.Sleep(Timeout.Infinite);
    }
}
