// The libraries' caller: runs the five benchmark tests, builds a Result from them, exports and
// stores it, talks to the web service at NV's address (RENVATO_API) and renames one hardware node.
using LiteDB;
using Renvato.Common.Info;
using Renvato.Common.Model;
using Renvato.Common.Tests;
using Renvato.Common.Tests.CpuTests;
using Renvato.Common.Tests.DiskTests;

// Exactly two arguments are needed, the e-mail and password for Login; anything else prints the
// usage and exits with code 1.
if (args.Length != 2)
{
    Console.WriteLine("Usage: Example <e-mail> <password>");
    return 1;
}
const string version = "1.0";
// Each test is built with this guid, and RunCommandWithTimeout refuses output that reports a
// different one.
var testGuid = Guid.NewGuid().ToString();
var cores = SystemInfo.CpuProcessorCount;

ITest[] tests = [new IntTest(testGuid, cores), new FloatTest(testGuid, cores), new HashTest(testGuid), new Hash2Test(testGuid), new ReadWriteTest(testGuid)];
var runs = new Dictionary<string, TestReturn>();
foreach (var test in tests)
{
    var run = await test.Run();
    // Runs are keyed by the name the program reported, so the lookups below need "Int", "Float",
    // "Hash", "Hash2" and "ReadWrite"; a missing name throws KeyNotFoundException.
    runs[run.Name] = run;
    Console.WriteLine($"{test.GroupName} / {test.Name} ({run.Name}): {string.Join(", ", run.Results)}");
}

// The GPU and RAM fields stay 0, so those scores come out 0. For ReadWrite, Results[0] is the
// write rate and Results[1] the read rate, matching the disk program's order.
var result = new Result(new LocalTestResults
{
    Version = 1, TestGuid = testGuid,
    IntResult = runs["Int"].Results[0], IntHmac = runs["Int"].Hmac,
    FloatResult = runs["Float"].Results[0], FloatHmac = runs["Float"].Hmac,
    HashResult = runs["Hash"].Results[0], HashHmac = runs["Hash"].Hmac,
    Hash2Result = runs["Hash2"].Results[0], Hash2Hmac = runs["Hash2"].Hmac,
    WriteResult = runs["ReadWrite"].Results[0], ReadResult = runs["ReadWrite"].Results[1], ReadWriteHmac = runs["ReadWrite"].Hmac
});
var score = result.Score;
Console.WriteLine($"\n{result.Name}\nCPU {score.CpuScore}, GPU {score.GpuScore}, RAM {score.RamScore}, disk {score.DiskScore}: total {score.TotalScore}");
Console.WriteLine(result.JSON());
// The page is named by the run's guid, so pages from different runs do not overwrite each other.
var page = Path.Combine(Path.GetTempPath(), $"renvato-{testGuid}.html");
File.WriteAllText(page, result.HTML());
Console.WriteLine($"Share page: {page}");

using (var db = new LiteDatabase(Path.Combine(Path.GetTempPath(), "renvato-example.db")))
{
    var results = db.GetCollection<Result>("results");
    // Insert returns the new id, and reading the record back shows what the database actually
    // stored.
    var stored = results.FindById(results.Insert(result));
    Console.WriteLine($"Stored as result {stored.Id}: total {stored.Score.TotalScore}, checksum {stored.Checksum}");
}

Console.WriteLine($"\nUpdate check for {version}: {await RenvatoApi.UpdateCheck(version)}");
// A failed sign-in returns "Error", which is then passed to ActivateLicense as the token.
var token = await RenvatoApi.Login(args[0], args[1]);
Console.WriteLine($"Signed in: {token}");
Console.WriteLine($"Licence activation: {await RenvatoApi.ActivateLicense(token, "Pro")}");
Console.WriteLine($"Submitted result: {await RenvatoApi.SubmitResult(result)}");
RenvatoApi.DeactivateLicense("Pro");
// DeactivateLicense cannot be awaited: give its request a moment before the program ends.
await Task.Delay(1000);
Console.WriteLine("Licence deactivation sent");

var store = new DictionaryStore();
// A second CpuNode built with the same name, index and store reads the display name back, which
// shows the rename was kept in the store rather than only in the first object.
var node = new CpuNode(SystemInfo.CpuName, "0", store);
node.ChangeDisplayName("Benchmark CPU");
Console.WriteLine($"\nNode {node.Path()} ({node.Kind()}) is now named '{new CpuNode(SystemInfo.CpuName, "0", store).DisplayName()}' in the store");
return 0;

/// <summary>
/// A CPU node of the hardware library, under /cpu/{index}.
/// </summary>
public class CpuNode(string baseName, string index, PropertyStore store) : NamedElement(baseName, new NodePath(null, "cpu", index), store)
{
    public override NodeKind Kind() => NodeKind.Cpu;

    /// <summary>
    /// This node has no sensors, so there is nothing to refresh.
    /// </summary>
    public override void Refresh() { }
}

/// <summary>
/// The PropertyStore a caller hands the hardware library: values kept in memory.
/// </summary>
public class DictionaryStore : Dictionary<string, string>, PropertyStore
{
    public bool Contains(string name) => ContainsKey(name);

    public void SetValue(string name, string value) => this[name] = value;

    public string GetValue(string name, string defaultValue) => TryGetValue(name, out var value) ? value : defaultValue;

    /// <summary>
    /// Implemented explicitly because Dictionary's Remove returns bool while PropertyStore's
    /// returns nothing; it calls Dictionary's Remove.
    /// </summary>
    void PropertyStore.Remove(string name) => Remove(name);
}
