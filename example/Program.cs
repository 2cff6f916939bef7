// The start: plays Unity's part for the game's scripts on the stand-in engine. It keeps the save in a
// folder beside the program, points the game at the stand-in server on 127.0.0.1 (port from the first
// argument or PORO_SERVER_PORT), loads the preloader scene and runs frames until the title screen has
// loaded. Every line the game logs is printed as it comes. Exit code 0 once the title shows, 1 if it
// does not within MaxFrames.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    /// <summary>A minute of frames at 60 per second.</summary>
    const int MaxFrames = 3600;

    public static int Main(string[] args)
    {
        string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("PORO_SERVER_PORT");
        if (string.IsNullOrEmpty(port))
        {
            Console.Error.WriteLine("usage: Example <server port> (or PORO_SERVER_PORT)");
            return 2;
        }

        StandIn.persistentDataPath = Path.Combine(AppContext.BaseDirectory, "persistent");
        StandIn.Reset();
        ServerSetting.urlPrefix = "http://127.0.0.1:" + int.Parse(port) + "/index.php?act=";

        Scenes.Start();
        bool reached = StandIn.RunUntil(Scenes.TitleReached, MaxFrames);

        Console.WriteLine(reached
            ? "Title screen reached at " + Time.time.ToString("0.00") + " s; character id " + UserData.id
            : "Title screen not reached within " + MaxFrames + " frames");
        return reached ? 0 : 1;
    }
}
