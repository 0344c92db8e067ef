// Starts the game (the scene named by the first argument, "main" by default) and runs frames while reading the
// player's commands from standard input; prints what they show on standard output (the game's log goes to stderr).
// Ends on `quit`, at the end of the input, or when the game calls Application.Quit.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            BlockingCollection<string> commands = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    commands.Add(line);
                }
                commands.CompleteAdding();
            });
            reader.IsBackground = true;

            GameHost host = new GameHost();
            host.Start(args.Length > 0 ? args[0] : "main");
            reader.Start();
            while (!host.Finished && !commands.IsCompleted)
            {
                string command;
                while (!host.Finished && commands.TryTake(out command))
                {
                    string output = host.Execute(command);
                    if (output.Length > 0)
                    {
                        Console.WriteLine(output);
                    }
                }
                host.RunFrames(1);
            }
            host.Stop();
            return 0;
        }
    }
}
