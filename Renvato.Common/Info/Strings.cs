using System.Globalization;
using System.Resources;

namespace Renvato.Common.Info {
    /// <summary>
    /// Strongly typed access to Strings.resx.
    /// </summary>
    public static class Strings {
        public static ResourceManager ResourceManager { get; } = new ResourceManager("Renvato.Common.Info.Strings", typeof(Strings).Assembly);

        /// <summary>
        /// The HTML share page; Result.HTML fills {0} to {19}.
        /// </summary>
        public static string ShareTemplate => ResourceManager.GetString("ShareTemplate", CultureInfo.CurrentUICulture);
    }
}
