using MyUpdater.BI.Classes;
using MyUpdater.BI.MyEnum;
using System.Collections.Generic;
using System.Linq;

namespace MyUpdaterService.Engine;

public static class ProduitEngineHelper
{
    extension(ProduitInstalled produitInstalled)
    {
        public EnumPlatform Platform => produitInstalled.Produit.Platform;
    }

    extension(Produit produit)
    {
        public EnumEdition Edition => produit.EnumProduit.ToEdition();

        public bool IsUpdatable() => produit.EnumProduit.IsUpdatable();
    }

    /// <summary>
    /// Les produits tiers ne sont pas demandés : ils reviennent du serveur comme dépendances.
    /// </summary>
    public static bool IsUpdatable(this EnumProduit enumProduit) => enumProduit.ToEdition() != EnumEdition.ThirdParty;

    /// <summary>
    /// Le serveur a fourni un fichier à installer.
    /// </summary>
    public static bool IsForInstall(this ProduitInformation produitInformation) => !string.IsNullOrEmpty(produitInformation.NomComplet);

    public static (Produit produit, string nomFichier, long tailleTotale, string hashContent) ToProduitATelecharger(this ProduitInformation produitInformation)
        => (produitInformation.Produit, produitInformation.NomComplet, produitInformation.TailleTotale, produitInformation.HashContent);

    /// <summary>
    /// Third-party products match on product alone and ignore platform. All other products need both
    /// product and platform to match.
    /// </summary>
    internal static bool TryFindInstalledProduit(this List<ProduitToProcess> installers, EnumProduit produit, EnumPlatform? platform, [System.Diagnostics.CodeAnalysis.MaybeNullWhen(false)] out ProduitToProcess installer)
    {
        installer = null;

        if (installers.Count == 0)
        {
            return false;
        }

        if (produit.ToEdition() == EnumEdition.ThirdParty)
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

    internal static string GetRepertoireForProduit(this Dictionary<EnumEdition, string> repertoireInstallationParEdtion, EnumProduit produit)
    {
        return repertoireInstallationParEdtion.GetRepertoireDInstallationParEdition(produit.ToEdition());
    }

    /// <summary>
    /// ThirdParty returns an empty string without a lookup. Any other edition missing from the
    /// dictionary throws KeyNotFoundException.
    /// </summary>
    public static string GetRepertoireDInstallationParEdition(this Dictionary<EnumEdition, string> repertoireInstallationParEdtion, EnumEdition enumEdition)
    {
        string lv_Retour = enumEdition is EnumEdition.ThirdParty ? string.Empty : repertoireInstallationParEdtion[enumEdition];
        return lv_Retour;
    }
}
