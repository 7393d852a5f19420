// The start: builds SceneGame and reads the player's commands, one a line, from the keyboard or a piped file.
using System;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] p_args)
        {
            int? seed = null;
            for (int i = 0; i < p_args.Length - 1; i++)
            {
                if (p_args[i] == "--seed")
                {
                    seed = int.Parse(p_args[i + 1]);
                }
            }
            Player player = new Player(seed);
            string line;
            while (!player.Quit && (line = Console.ReadLine()) != null)
            {
                player.Run(line);
            }
            player.End();
            return 0;
        }
    }
}
