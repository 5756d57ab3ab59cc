/*
 * These tests build a Result from a fixed LocalTestResults fixture. They check the derived scores,
 * system parts, verification HMACs and checksum, then the JSON, HTML and display-name exports.
 * They also check that Result and ScheduledTests survive an in-memory LiteDB round trip, and that
 * the Algorithm scoring functions grow with their inputs and add up. Several expected values come
 * from SystemInfo on the running machine rather than fixed numbers.
 */
using System.Text.RegularExpressions;
using LiteDB;
using Newtonsoft.Json.Linq;
using Renvato.Common.Info;
using Renvato.Common.Model;
using Renvato.Common.Model.Pro;
using Renvato.Common.Tests;

public class ResultTests
{
    /// <summary>
    /// The fixture's Version, TestGuid and each `*Hmac` value reappear in the result; the large raw
    /// results produce the fixed part scores asserted below.
    /// </summary>
    static LocalTestResults Local() => new()
    {
        Version = 3, TestGuid = "guid-1", IntHmac = "i", FloatHmac = "f", HashHmac = "h", Hash2Hmac = "h2",
        RamHmac = "r", ReadWriteHmac = "rw", IntResult = 2_000_000_000, FloatResult = 1_000_000_000,
        HashResult = 500_000_000, Hash2Result = 9, GraphicsResult = 20_000, ComputeResult = 10_000,
        RamResult = 10_000_000_000, WriteResult = 500_000_000, ReadResult = 1_000_000_000
    };

    [Fact]
    public void Result_is_built_from_a_local_run()
    {
        var result = new Result(Local());

        Assert.Equal(4000, result.Score.CpuScore);
        Assert.Equal(3000, result.Score.GpuScore);
        Assert.Equal(3000, result.Score.DiskScore);
        Assert.Equal(SystemInfo.RamSize, result.Score.RamSize);
        // RamScore is 1000 plus 1000 for every 16384 of RamSize, using integer division. For
        // example, 16384 gives 2000, which matches the ScheduledTests check on 190.
        Assert.Equal(1000 + SystemInfo.RamSize * 1000 / 16384, result.Score.RamScore);
        // The total is 4000 + 3000 + 3000 = 10000 plus RamScore.
        Assert.Equal(10000 + result.Score.RamScore, result.Score.TotalScore);
        Assert.Equal(SystemInfo.CpuSpeed, result.Score.CpuClock);
        Assert.Equal(Environment.ProcessorCount, result.Score.CpuCores);

        var parts = result.System.Parts;
        // The CPU part comes first and the GPU-type part comes last. A disk part appears between
        // them only when DiskModel is non-empty, so the count is 2 or 3.
        Assert.Equal(("5q4p-zxx", SystemInfo.CpuName), (parts[0].Type, parts[0].Name));
        Assert.Equal("23tk-zzz", parts[^1].Type);
        Assert.Equal(SystemInfo.DiskModel == "" ? 2 : 3, parts.Count);
        Assert.Equal(SystemInfo.Os, result.System.Os);
        Assert.True(result.System.RamSize > 0);

        Assert.Equal(["Int", "Float", "Hash", "Hash2", "Graphics", "Ram", "ReadWrite"], result.Verifications.Keys);
        Assert.Equal("h2", result.Verifications["Hash2"]);
        Assert.Equal((3, "guid-1", "Renvato"), (result.RenvatoVersion, result.TestGuid, result.RenvatoApp));

        // The checksum covers everything set before it; a changed result gives another one.
        var checksum = result.Checksum;
        // The checksum was computed while Checksum was still unset, so it must be null again
        // before the HMAC is recomputed for comparison.
        result.Checksum = null;
        Assert.Equal(checksum, "M27(IV2UHc".HmacSha256("JTSh2JTSTieH23t3R2..", result));
        result.Score.IntResult++;
        Assert.NotEqual(checksum, "M27(IV2UHc".HmacSha256("JTSh2JTSTieH23t3R2..", result));
    }

    [Fact]
    public void Result_is_exported_as_json_html_and_name()
    {
        var result = new Result(Local()) { Id = 7, CustomName = "Office machine, second run" };

        var json = JObject.Parse(result.JSON());
        foreach (var ignored in new[] { "Id", "Checked", "Name", "CustomName", "TabOpen" })
            Assert.Null(json[ignored]);
        // RamSize is left out of the JSON, so the round trip on 150–151 yields 0 for it while
        // IntResult survives.
        Assert.Null(json["Score"]!["RamSize"]);
        // Date is written with its UTC offset and round-trips to the second.
        Assert.Equal(result.Date.ToString("yyyy-MM-dd HH:mm:ss zzz"), (string?)json["Date"]);
        var back = Newtonsoft.Json.JsonConvert.DeserializeObject<Result>(result.JSON(false))!;
        Assert.Equal((0, result.Score.IntResult), (back.Score.RamSize, back.Score.IntResult));
        Assert.Equal(result.Date.ToString("s"), back.Date.ToString("s"));

        var html = result.HTML();
        // No `{n}` placeholder may remain, so every format argument in the template was filled.
        Assert.DoesNotMatch(@"\{\d+\}", html);
        foreach (var shown in new object[] { result.Score.TotalScore, result.System.Os, SystemInfo.CpuName,
                     SystemInfo.FormatGHz(SystemInfo.CpuSpeed), SystemInfo.FormatRam(result.System.RamSize),
                     result.Score.RamScore, result.Score.CpuScore, 2_000_000_000, 20_000, 3000, 1_000_000_000,
                     " (Office machine, second run)", result.Date.ToString("MMMM dd, yyyy") })
            Assert.Contains(shown.ToString()!, html);

        // Name joins TotalScore with a shortened custom name, here "Office machine...", and falls
        // back to "(now)" when there is no custom name.
        Assert.Equal(result.Score.TotalScore + " (Office machine...)", result.Name);
        result.CustomName = null;
        Assert.Equal(result.Score.TotalScore + " (now)", result.Name);
    }

    [Fact]
    public void Html_needs_a_gpu_part()
    {
        var result = new Result(Local());
        // This drops the trailing GPU part, which HTML needs; without it HTML throws
        // IndexOutOfRangeException.
        result.System.Parts.RemoveAt(result.System.Parts.Count - 1);

        Assert.Throws<IndexOutOfRangeException>(() => result.HTML());
    }

    [Fact]
    public void Results_and_scheduled_tests_are_stored_with_LiteDB()
    {
        using var db = new LiteDatabase(new MemoryStream());
        var result = new Result(Local());
        var scheduled = new ScheduledTests { Date = DateTime.Now, IntResult = 1_000_000_000, FloatResult = 2_000_000_000, RamResult = 10_000_000_000, RamSize = 16384 };

        // Insert returns the new id as a BsonValue, which is read as an int for the lookup.
        var id = db.GetCollection<Result>().Insert(result).AsInt32;
        db.GetCollection<ScheduledTests>().Insert(scheduled);

        var stored = db.GetCollection<Result>().FindById(id);
        Assert.Equal((result.TestGuid, result.Checksum, result.Score.TotalScore), (stored.TestGuid, stored.Checksum, stored.Score.TotalScore));
        Assert.Equal(result.System.Parts.Count, stored.System.Parts.Count);
        // Insert has filled in `scheduled.Id`, so it can be used as the key here.
        var storedScheduled = db.GetCollection<ScheduledTests>().FindById(scheduled.Id);
        // ScheduledTests derives scores from its own results: with RamSize 16384, RamScore is 1000
        // + 16384·1000/16384 = 2000.
        Assert.Equal((3000, 2000), (storedScheduled.CpuScore, storedScheduled.RamScore));
    }

    [Fact]
    public void Scores_grow_with_each_result_and_add_up()
    {
        // All-zero inputs give zero in every score function.
        Assert.Equal(0, Algorithm.CpuScore(0, 0, 0) + Algorithm.GpuScore(0, 0) + Algorithm.DiskScore(0, 0) + Algorithm.RamScore(0, 0));
        Assert.True(Algorithm.CpuScore(2, 1, 1) < Algorithm.CpuScore(2_000_000, 1, 1));
        Assert.True(Algorithm.CpuScore(1, 1, 1) < Algorithm.CpuScore(1, 1, 2_000_000));
        Assert.True(Algorithm.GpuScore(1, 1) < Algorithm.GpuScore(1, 2_000_000));
        Assert.True(Algorithm.DiskScore(1, 1) < Algorithm.DiskScore(2_000_000_000, 1));
        Assert.True(Algorithm.RamScore(1, 1024) < Algorithm.RamScore(1, 8192));
        // RenvatoScore adds its four arguments: 1 + 2 + 3 + 4 = 10.
        Assert.Equal(10, Algorithm.RenvatoScore(1, 2, 3, 4));
    }
}
