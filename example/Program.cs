// The start: builds the scenes, runs the game as a device build and takes one typed command a line.
// Usage: dotnet run --project example -- [data folder]
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        var dataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "save");
        Directory.CreateDirectory(dataPath);
        Scenes.Start(dataPath);
        Host.Frames(59);
        Console.Write(Host.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            try
            {
                if (!Host.Run(line))
                    break;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            Console.Write(Host.Screen());
        }
        return 0;
    }
}
