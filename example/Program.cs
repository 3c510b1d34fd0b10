using System;

namespace BottleShoot.Example
{
    /// <summary>
    /// The start: <c>dotnet run --project example -- [--level N] [--data DIR]</c>, then one command a line
    /// (wait, click, key, drag, slide, buy, quit), with the screen printed after each.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int? level = null;
            string dataPath = null;
            for (int i = 0; i < args.Length; i += 2)
            {
                if (i + 1 < args.Length && args[i] == "--level" && int.TryParse(args[i + 1], out int number) && number >= 1 && number <= GameScene.LevelCount)
                {
                    level = number;
                }
                else if (i + 1 < args.Length && args[i] == "--data")
                {
                    dataPath = args[i + 1];
                }
                else
                {
                    Console.Error.WriteLine("usage: [--level 1-" + GameScene.LevelCount + "] [--data DIR]");
                    return 2;
                }
            }
            var game = new GameConsole(level, dataPath);
            Console.Write(GameConsole.Print());
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                Console.WriteLine("$ " + line);
                Console.Write(game.Execute(line));
            }
            game.Quit();
            return 0;
        }
    }
}
