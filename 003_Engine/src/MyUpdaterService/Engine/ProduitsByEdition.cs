using MyUpdater.BI.Classes;
using MyUpdater.BI.MyEnum;

namespace MyUpdaterService.Engine;

/// <summary>
/// Les produits d'une demande regroupés par édition, avec le dossier d'installation de chaque édition.
/// </summary>
public sealed class ProduitsByEdition
{
    private readonly Dictionary<EnumEdition, string> _repertoiresParEdition;
    private readonly Dictionary<EnumEdition, List<ProduitToProcess>> _produitsParEdition = new();

    /// <summary>
    /// Le dictionnaire est copié : les changements ultérieurs de l'argument ne l'atteignent pas.
    /// </summary>
    public ProduitsByEdition(Dictionary<EnumEdition, string> repertoireInstallationParEdtion)
    {
        _repertoiresParEdition = new Dictionary<EnumEdition, string>(repertoireInstallationParEdtion);
    }

    public void Add(ProduitDemanded produitDemanded, ProduitDemandedList produitDemandedList) => Ajouter(new ProduitToProcess(produitDemanded, produitDemandedList));

    /// <summary>
    /// Complète le produit déjà présent (même produit et plateforme) avec les informations du serveur, sinon ajoute le
    /// produit (dépendance) à installer.
    /// </summary>
    public void Add(ProduitInformation produitInformation, ProduitDemandedList produitDemandedList)
    {
        if (GetProduits(produitInformation.Produit.EnumProduit.ToEdition()).TryFindInstalledProduit(produitInformation.Produit.EnumProduit, produitInformation.Produit.Platform, out var produit))
        {
            produit.SetInformation(produitInformation);
            return;
        }

        Ajouter(new ProduitToProcess(produitInformation, produitDemandedList));
    }

    private void Ajouter(ProduitToProcess produit)
    {
        if (!_produitsParEdition.TryGetValue(produit.GetEdition(), out var produits))
        {
            _produitsParEdition[produit.GetEdition()] = produits = [];
        }

        produits.Add(produit);
    }

    public Dictionary<EnumEdition, List<ProduitToProcess>> GetProduitsParEdition() => _produitsParEdition;

    public IEnumerable<ProduitToProcess> GetProduits() => _produitsParEdition.Values.SelectMany(x => x);

    public List<ProduitToProcess> GetProduits(EnumEdition edition) => _produitsParEdition.TryGetValue(edition, out var produits) ? produits : [];

    public Dictionary<EnumEdition, string> GetRepertoiresParEdition() => _repertoiresParEdition;

    public List<ProduitToProcess> GetProduitsAInstaller() => GetProduits().Where(x => x.IsAInstaller()).ToList();

    public bool IsNewVersionAvailable() => GetProduits().Any(x => x.IsAInstaller());

    /// <summary>
    /// Version publiée du produit de même produit et plateforme : il est à installer quand elle est plus récente que la
    /// version installée, ou quand il n'est pas encore installé.
    /// </summary>
    public void SetVersion(Produit produit)
    {
        if (GetProduits(produit.EnumProduit.ToEdition()).TryFindInstalledProduit(produit.EnumProduit, produit.Platform, out var produitToProcess))
        {
            SetVersion(produitToProcess, produit.Version);
        }
    }

    public void SetVersion(ProduitToProcess produit, MyVersion version)
    {
        produit.SetVersion(version);
        if (produit.IsExisteDansProduitInstalle() || produit.GetProduitInstalled() == null || version > produit.GetProduitInstalled().Produit.Version)
        {
            produit.SetAction(ProduitToProcess.EnumAction.AInstaller);
        }
    }

    /// <summary>
    /// Retient le chemin du fichier mis en cache pour le produit téléchargé.
    /// </summary>
    public void SetTelecharged(ProduitTelecharged produitTelecharged)
    {
        foreach (var produit in GetProduits().Where(x => x.GetEnumProduit() == produitTelecharged.Produit.EnumProduit && x.GetPlatform() == produitTelecharged.Produit.Platform))
        {
            produit.SetCheminFichierTelecharged(produitTelecharged.Chemin);
        }
    }
}
