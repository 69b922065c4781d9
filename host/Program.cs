// The start: plays Unity's part (scene, frame loop, input) and runs the game.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        Console.WriteLine("host: not yet wired");
        return 0;
    }
}
