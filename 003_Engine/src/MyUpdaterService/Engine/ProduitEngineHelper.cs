using MyUpdater.BI.MyEnum;
using System.Collections.Generic;
using System.Linq;

namespace MyUpdaterService.Engine;

public static class ProduitEngineHelper
{
    /// <summary>
    /// Family products match on product alone and ignore platform. All other products need both
    /// product and platform to match.
    /// </summary>
    internal static bool TryFindInstalledProduit(this List<ProductInstaller> installers, EnumProduit produit, EnumPlatform? platform, [System.Diagnostics.CodeAnalysis.MaybeNullWhen(false)] out ProductInstaller installer)
    {
        installer = null;

        if (installers.Count == 0)
        {
            return false;
        }

        if (produit.ToEdition() == EnumEdition.Family)
        {
            installer = installers.Find(pd => pd.EnumProduit == produit);
        }
        else
        {
            installer = installers.Find(pd => pd.EnumProduit == produit && pd.Platform == platform);
        }

        if (installer is null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Installer entries are left out. All other products are kept in their original order.
    /// </summary>
    internal static List<ProductInstaller> FilterInstalledProduits(this List<ProductInstaller> installers)
    {
        return installers.Where(pd => pd.EnumProduit != EnumProduit.Installer).ToList();
    }

    internal static string GetRepertoireForProduit(this Dictionary<EnumEdition, string> repertoireInstallationParEdtion, EnumProduit produit)
    {
        return repertoireInstallationParEdtion.GetRepertoireDInstallationParEdition(produit.ToEdition());
    }

    /// <summary>
    /// Family returns an empty string without a lookup. Any other edition missing from the
    /// dictionary throws KeyNotFoundException.
    /// </summary>
    public static string GetRepertoireDInstallationParEdition(this Dictionary<EnumEdition, string> repertoireInstallationParEdtion, EnumEdition enumEdition)
    {
        string lv_Retour = enumEdition is EnumEdition.Family ? string.Empty : repertoireInstallationParEdtion[enumEdition];
        return lv_Retour;
    }
}
