/*
 * Tests whether a folder is writable by creating and deleting an empty, randomly named file in it;
 * any exception, such as a missing folder, gives false.
 */
using System.IO;

namespace Renvato.Common.Info {
    public static class Misc {
        public static bool HasWriteAccessToFolder(string folderPath) {
            try {
                var probe = Path.Combine(folderPath, Path.GetRandomFileName());
                File.WriteAllText(probe, string.Empty);
                File.Delete(probe);
                return true;
            } catch {
                return false;
            }
        }
    }
}
