using System;

namespace HRPlayer.Start
{
    public static partial class Program
    {
        // Makes an .hrpackage from a package source folder (design.md "HR packages").
        public static void Pack(string folder, string file)
        {
            throw new NotImplementedException("pack: not yet");
        }
    }
}
