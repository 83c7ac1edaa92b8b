using System;

namespace Host
{
    /// <summary>
    /// Loads the scene and reads the player's commands from standard input, one a line.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Scene.Load();
            var commands = new Commands();
            Console.WriteLine(Commands.Help);
            while (!commands.Ended)
            {
                Console.Write("> ");
                var line = Console.ReadLine();
                if (line == null)
                {
                    break;
                }

                var output = commands.Run(line);
                if (output.Length > 0)
                {
                    Console.WriteLine(output);
                }
            }
        }
    }
}
