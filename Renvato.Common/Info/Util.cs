/*
 * Gives each user a lasting identifier: the first read writes a new GUID to a file under the
 * user's application-data folder, and every later read returns that file's trimmed text.
 */
using System;
using System.IO;

namespace Renvato.Common.Info {
    public static class Util {
        /// <summary>
        /// Made once per user and kept in the user's application-data folder.
        /// </summary>
        public static string SoftwareUUID {
            get {
                // The Create option makes sure the application-data folder exists.
                var file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), Const.App, "uuid");
                if (!File.Exists(file)) {
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.WriteAllText(file, Guid.NewGuid().ToString());
                }
                return File.ReadAllText(file).Trim();
            }
        }
    }
}
