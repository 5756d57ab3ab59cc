/*
 * Runs the real benchmark programs from the test output folder, both through the test classes and
 * directly through TestHelper. xUnit builds a new class instance per test, so each test gets its
 * own guid.
 */
using Renvato.Common.Info;
using Renvato.Common.Tests;
using Renvato.Common.Tests.CpuTests;
using Renvato.Common.Tests.DiskTests;

public class BenchmarkTests
{
    readonly string testGuid = Guid.NewGuid().ToString();

    [Fact]
    public async Task Cpu_benchmarks_run_their_own_programs()
    {
        // The Int and Float programs are limited to 2 cores.
        ITest[] tests = [new IntTest(testGuid, 2), new FloatTest(testGuid, 2), new HashTest(testGuid), new Hash2Test(testGuid)];
        string[] names = ["Int", "Float", "Hash", "Hash2"];

        for (var i = 0; i < tests.Length; i++)
        {
            var testReturn = await tests[i].Run();
            Assert.Equal((names[i], testGuid), (testReturn.Name, testReturn.TestGuid));
            Assert.True(Assert.Single(testReturn.Results) > 0);
            // HMAC-SHA256 gives 32 bytes, which is 64 hex digits.
            Assert.Matches("^[0-9a-f]{64}$", testReturn.Hmac);
            Assert.Equal("CPU", tests[i].GroupName);
        }
    }

    [Fact]
    public async Task Disk_benchmark_writes_and_reads_in_the_given_folder()
    {
        // The space in the folder name checks that a path containing a space reaches the program
        // intact.
        var folder = Directory.CreateTempSubdirectory("with space ").FullName;
        var test = new ReadWriteTest(testGuid, folder);

        var testReturn = await test.Run();

        Assert.Equal(("ReadWrite", "Disk"), (testReturn.Name, test.GroupName));
        Assert.Equal(2, testReturn.Results.Length);
        Assert.All(testReturn.Results, rate => Assert.True(rate > 0));
        // An empty folder shows that the program deleted its temporary file.
        Assert.Empty(Directory.EnumerateFileSystemEntries(folder));
        Directory.Delete(folder);
    }

    [Fact]
    public async Task Programs_that_fail_overrun_or_answer_for_another_run_are_refused()
    {
        var program = SystemInfo.AppPath + Const.App_int;

        // A 100 ms limit is shorter than the program's measurement of about one second, so it is
        // killed and TimeoutException is thrown.
        await Assert.ThrowsAsync<TimeoutException>(() =>
            TestHelper.RunCommandWithTimeout(program, "--testGuid " + testGuid, TimeSpan.FromMilliseconds(100), testGuid, "Int"));
        // The program reports the guid "other", and the exception message includes the reported
        // name and guid.
        var wrongGuid = await Assert.ThrowsAsync<Exception>(() =>
            TestHelper.RunCommandWithTimeout(program, "--testGuid other", TimeSpan.FromSeconds(30), testGuid, "Int"));
        Assert.Contains("other", wrongGuid.Message);
        // Started under its own name, the launcher finds no known benchmark, throws, and exits
        // with a nonzero code.
        var failed = await Assert.ThrowsAsync<Exception>(() =>
            TestHelper.RunCommandWithTimeout(SystemInfo.AppPath + "Benchmarks", "", TimeSpan.FromSeconds(30), testGuid, "Int"));
        Assert.Contains("exited with code", failed.Message);
    }

    [Fact]
    public async Task A_program_that_fails_verification_is_not_run()
    {
        var program = SystemInfo.AppPath + Const.App_hash2;
        // With the file moved away, Verify fails, and Hash2Test must refuse with the "Wrong App
        // Hash" resource text.
        File.Move(program, program + ".moved");
        try
        {
            Assert.False(BinaryUtil.Verify(program));
            var refused = await Assert.ThrowsAsync<Exception>(() => new Hash2Test(testGuid).Run());
            Assert.Equal(Strings.ResourceManager.GetString("Wrong App Hash"), refused.Message);
        }
        finally
        {
            // The file is restored in finally so that other tests still find the program.
            File.Move(program + ".moved", program);
        }
    }
}
