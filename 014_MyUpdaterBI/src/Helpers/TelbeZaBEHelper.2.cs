using System.Collections.Generic;

namespace MyUpdater.BI.Helpers
{
    public static partial class TelbeZaBEHelper
    {
        /// <summary>
        /// External dependency names for TelbeZa. The iterator is lazy, and every enumeration
        /// yields the same eleven entries in this order.
        /// </summary>
        public static IEnumerable<string> DependancesExternes()
        {
            yield return "Microsoft.AspNetCore.Server.IIS";
            yield return "System.Drawing.Common";
            yield return "System.DirectoryServices.AccountManagement";
            yield return "Microsoft.CodeAnalysis.CSharp";
            yield return "SixLabors.ImageSharp";
            yield return "SixLabors.ImageSharp.Drawing";
            yield return "DocumentFormat.OpenXml";
            yield return "ExcelNumberFormat";
            yield return "PDFsharpCore";
            yield return "ZXing.Net";
            yield return "Taka.EmbedFont";
        }
    }
}
