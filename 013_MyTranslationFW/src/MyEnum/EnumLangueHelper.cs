/*
 * Yields two EnumLangue values, Francais then Anglais, lazily each time the sequence is
 * enumerated.
 */
using System.Collections.Generic;

namespace MyTranslation.FW.MyEnum
{
    public static partial class EnumLangueHelper
    {
        public static IEnumerable<EnumLangue> GetValues()
        {
            yield return EnumLangue.Francais;
            yield return EnumLangue.Anglais;
        }
    }
}
