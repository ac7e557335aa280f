// The start: plays Unity's part for the game's scripts. It creates what the first scene would hold,
// runs the frame loop with the log on stdout, and stops on Application.Quit or the frame limit.
using System;
using UnityStandIn;

public static class Program
{
    public static int Main(string[] args)
    {
        int frames = 600;
        foreach (string a in args) { int.TryParse(a, out frames); }
        Engine.Run(frames);
        Console.WriteLine(Engine.HasQuit ? "[Host] quit at frame " + Engine.FrameCount : "[Host] stopped at the frame limit (" + Engine.FrameCount + ")");
        return 0;
    }
}
