/*
 * Stores one scheduled run of the tests: the CPU, GPU and RAM details of the machine, plus one raw
 * ulong result for each test.
 */
using LiteDB;

namespace Renvato.Common.Model.Pro {
	public class ScheduledTests {
		public ScheduledTests() { }

		public int Id { get; set; }
		public System.DateTime Date { get; set; }
		public int CpuClock { get; set; }
		public int CpuCores { get; set; }
		public string CpuName { get; set; }
		public ulong FloatResult { get; set; }
		public ulong ComputeResult { get; set; }
		public string GpuName { get; set; }
		public ulong HashResult { get; set; }
		public ulong Hash2Result { get; set; }
		public ulong IntResult { get; set; }
		public ulong RamResult { get; set; }
		public int RamSize { get; set; }
		public ulong WriteResult { get; set; }
		public ulong ReadResult { get; set; }

		/// <summary>
		/// CpuScore and RamScore are worked out through Algorithm on every read from the stored raw
		/// results, and BsonIgnore keeps LiteDB from saving them, so they always match the current
		/// fields.
		/// </summary>
		[BsonIgnore]
		public int CpuScore => Algorithm.CpuScore(IntResult, FloatResult, HashResult);

		[BsonIgnore]
		public int RamScore => Algorithm.RamScore(RamResult, RamSize);
	}
}
