/*
 * Holds the kit's version text as a const, which referencing assemblies embed when compiled.
 */
namespace HRKit.Player {

    public class PlayerConst {
        public const string HRKIT_VERSION = "1.2.2";
    } // PlayerConst
} // HRKit.Player
