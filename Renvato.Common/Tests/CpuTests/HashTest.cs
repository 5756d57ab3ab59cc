/*
 * Runs the hash benchmark executable after BinaryUtil.Verify accepts its file, passing the run's
 * guid and SystemInfo's processor count. It returns TestHelper's result within 30 seconds.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Renvato.Common.Info;

namespace Renvato.Common.Tests.CpuTests
{
    /// <summary>
    ///     Runs memory hash(sha3) benchmark application
    /// </summary>
    public class HashTest : ITest
    {
        readonly string testGuid;
        readonly string _groupName = Strings.ResourceManager.GetString("SubStats.CpuTab", CultureInfo.InvariantCulture);
        readonly string _name = Strings.ResourceManager.GetString("HashSubStat", CultureInfo.InvariantCulture);
        readonly TimeSpan timeout = TimeSpan.FromSeconds(30);

        public HashTest(string testGuid)
        {
            this.testGuid = testGuid;
        }
        public string GroupName => _groupName;

        public string Name => _name;

        public async Task<TestReturn> Run()
        {
            // If the check fails, nothing is launched and an exception carrying the "Wrong App
            // Hash" resource text is thrown.
            if (BinaryUtil.Verify(SystemInfo.AppPath + Const.App_hash))
            {
                // ConfigureAwait(true) resumes on the captured context, just as a plain await
                // would.
                return await TestHelper.RunCommandWithTimeout(SystemInfo.AppPath + Const.App_hash,
                        "--testGuid " + testGuid + " --cores " + SystemInfo.CpuProcessorCount, timeout, testGuid, "Hash")
                    .ConfigureAwait(true);
            }
            throw new Exception(Strings.ResourceManager.GetString("Wrong App Hash", CultureInfo.InvariantCulture));
        }
    }
}
