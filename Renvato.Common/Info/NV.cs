using System;

namespace Renvato.Common.Info {
    /// <summary>
    /// The web service's addresses, under the base address in the setting RENVATO_API, read on
    /// every call.
    /// </summary>
    public static class NV {
        static string Base => (Environment.GetEnvironmentVariable("RENVATO_API") ?? "http://localhost:5000").TrimEnd('/');

        public static string ReleaseApi => Base + "/release";
        public static string LoginApi => Base + "/login";
        public static string LicenseApi => Base + "/license";
        public static string ResultApi => Base + "/result";
    }
}
