/*
 * Imports GetDiskFreeSpaceEx; on a false return, Marshal.GetLastWin32Error gives the reason,
 * because SetLastError is set.
 */
using System.Runtime.InteropServices;

namespace Renvato.Common.Info {
    public static class NativeMethods {
        [DllImport("kernel32", CharSet = CharSet.Auto, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetDiskFreeSpaceEx(string lpDirectoryName, out ulong lpFreeBytesAvailable,
            out ulong lpTotalNumberOfBytes, out ulong lpTotalNumberOfFreeBytes);
    }
}
