using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Example
{
    /// <summary>
    /// The start: dotnet run --project example -- host|server|client [main|lab] [--lobby PORT]
    /// Then one typed line at a time (README.md); the screen is printed after each.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int portIndex = Array.IndexOf(args, "--lobby");
            int lobbyPort = 7778;
            string[] words = args.Where((a, i) => portIndex < 0 || (i != portIndex && i != portIndex + 1)).ToArray();
            TextWriter screen = Console.Out;
            var log = new RepeatFilter(screen);
            Console.SetOut(log);
            Game game;
            try
            {
                if (portIndex >= 0 && !int.TryParse(args.ElementAtOrDefault(portIndex + 1), out lobbyPort)) throw new ArgumentException("--lobby needs a port number");
                game = new Game(words.FirstOrDefault() ?? "host", words.Skip(1).FirstOrDefault() ?? "main", lobbyPort);
            }
            catch (ArgumentException e)
            {
                Console.Error.WriteLine(e.Message);
                Console.Error.WriteLine("usage: host|server|client [main|lab] [--lobby PORT]");
                return 2;
            }
            game.Frames(1);
            log.EndLine();
            screen.Write(game.Screen());
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                screen.WriteLine("> " + line);
                try
                {
                    if (!game.Run(line)) screen.WriteLine("not understood: " + line);
                }
                catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidOperationException || e is IndexOutOfRangeException)
                {
                    screen.WriteLine("not understood: " + line + " (" + e.Message + ")");
                }
                log.EndLine();
                screen.Write(game.Screen());
            }
            return 0;
        }
    }

    /// <summary>
    /// Prints each log line the first time it comes during a typed line, and how many repeats were
    /// left out at its end, so a warning logged every frame does not flood the screen.
    /// </summary>
    sealed class RepeatFilter : TextWriter
    {
        readonly TextWriter output;
        readonly HashSet<string> seen = new HashSet<string>();
        readonly StringBuilder current = new StringBuilder();
        int repeats;

        public RepeatFilter(TextWriter output) { this.output = output; }
        public override Encoding Encoding => output.Encoding;

        public override void Write(char value)
        {
            if (value == '\r') return;
            if (value != '\n')
            {
                current.Append(value);
                return;
            }
            string text = current.ToString();
            current.Clear();
            if (seen.Add(text)) output.WriteLine(text);
            else repeats++;
        }

        public void EndLine()
        {
            if (repeats > 0) output.WriteLine($"({repeats} repeated log lines not shown)");
            repeats = 0;
            seen.Clear();
        }
    }
}
