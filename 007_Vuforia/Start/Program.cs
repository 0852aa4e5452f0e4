/*
 * Packs a package folder into an .hrpackage file when the first argument is "pack"; otherwise it
 * boots the player and passes each console line to PlayerStart.Execute until input ends or Execute
 * returns false. A failure while packing or booting prints its message and exits with 1.
 */
using System;

namespace HRPlayer.Start
{
    public static partial class Program
    {
        public static int Main(string[] args)
        {
            try
            {
                if (args.Length > 0 && args[0] == "pack")
                {
                    if (args.Length != 3)
                        throw new ArgumentException("usage: HRPlayer pack <package folder> <file.hrpackage>");
                    Pack(args[1], args[2]);
                    return 0;
                }
                PlayerStart.Boot(args);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("error: " + e.Message);
                return 1;
            }
            string line;
            while ((line = Console.ReadLine()) != null && PlayerStart.Execute(line, Console.Out))
            {
            }
            return 0;
        }
    }
}
