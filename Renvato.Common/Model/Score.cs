/*
 * Holds the raw per-test results of one run and derives the CPU, GPU, RAM, disk and total scores
 * from them through Algorithm each time they are read. The LocalTestResults constructor copies the
 * results and takes RAM size, CPU clock and core count from SystemInfo at that moment.
 */
using Newtonsoft.Json;
using Renvato.Common.Info;
using Renvato.Common.Tests;

namespace Renvato.Common.Model
{
    public class Score
    {
        public Score()
        {
        }

        public Score(LocalTestResults localTestsResults)
        {
            // A null argument leaves every result and machine value at zero.
            if (localTestsResults == null)
                return;
            FloatResult = localTestsResults.FloatResult;
            IntResult = localTestsResults.IntResult;
            HashResult = localTestsResults.HashResult;
            Hash2Result = localTestsResults.Hash2Result;
            RamResult = localTestsResults.RamResult;
            WriteResult = localTestsResults.WriteResult;
            ReadResult = localTestsResults.ReadResult;
            GraphicsResult = localTestsResults.GraphicsResult;
            ComputeResult = localTestsResults.ComputeResult;
            RamSize = SystemInfo.RamSize;
            CpuClock = SystemInfo.CpuSpeed;
            CpuCores = SystemInfo.CpuProcessorCount;
        }

        public int CpuClock { get; set; }

        public int CpuCores { get; set; }

        /// <summary>
        /// The scores are computed on every read from the current results, so changing a result
        /// changes the scores with it.
        /// </summary>
        public int CpuScore => Algorithm.CpuScore(IntResult, FloatResult, HashResult);

        public ulong FloatResult { get; set; }

        public int GpuScore => Algorithm.GpuScore(GraphicsResult, ComputeResult);

        public ulong GraphicsResult { get; set; }

        public ulong ComputeResult { get; set; }

        public ulong HashResult { get; set; }

        public ulong Hash2Result { get; set; }

        public int DiskScore => Algorithm.DiskScore(WriteResult, ReadResult);

        public ulong IntResult { get; set; }

        public ulong RamResult { get; set; }

        public int RamScore => Algorithm.RamScore(RamResult, RamSize);

        public int TotalScore => Algorithm.RenvatoScore(CpuScore, GpuScore, RamScore, DiskScore);

        public ulong WriteResult { get; set; }

        public ulong ReadResult { get; set; }


        /// <summary>
        /// RamSize is left out of JSON, so a Score read back from JSON has RamSize 0, and RamScore
        /// is then computed from that 0.
        /// </summary>
        [JsonIgnore] public int RamSize { get; set; }
    }
}
