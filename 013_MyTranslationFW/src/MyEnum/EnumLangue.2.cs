/*
 * Declares language enumerations, one of them serialized by data-contract member names, and a
 * helper that lists which of its values are offered.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MyTranslation.FW.MyEnum
{
    /// <summary>Enumeration des langues possibles pour les templates de sauvegarde</summary>
    [DataContract(Name = "Language", Namespace = "TelbeZa.DataContract")]
    public enum EnumLangue
    {
        [EnumMember(Value = "French")]
        Francais = 0,
        [EnumMember(Value = "English")]
        Anglais = 1,
        /// <summary>
        /// Serialized as "OldVersion" rather than under its member name.
        /// </summary>
        [EnumMember(Value = "OldVersion")]
        Gray = 2,
    }

    public enum EnumLanguePourFormule
    {
        EnCours,
        Francais,
        Anglais
    }

    public static partial class EnumLangueHelper
    {
        /// <summary>
        /// Lazily yields Francais then Anglais, leaving out Gray.
        /// </summary>
        public static IEnumerable<EnumLangue> Available()
        {
            yield return EnumLangue.Francais;
            yield return EnumLangue.Anglais;
        }
    }
}
