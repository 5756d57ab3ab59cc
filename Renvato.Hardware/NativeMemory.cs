/*
 * Declares the kernel32 calls that count processor groups and pin the current thread to a group or
 * an affinity mask.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// kernel32's processor-group calls that SizeLimits uses.
/// </summary>
internal static class NativeMemory
{
    /// <summary>
    /// Laid out as GROUP_AFFINITY.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct ProbeRequest
    {
        /// <summary>
        /// Pointer-sized like the native mask, so it has 32 bits in a 32-bit process.
        /// </summary>
        public UIntPtr Mask;
        public ushort Group;
        /// <summary>
        /// The three reserved words pad the structure to its native size and stay zero.
        /// </summary>
        public ushort reserved0;
        public ushort reserved1;
        public ushort reserved2;
    }

    [DllImport("kernel32")]
    internal static extern ushort GetActiveProcessorGroupCount();

    /// <summary>
    /// Returns a pseudo-handle that is valid only in the calling thread and needs no closing.
    /// </summary>
    [DllImport("kernel32")]
    internal static extern IntPtr GetCurrentThread();

    /// <summary>
    /// On a false return, Marshal.GetLastWin32Error gives the reason.
    /// </summary>
    [DllImport("kernel32", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    internal static extern bool SetThreadGroupAffinity(IntPtr thread, ref ProbeRequest groupAffinity, out ProbeRequest previousGroupAffinity);

    [DllImport("kernel32", SetLastError = true)]
    internal static extern UIntPtr SetThreadAffinityMask(IntPtr thread, UIntPtr affinityMask);
}
