/*
 * Holds the application name, the text that opens and closes a parenthesised suffix, and the file
 * names of the benchmark programs that the test classes run.
 */
namespace Renvato.Common.Info {
    public static class Const {
        public const string App = "Renvato";
        public const string ProductSeparator = " (";
        public const string SecondTitle = ")";

        /// <summary>
        /// The file names of the benchmark programs, in SystemInfo.AppPath.
        /// </summary>
        public const string App_int = "RenvatoInt.exe";
        public const string App_float = "RenvatoFloat.exe";
        public const string App_hash = "RenvatoHash.exe";
        public const string App_hash2 = "RenvatoHash2.exe";
        public const string App_disk_rw = "RenvatoReadWrite.exe";
    }
}
