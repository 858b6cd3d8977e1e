// The example's start: builds the first scene (choiceScene_solo, or the scene named as argument) and
// runs typed commands from standard input, one a line.
using System;
using System.Text;

public static class Program
{
    public static void Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        Host.Run("load " + (args.Length > 0 ? args[0] : "choiceScene_solo"));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected) Console.WriteLine("> " + line);
            if (!Host.Run(line)) break;
        }
    }
}
