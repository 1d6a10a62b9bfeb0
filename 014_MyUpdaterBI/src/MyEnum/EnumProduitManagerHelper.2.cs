/*
 * Supplies a fixed, ordered sequence of six EnumProduitManager values, private to the partial
 * helper class.
 */
using System.Collections.Generic;

namespace MyUpdater.BI.MyEnum
{
    public static partial class EnumProduitManagerHelper

    {

        /// <summary>
        /// The list is written out by hand, so a new enum member is returned only after a yield
        /// line is added here.
        /// </summary>
        private static IEnumerable<EnumProduitManager> GetAllProduit()
        {
            yield return EnumProduitManager.Administrator;
            yield return EnumProduitManager.Builder;
            yield return EnumProduitManager.Data;
            yield return EnumProduitManager.Page;
            yield return EnumProduitManager.Server;
            yield return EnumProduitManager.Center;
        }
    }
}
