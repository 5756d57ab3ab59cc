/*
 * Captures one finished benchmark run as a record that can be stored and shared. The
 * LocalTestResults constructor stamps the current time, builds a Score and a local SystemModel,
 * copies the per-test HMAC strings into Verifications, and computes Checksum last over the
 * filled-in object. JSON and LiteDB attributes decide which properties each store keeps. Name and
 * HTML turn the record into a short list title and a share page.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Humanizer;
using LiteDB;
using Newtonsoft.Json;
using Renvato.Common.Info;
using Renvato.Common.Tests;

namespace Renvato.Common.Model
{
    public class Result
    {
        public Result()
        {
        }

        /// <summary>
        /// A null argument returns at once and leaves every property at its default, Score and
        /// System included.
        /// </summary>
        public Result(LocalTestResults localTestResults)
        {
            if (localTestResults == null)
                return;
            Date = DateTime.Now;
            RenvatoVersion = localTestResults.Version;
            Score = new Score(localTestResults);
            System = new SystemModel(true);
            TestGuid = localTestResults.TestGuid;
            Verifications = new Dictionary<string, string>
            {
                {"Int", localTestResults.IntHmac},
                {"Float", localTestResults.FloatHmac},
                {"Hash", localTestResults.HashHmac},
                {"Hash2", localTestResults.Hash2Hmac},
                {"Graphics", localTestResults.GraphicsHmac},
                {"Ram", localTestResults.RamHmac},
                {"ReadWrite", localTestResults.ReadWriteHmac}
            };
            // This runs after every other property is set, so the checksum covers them all;
            // Checksum itself is still null while it is computed.
            Checksum = ToString();
        }

        /// <summary>
        /// Ignored only for JSON, so exports omit the database key while LiteDB still stores it.
        /// </summary>
        [JsonIgnore] public int Id { get; set; }

        [BsonIgnore] public string RenvatoApp { get; } = Const.App;

        public int RenvatoVersion { get; set; }

        public string TestGuid { get; set; }

        public string Checksum { get; set; }

        [JsonConverter(typeof(CustomDateTimeConverter))]
        public DateTime Date { get; set; }

        public Score Score { get; set; }

        public SystemModel System { get; set; }

        public Dictionary<string, string> Verifications { get; set; }

        /// <summary>
        /// Like CustomName and TabOpen, this is kept in LiteDB but left out of JSON exports.
        /// </summary>
        [JsonIgnore] public bool Checked { get; set; }

        [JsonIgnore]
        public string Name
        {
            // Both the humanized date and a custom name are cut to 14 characters plus "...". For
            // example, a CustomName of "My gaming desktop" (17 characters) becomes "My gaming
            // desk...", which is placed between the total score with its separator and
            // Const.SecondTitle.
            get
            {
                var cut = 14;
                // Passing false tells Humanizer that Date is local time, which matches the
                // DateTime.Now the constructor stores.
                var humanizeDate = Date.Humanize(false);
                var dateName = humanizeDate.Length > cut ? humanizeDate.Substring(0, cut) + "..." : humanizeDate;
                if (string.IsNullOrEmpty(CustomName))
                {
                    return Score.TotalScore + Const.ProductSeparator + dateName + Const.SecondTitle;
                }
                dateName = CustomName.Length > cut ? CustomName.Substring(0, cut) + "..." : CustomName;
                return Score.TotalScore + Const.ProductSeparator + dateName + Const.SecondTitle;
            }
        }

        [JsonIgnore] public string CustomName { get; set; }

        [JsonIgnore] public bool TabOpen { get; set; }

        public string JSON(bool readable = true)
        {
            var serializeFormat = Formatting.None;
            if (readable)
            {
                serializeFormat = Formatting.Indented;
            }
            return JsonConvert.SerializeObject(this, serializeFormat);
        }

        public string HTML()
        {
            var template = Strings.ShareTemplate;
            // These Type values match the tags SystemModel gives the CPU and GPU parts.
            // ToArray()[0] throws if either part is absent.
            var cpuParts = System.Parts.Where(p => p.Type == "5q4p-zxx");
            var gpuParts = System.Parts.Where(p => p.Type == "23tk-zzz");
            var customNameString = string.IsNullOrEmpty(CustomName) ? string.Empty : Const.ProductSeparator + CustomName + Const.SecondTitle;
            // The arguments bind by position to the template's placeholders {0} to {19}. The date
            // prints as month name, day, year, a literal [UTC] and the zone offset.
            // customNameString is empty when no custom name is set.
            return string.Format(CultureInfo.CurrentCulture, template,
                    Score.TotalScore, Date.ToString("MMMM dd, yyyy '[UTC]' zzz",
                        CultureInfo.CurrentCulture),
                    System.Os, cpuParts.ToArray()[0].Name, SystemInfo.FormatGHz(Score.CpuClock),
                    gpuParts.ToArray()[0].Name, SystemInfo.FormatRam(System.RamSize), Score.RamScore, Score.RamResult,
                    Score.CpuScore, Score.FloatResult, Score.IntResult, Score.HashResult, Score.GpuScore,
                    Score.GraphicsResult, Score.ComputeResult, Score.DiskScore, Score.WriteResult, Score.ReadResult,
                    customNameString);
        }

        /// <summary>
        /// Declared new and private, so it hides object.ToString only inside this class: the
        /// constructor's ToString() call reaches this method, while outside callers still get the
        /// inherited one.
        /// </summary>
        private new string ToString()
        {
            return "M27(IV2UHc".HmacSha256("JTSh2JTSTieH23t3R2..", this);
        }
    }
}
