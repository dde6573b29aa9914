using System;
using System.Linq;

public static class Program
{
    /// <summary>
    /// dotnet run --project host -- [--scene NAME] [--autoplay] [--no-steam] [--mobile], then one
    /// command a line on standard input.
    /// </summary>
    public static void Main(string[] args)
    {
        int sceneIndex = Array.IndexOf(args, "--scene");
        string scene = sceneIndex >= 0 && sceneIndex + 1 < args.Length ? args[sceneIndex + 1] : "Splash";

        Host.Boot(scene, args.Contains("--autoplay"), args.Contains("--no-steam"), args.Contains("--mobile"));

        string line;
        while ((line = Console.ReadLine()) != null && Host.Run(line))
        {
        }
    }
}
