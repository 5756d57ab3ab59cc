using System;
using System.Runtime.InteropServices;

/// <summary>
/// kernel32's processor-group calls, under the names SizeLimits uses.
/// </summary>
internal static class NativeMemory
{
    /// <summary>
    /// GROUP_AFFINITY: sr is the mask, ss the group.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct ProbeRequest
    {
        public UIntPtr sr;
        public ushort ss;
        public ushort reserved0;
        public ushort reserved1;
        public ushort reserved2;
    }

    [DllImport("kernel32", EntryPoint = "GetActiveProcessorGroupCount")]
    internal static extern ushort nu();

    [DllImport("kernel32", EntryPoint = "GetCurrentThread")]
    internal static extern IntPtr nt();

    [DllImport("kernel32", EntryPoint = "SetThreadGroupAffinity", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    internal static extern bool nt(IntPtr thread, ref ProbeRequest groupAffinity, out ProbeRequest previousGroupAffinity);

    [DllImport("kernel32", EntryPoint = "SetThreadAffinityMask", SetLastError = true)]
    internal static extern UIntPtr nt(IntPtr thread, UIntPtr affinityMask);
}
