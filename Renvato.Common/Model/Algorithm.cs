/*
 * Each component method pairs its raw results with their reference constants and adds the points.
 * RenvatoScore only adds component scores that are already computed, so callers work out the four
 * components first.
 */
namespace Renvato.Common.Model
{
    /// <summary>
    /// Each result scores 1000 points per fixed reference value it reaches, so a higher result
    /// gives a higher score and zero gives 0. The total is the sum of the four sub-scores.
    /// </summary>
    public static class Algorithm
    {
        /// <summary>
        /// A result equal to its reference earns exactly 1000 points; an int result of 2.5e9 gives
        /// 2500.
        /// </summary>
        const double IntReference = 1e9;
        const double FloatReference = 1e9;
        const double HashReference = 5e8;
        const double GraphicsReference = 1e4;
        const double ComputeReference = 1e4;
        const double WriteReference = 5e8;
        const double ReadReference = 5e8;
        const double RamReference = 1e10;
        /// <summary>
        /// RAM size is scored in MB, so 8192 MB gives 500 points and 32768 MB gives 2000.
        /// </summary>
        const double RamSizeReference = 16384;

        public static int CpuScore(ulong intResult, ulong floatResult, ulong hashResult)
        {
            return Points(intResult, IntReference) + Points(floatResult, FloatReference) + Points(hashResult, HashReference);
        }

        public static int GpuScore(ulong graphicsResult, ulong computeResult)
        {
            return Points(graphicsResult, GraphicsReference) + Points(computeResult, ComputeReference);
        }

        public static int DiskScore(ulong writeResult, ulong readResult)
        {
            return Points(writeResult, WriteReference) + Points(readResult, ReadReference);
        }

        public static int RamScore(ulong ramResult, int ramSizeMb)
        {
            // The RAM score adds a throughput scored against 1e10 to the installed size scored
            // against 16384 MB.
            return Points(ramResult, RamReference) + Points(ramSizeMb, RamSizeReference);
        }

        public static int RenvatoScore(int cpuScore, int gpuScore, int ramScore, int diskScore)
        {
            return cpuScore + gpuScore + ramScore + diskScore;
        }

        /// <summary>
        /// The cast drops any fraction: a write result of 1.2345e8 against 5e8 gives 246.9, so 246.
        /// </summary>
        static int Points(double result, double reference)
        {
            return (int)(result * 1000 / reference);
        }
    }
}
