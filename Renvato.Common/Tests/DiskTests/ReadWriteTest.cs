/*
 * Runs the disk read/write benchmark executable in a chosen folder. The constructor picks that
 * folder, falling back to the temp folder or else the Personal folder, and strips a trailing
 * backslash. Run then checks free space and the binary before launching it with a four-minute
 * timeout.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Renvato.Common.Info;

namespace Renvato.Common.Tests.DiskTests
{
    /// <summary>
    ///     Runs disk I/O benchmark application
    /// </summary>
    public class ReadWriteTest : ITest
    {
        /// <summary>
        /// These are filled by GetDiskFreeSpaceEx in Run; freeC receives the bytes available to the
        /// calling user.
        /// </summary>
        private ulong freeC;
        private ulong total;
        private ulong totalFree;
        readonly string testGuid;

        readonly string testPath;
        readonly string _groupName = Strings.ResourceManager.GetString("SubStats.DiskTab", CultureInfo.InvariantCulture);
        readonly string _name = Strings.ResourceManager.GetString("ReadWriteSubStat", CultureInfo.InvariantCulture);
        readonly TimeSpan timeout = TimeSpan.FromSeconds(4*60);

        public ReadWriteTest(string testGuid, string path = "")
        {
            this.testGuid = testGuid;
            // Existence is checked on the path as given, before its trailing backslash is removed.
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
            {
                testPath = GetPath();
            }
            else
            {
                testPath = GetPath(path);
            }
        }
        public string GroupName => _groupName;

        public string Name => _name;

        public async Task<TestReturn> Run()
        {
            NativeMethods.GetDiskFreeSpaceEx(testPath, out freeC, out total, out totalFree);
            // At least 1,181,000,000 free bytes (about 1.1 GiB) are needed; otherwise Run throws
            // DiskQuotaTooLow without launching anything.
            if (freeC < 1181000000UL)
            {
                throw new Exception(Strings.ResourceManager.GetString("DiskQuotaTooLow", CultureInfo.InvariantCulture));
            }
            if (BinaryUtil.Verify(SystemInfo.AppPath + Const.App_disk_rw))
            {
                return await TestHelper.RunCommandWithTimeout(SystemInfo.AppPath + Const.App_disk_rw,
                        "--testGuid " + testGuid + " --testpath \"" + testPath + "\"", timeout, testGuid, "ReadWrite")
                    .ConfigureAwait(true);
            }
            throw new Exception(Strings.ResourceManager.GetString("Wrong App Hash", CultureInfo.InvariantCulture));
        }

        private static string GetPath()
        {
            // Path.GetTempPath ends in a backslash, so it is trimmed first. If that folder is not
            // writable, the Personal folder is used.
            var tmpPath = GetPath(Path.GetTempPath());
            if (Misc.HasWriteAccessToFolder(tmpPath))
            {
                return tmpPath;
            }
            var profilePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            return GetPath(profilePath);
        }

        private static string GetPath(string tmpPath)
        {
            // Drops one trailing backslash, so "D:\Bench\" becomes "D:\Bench". Without this, the
            // backslash before the closing quote in --testpath would escape that quote under
            // Windows command-line parsing. An empty string would throw here.
            if (tmpPath.Substring(tmpPath.Length - 1).Equals("\\", StringComparison.InvariantCulture))
            {
                tmpPath = tmpPath.Substring(0, tmpPath.Length - 1);
            }
            return tmpPath;
        }
    }
}
