// The example's start: builds the first scene (choiceScene_solo, or the scene named as argument) and
// runs typed commands from standard input, one a line. Between commands it delivers what comes in
// from the other player of an online game.
using System;
using System.Collections.Concurrent;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        Host.Run("load " + (args.Length > 0 ? args[0] : "choiceScene_solo"));
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string read;
            while ((read = Console.ReadLine()) != null) lines.Add(read);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();
        while (!lines.IsCompleted)
        {
            if (lines.TryTake(out string line, 50))
            {
                if (Console.IsInputRedirected) Console.WriteLine("> " + line);
                if (!Host.Run(line)) break;
            }
            else if (Engine.Waiting) Host.RunUntilIdle();
        }
    }
}
