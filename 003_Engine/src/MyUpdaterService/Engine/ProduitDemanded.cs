/*
 * Describes one requested product: its product value, its platform and whether an icon should be
 * created. It can be built from explicit values or from server product information, and in the
 * second case no icon is requested. Only Platform can change after construction. ToDebug renders
 * the product as one string.
 */
using MyUpdater.BI.Classes;
using MyUpdater.BI.MyEnum;

namespace MyUpdaterService.Engine;

public sealed class ProduitDemanded
{
    private readonly EnumProduit _enumProduit;
    private EnumPlatform _platform;
    private readonly bool _isIconeACreer;

    public ProduitDemanded(EnumProduit enumProduit, EnumPlatform platform, bool isIconeACreer)
    {
        _enumProduit = enumProduit;
        // Assigned through the property, because Platform is the only member that stays writable
        // after construction.
        Platform = platform;
        _isIconeACreer = isIconeACreer;
    }

    public ProduitDemanded(ProduitInformation produitInformation)
    {
        _enumProduit = produitInformation.Produit.EnumProduit;
        Platform = produitInformation.Produit.Platform;
        // Products built from server information never ask for an icon.
        _isIconeACreer = false;
    }

    public EnumProduit EnumProduit => _enumProduit;

    public EnumPlatform Platform
    {
        get => _platform;
        set => _platform = value;
    }

    public bool IsIconeACreer => _isIconeACreer;

    public string ToDebug()
    {
        string lv_Retour = string.Empty;
        lv_Retour += EnumProduit.ToString();
        // The icon suffix is appended only when an icon is requested, so the string has either two
        // parts or three.
        lv_Retour += StringTable.br(-674646413) + Platform.ToString();
        if (IsIconeACreer)
        {
            lv_Retour += StringTable.br(-674646427);
        }
        return lv_Retour;
    }
}
