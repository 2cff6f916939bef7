// Start of the stand-in for the game's server: `PoroServer <port>` listens on 127.0.0.1:<port>
// (0: a free port), prints the line "PoroServer listening on http://127.0.0.1:<port>/" and serves
// until it is stopped.
using System;
using System.Threading;

public static class Program
{
    public static void Main(string[] args)
    {
        PoroServer server = new PoroServer();
        int port = server.Start(int.Parse(args[0]));
        Console.WriteLine("PoroServer listening on http://127.0.0.1:" + port + "/");
        Thread.Sleep(Timeout.Infinite);
    }
}
