// The Player: `dotnet run --project example/Player -- START` plays the game whose start class is START,
// reading one command a line from standard input (see README).
using System;
using System.Linq;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length == 0 || (args[0] == "ActivationV3Converter" && args.Length < 4))
        {
            Console.Error.WriteLine("usage: Player START | ActivationV3Converter FOLDER PACKAGE FINGERPRINT [KEY=VALUE ...]");
            return 2;
        }
        if (args[0] == "ActivationV3Converter")
        {
            Converter.Run(args[1], args[2], args[3], args.Skip(4));
            return 0;
        }
        Host.Start(args[0]);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                if (!Host.Run(line)) break;
            }
            catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
            {
                Console.WriteLine("? " + e.Message);
            }
        }
        return 0;
    }
}
