using System;
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Renvato.Common.Tests
{
    public static class TestHelper
    {
        public static string Sha256(string text)
        {
            using (var sha = SHA256.Create())
            {
                return Hex(sha.ComputeHash(Encoding.UTF8.GetBytes(text)));
            }
        }

        /// <summary>
        ///     HMAC-SHA256 of the object's JSON, keyed with the two strings, as hex.
        /// </summary>
        public static string HmacSha256(this string key, string key2, object value)
        {
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key + key2)))
            {
                return Hex(hmac.ComputeHash(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value))));
            }
        }

        /// <summary>
        ///     Runs a benchmark program hidden and reads the one JSON line it prints. Throws
        ///     TimeoutException past the timeout (the program is killed), and throws when it exits
        ///     with an error or reports another test guid or name.
        /// </summary>
        public static async Task<TestReturn> RunCommandWithTimeout(string path, string args, TimeSpan timeout,
            string testGuid, string testName)
        {
            var startInfo = new ProcessStartInfo(path, args)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden,
                RedirectStandardOutput = true
            };
            using (var process = Process.Start(startInfo))
            {
                var output = process.StandardOutput.ReadToEndAsync();
                if (!await Task.Run(() => process.WaitForExit((int)timeout.TotalMilliseconds)).ConfigureAwait(true))
                {
                    process.Kill();
                    throw new TimeoutException(path + " ran past " + timeout);
                }
                if (process.ExitCode != 0)
                {
                    throw new Exception(path + " exited with code " + process.ExitCode);
                }
                var line = (await output.ConfigureAwait(true)).Split('\n').Last(l => l.Trim().Length > 0);
                var testReturn = JsonConvert.DeserializeObject<TestReturn>(line);
                if (testReturn.TestGuid != testGuid || testReturn.Name != testName)
                {
                    throw new Exception(path + " reported test " + testReturn.Name + " " + testReturn.TestGuid);
                }
                return testReturn;
            }
        }

        static string Hex(byte[] bytes)
        {
            return string.Concat(bytes.Select(b => b.ToString("x2")));
        }
    }
}
