/*
 * Reads --ocr and --data option pairs, starts the game in real time, then runs one command per
 * console line until quit or end of input.
 */
using System;
using UnityEngine;

namespace Host
{
    static class Program
    {
        static void Main(string[] args)
        {
            string ocr = null, data = null;
            // Arguments are read in pairs. An unknown flag skips its value, and a trailing flag
            // with no value is ignored.
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--ocr") ocr = args[i + 1];
                else if (args[i] == "--data") data = args[i + 1];
            }
            Player.realTime = true;
            Game.Start(ocr, data);
            Console.WriteLine("Scene " + Player.sceneName + ". Type a command, or help.");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    if (!Game.Command(line)) break;
                }
                catch (Exception e)
                {
                    // Errors are printed as one line and the loop continues.
                    Console.WriteLine("Error: " + e.Message);
                }
            }
        }
    }
}
