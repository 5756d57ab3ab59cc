/*
 * Launches the second hash benchmark executable once BinaryUtil.Verify accepts it, and returns
 * TestHelper's result within a 30-second timeout. If the check fails, it throws instead.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Renvato.Common.Info;

namespace Renvato.Common.Tests.CpuTests
{
    /// <summary>
    ///     Runs fast hash(xxHash) benchmark application
    /// </summary>
    public class Hash2Test : ITest
    {
        readonly string testGuid;
        readonly string _groupName = Strings.ResourceManager.GetString("SubStats.CpuTab", CultureInfo.InvariantCulture);
        /// <summary>
        /// This uses the same HashSubStat resource as HashTest, so both tests show the same name.
        /// </summary>
        readonly string _name = Strings.ResourceManager.GetString("HashSubStat", CultureInfo.InvariantCulture);
        readonly TimeSpan timeout = TimeSpan.FromSeconds(30);

        public Hash2Test(string testGuid)
        {
            this.testGuid = testGuid;
        }
        public string GroupName => _groupName;

        public string Name => _name;

        public async Task<TestReturn> Run()
        {
            if (BinaryUtil.Verify(SystemInfo.AppPath + Const.App_hash2))
            {
                // The core count is read from SystemInfo at each Run rather than passed in. The
                // "Hash2" label matches Result's Verifications key.
                return await TestHelper.RunCommandWithTimeout(SystemInfo.AppPath + Const.App_hash2,
                        "--testGuid " + testGuid + " --cores " + SystemInfo.CpuProcessorCount, timeout, testGuid, "Hash2")
                    .ConfigureAwait(true);
            }
            throw new Exception(Strings.ResourceManager.GetString("Wrong App Hash", CultureInfo.InvariantCulture));
        }
    }
}
