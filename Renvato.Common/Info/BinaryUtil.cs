/*
 * Asks Windows' WinVerifyTrust whether a file's signature is trusted. Verify copies a
 * WinTrustFileInfo holding the path into unmanaged memory, points a WinTrustData at that copy and
 * calls WinVerifyTrust with no parent window. The unmanaged copy is released in finally, so it is
 * freed even when the call throws.
 */
using System;
using System.Runtime.InteropServices;

namespace Renvato.Common.Info {
    /// <summary>
    /// Checks a program's signature with WinVerifyTrust before it is run.
    /// </summary>
    public static class BinaryUtil {
        /// <summary>
        /// A copy of this GUID is passed by ref in Verify, so the readonly static itself is never
        /// handed to native code.
        /// </summary>
        static readonly Guid GenericVerifyV2 = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        class WinTrustFileInfo {
            /// <summary>
            /// The API reads cbStruct as the structure's size, so it is set from the marshalled
            /// size, not the managed one.
            /// </summary>
            public int cbStruct = Marshal.SizeOf(typeof(WinTrustFileInfo));
            public string pcwszFilePath;
            public IntPtr hFile;
            public IntPtr pgKnownSubject;
        }

        [StructLayout(LayoutKind.Sequential)]
        class WinTrustData {
            public int cbStruct = Marshal.SizeOf(typeof(WinTrustData));
            public IntPtr pPolicyCallbackData;
            public IntPtr pSIPClientData;
            public UiChoice dwUIChoice = UiChoice.NoUI;
            public int fdwRevocationChecks;
            public UnionChoice dwUnionChoice = UnionChoice.File;
            /// <summary>
            /// Must point at an unmanaged WinTrustFileInfo; Verify sets it to the block it
            /// allocates.
            /// </summary>
            public IntPtr pFile;
            public int dwStateAction;
            public IntPtr hWVTStateData;
            public IntPtr pwszURLReference;
            public int dwProvFlags;
            public int dwUIContext;
            public IntPtr pSignatureSettings;
        }

        [DllImport("wintrust")]
        static extern int WinVerifyTrust(IntPtr hwnd, [In] ref Guid pgActionID, [In] WinTrustData pWVTData);

        /// <summary>
        /// True only when WinVerifyTrust accepts the file (returns 0).
        /// </summary>
        public static bool Verify(string path) {
            var file = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WinTrustFileInfo)));
            try {
                Marshal.StructureToPtr(new WinTrustFileInfo { pcwszFilePath = path }, file, false);
                var action = GenericVerifyV2;
                // Any nonzero return, such as for a missing or unsigned file, gives false.
                return WinVerifyTrust(IntPtr.Zero, ref action, new WinTrustData { pFile = file }) == 0;
            } finally {
                // DestroyStructure frees the path string that StructureToPtr allocated inside the
                // block, so it must run before the block itself is freed.
                Marshal.DestroyStructure(file, typeof(WinTrustFileInfo));
                Marshal.FreeHGlobal(file);
            }
        }
    }
}
