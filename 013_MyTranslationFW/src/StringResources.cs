using System.Globalization;
using System.Resources;

namespace MyTranslation.FW
{
    /// <summary>
    /// The string resources that Traduction reads (StringResources.resx, French texts).
    /// </summary>
    internal static class StringResources
    {
        private static ResourceManager _ResourceManager;

        private static CultureInfo _Culture;

        /// <summary>
        /// The resource manager of StringResources.resx.
        /// </summary>
        internal static ResourceManager u() => _ResourceManager ??= new ResourceManager("MyTranslation.FW.StringResources", typeof(StringResources).Assembly);

        /// <summary>
        /// Sets the culture the texts are read in.
        /// </summary>
        internal static void u(CultureInfo culture) => _Culture = culture;

        /// <summary>
        /// The culture the texts are read in (null: the thread's UI culture).
        /// </summary>
        internal static CultureInfo nq() => _Culture;
    }
}
