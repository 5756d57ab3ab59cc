/*
 * Holds one run's raw results together with the HMAC that each benchmark program reported. There
 * is one Hmac string per program and one ulong per measured value.
 */
namespace Renvato.Common.Tests
{
    /// <summary>
    ///     One local run, filled by the caller from the tests' TestReturns.
    /// </summary>
    public class LocalTestResults
    {
        /// <summary>
        /// The example program sets this to 1.
        /// </summary>
        public int Version { get; set; }

        public string TestGuid { get; set; }

        public string IntHmac { get; set; }

        public string FloatHmac { get; set; }

        public string HashHmac { get; set; }

        public string Hash2Hmac { get; set; }

        public string GraphicsHmac { get; set; }

        public string RamHmac { get; set; }

        /// <summary>
        /// One HMAC covers both WriteResult and ReadResult, because the disk program reports both
        /// in a single run.
        /// </summary>
        public string ReadWriteHmac { get; set; }

        public ulong IntResult { get; set; }

        public ulong FloatResult { get; set; }

        public ulong HashResult { get; set; }

        public ulong Hash2Result { get; set; }

        /// <summary>
        /// The example program never fills GraphicsResult, ComputeResult or RamResult, so they stay
        /// 0 there.
        /// </summary>
        public ulong GraphicsResult { get; set; }

        public ulong ComputeResult { get; set; }

        public ulong RamResult { get; set; }

        public ulong WriteResult { get; set; }

        public ulong ReadResult { get; set; }
    }
}
