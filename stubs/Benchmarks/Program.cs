// Stand-in for the five benchmark programs that the benchmark library runs. The build copies this
// launcher under each program's file name (Const.App_*), and it does the work of the name it was
// started under: Int, Float, Hash (SHA3-256), Hash2 (xxHash64) or ReadWrite. It prints one JSON
// TestReturn whose Hmac is HMAC-SHA256 over the name and results, keyed with the test guid.
using System.Diagnostics;
using System.IO.Hashing;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

var name = Path.GetFileNameWithoutExtension(Environment.ProcessPath)!.Replace("Renvato", "");
string? Arg(string key) => Array.IndexOf(args, key) is var i and >= 0 && i + 1 < args.Length ? args[i + 1] : null;
var testGuid = Arg("--testGuid") ?? "";
var cores = int.TryParse(Arg("--cores"), out var count) && count > 0 ? count : Environment.ProcessorCount;
var block = RandomNumberGenerator.GetBytes(1 << 20);

ulong[] results = name switch
{
    "Int" => [Rate(() => { long sum = 0; for (long i = 0; i < 1_000_000; i++) sum += i; return (1_000_000, sum); })],
    "Float" => [Rate(() => { double x = 1; for (int i = 0; i < 500_000; i++) x = x * 1.0000001 + 0.5; return (1_000_000, (long)x); })],
    "Hash" => [Rate(() => (block.Length, SHA3_256.HashData(block)[0]))],
    "Hash2" => [Rate(() => (block.Length, (long)XxHash64.HashToUInt64(block)))],
    "ReadWrite" => ReadWrite(Arg("--testpath") ?? Path.GetTempPath()),
    _ => throw new ArgumentException("Unknown benchmark program " + name)
};
var hmac = HMACSHA256.HashData(Encoding.UTF8.GetBytes(testGuid), Encoding.UTF8.GetBytes(name + string.Join(",", results)));
Console.WriteLine(JsonSerializer.Serialize(new { TestGuid = testGuid, Name = name, Results = results, Hmac = Convert.ToHexStringLower(hmac) }));

// Work units per second over about a second, on `cores` threads. Each step gives its units and a
// value that is kept, so the work is not optimised away.
ulong Rate(Func<(long Units, long Value)> step)
{
    long units = 0, kept = 0;
    var clock = Stopwatch.StartNew();
    Parallel.For(0, cores, new ParallelOptions { MaxDegreeOfParallelism = cores }, _ =>
    {
        long done = 0;
        while (clock.ElapsedMilliseconds < 1000)
        {
            var (stepUnits, value) = step();
            done += stepUnits;
            Interlocked.Add(ref kept, value);
        }
        Interlocked.Add(ref units, done);
    });
    GC.KeepAlive(kept);
    return (ulong)(units / clock.Elapsed.TotalSeconds);
}

// Writes a 256 MiB file, reads it back and deletes it: bytes per second written, then read.
ulong[] ReadWrite(string folder)
{
    const int blocks = 256;
    var file = Path.Combine(folder, "renvato-" + testGuid + ".tmp");
    var clock = Stopwatch.StartNew();
    using (var stream = new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.None, 1 << 20, FileOptions.WriteThrough))
    {
        for (var i = 0; i < blocks; i++) stream.Write(block);
        stream.Flush(true);
    }
    var write = blocks * block.Length / clock.Elapsed.TotalSeconds;
    clock.Restart();
    using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.None, 1 << 20, FileOptions.DeleteOnClose))
    {
        var buffer = new byte[block.Length];
        while (stream.Read(buffer) > 0) { }
    }
    return [(ulong)write, (ulong)(blocks * block.Length / clock.Elapsed.TotalSeconds)];
}
