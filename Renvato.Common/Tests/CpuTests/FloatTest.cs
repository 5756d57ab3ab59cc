/*
 * Launches the float benchmark executable with the run's guid and a thread count, after
 * BinaryUtil.Verify accepts the binary. It returns what TestHelper reports within a 30-second
 * timeout.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Renvato.Common.Info;

namespace Renvato.Common.Tests.CpuTests
{
    /// <summary>
    ///     Runs float benchmark application
    /// </summary>
    public class FloatTest : ITest
    {
        readonly string testGuid;
        private readonly int threadCount;
        /// <summary>
        /// Both names are read once, from invariant-culture resources, so they do not follow the UI
        /// language.
        /// </summary>
        readonly string _groupName = Strings.ResourceManager.GetString("SubStats.CpuTab", CultureInfo.InvariantCulture);
        readonly string _name = Strings.ResourceManager.GetString("FloatSubStat", CultureInfo.InvariantCulture);
        readonly TimeSpan timeout = TimeSpan.FromSeconds(30);

        public FloatTest(string testGuid, int coreCount)
        {
            this.testGuid = testGuid;
            threadCount = coreCount;
        }
        public string GroupName => _groupName;

        public string Name => _name;

        public async Task<TestReturn> Run()
        {
            if (BinaryUtil.Verify(SystemInfo.AppPath + Const.App_float))
            {
                // The "Float" label is the same string Result uses as its Verifications key for
                // FloatHmac. The thread count comes from the constructor's coreCount.
                return await TestHelper.RunCommandWithTimeout(SystemInfo.AppPath + Const.App_float,
                        "--testGuid " + testGuid + " --cores " + threadCount, timeout, testGuid, "Float")
                    .ConfigureAwait(true);
            }
            throw new Exception(Strings.ResourceManager.GetString("Wrong App Hash", CultureInfo.InvariantCulture));
        }
    }
}
