using MyUpdater.BI.Classes;
using MyUpdater.BI.MyEnum;

namespace MyUpdaterService.Engine;

/// <summary>
/// Un produit de la demande en cours : sa version cible, l'action à mener, les informations du serveur, le fichier
/// téléchargé et son entrée dans la liste des produits installés.
/// </summary>
public sealed class ProduitToProcess
{
    public enum EnumAction
    {
        Aucune,
        AInstaller
    }

    private readonly string _repertoireEdition;
    private readonly bool _isIconeBureau;
    private readonly ProduitInstalled _produitInstalled;
    private readonly bool _isNouvelleEntree;
    private MyVersion _version = MyVersion.Empty;
    private EnumAction _action;
    private ProduitInformation _information;
    private string _cheminFichierTelecharged = string.Empty;

    public ProduitToProcess(ProduitDemanded produitDemanded, ProduitDemandedList produitDemandedList)
        : this(produitDemanded.EnumProduit, produitDemanded.Platform, produitDemanded.IsIconeACreer, produitDemandedList)
    {
    }

    /// <summary>
    /// Produit ajouté par le serveur (dépendance) : il est à installer.
    /// </summary>
    public ProduitToProcess(ProduitInformation produitInformation, ProduitDemandedList produitDemandedList)
        : this(produitInformation.Produit.EnumProduit, produitInformation.Produit.Platform, false, produitDemandedList)
    {
        SetInformation(produitInformation);
        _action = EnumAction.AInstaller;
    }

    private ProduitToProcess(EnumProduit enumProduit, EnumPlatform platform, bool isIconeBureau, ProduitDemandedList produitDemandedList)
    {
        EnumProduit = enumProduit;
        // Les compléments Office suivent la plateforme choisie pour eux, le serveur celle de la demande.
        Platform = enumProduit switch
        {
            EnumProduit.BusinessEvolutionBuilderAddins => produitDemandedList.GetPlatformAddInsOffice() ?? platform,
            EnumProduit.BusinessEvolutionServer => produitDemandedList.GetServerPlatform() ?? platform,
            _ => platform
        };
        _isIconeBureau = isIconeBureau;
        produitDemandedList.GetRepertoireInstallationParEdition().TryGetValue(GetEdition(), out _repertoireEdition);
        _produitInstalled = UpdaterServiceEngine.GetProduitInstalledListe().Produits.FirstOrDefault(x => x.EnumProduit == enumProduit);

        // Un produit non tiers jamais installé reçoit une nouvelle entrée, ajoutée à la liste après son installation.
        if (_produitInstalled == null && GetEdition() != EnumEdition.ThirdParty)
        {
            _produitInstalled = enumProduit switch
            {
                EnumProduit.BusinessEvolutionCenter => new ProduitInstalledCenter(MyVersion.Empty, Platform, produitDemandedList.GetRepertoireInstallationCenter(), produitDemandedList.GetPortSiteCenter(), produitDemandedList.GetIsSansInstallerCenterDansIIS()),
                EnumProduit.BusinessEvolutionServer => new ProduitInstalledServeurBE(MyVersion.Empty, Platform, string.Empty, produitDemandedList.GetServerSessionLogin(), produitDemandedList.GetServerSessionPassword(), produitDemandedList.GetServerPassword()),
                _ => new ProduitInstalled(new Produit(enumProduit, MyVersion.Empty, Platform), string.Empty)
            };
            _isNouvelleEntree = true;
        }
    }

    public EnumProduit EnumProduit { get; }

    public EnumPlatform Platform { get; }

    public EnumProduit GetEnumProduit() => EnumProduit;

    public EnumPlatform GetPlatform() => Platform;

    public EnumEdition GetEdition() => EnumProduit.ToEdition();

    public MyVersion GetVersion() => _version;

    public ProduitInstalled GetProduitInstalled() => _produitInstalled;

    public bool IsIconeBureau() => _isIconeBureau;

    public EnumFileType GetFileType() => _information.FileType;

    /// <summary>
    /// Vrai quand l'entrée installée est nouvelle et doit être ajoutée à la liste.
    /// </summary>
    public bool IsExisteDansProduitInstalle() => _isNouvelleEntree;

    public bool IsAInstaller() => _action == EnumAction.AInstaller;

    public void SetAction(EnumAction action) => _action = action;

    public void SetVersion(MyVersion version) => _version = version;

    /// <summary>
    /// Un produit tiers déjà présent sur le poste n'est ni téléchargé ni installé.
    /// </summary>
    public void SetIsThirdPart(Produit produit, bool isAInstaller) => _action = isAInstaller ? EnumAction.AInstaller : EnumAction.Aucune;

    /// <summary>
    /// Informations du serveur : fichier, taille, empreinte, dossier et exécutable ; leur version fait foi quand elle est connue.
    /// </summary>
    public void SetInformation(ProduitInformation produitInformation)
    {
        _information = produitInformation;
        if (!produitInformation.Produit.Version.IsEmpty)
        {
            _version = produitInformation.Produit.Version;
        }
    }

    public void SetCheminFichierTelecharged(string chemin) => _cheminFichierTelecharged = chemin;

    /// <summary>
    /// Le fichier téléchargé à installer.
    /// </summary>
    public string GetCheminRepertoireInstallationProduit() => _cheminFichierTelecharged;

    /// <summary>
    /// Le dossier du produit : celui du site pour le Center, sinon le dossier relatif donné par le serveur sous celui de
    /// l'édition, ou à défaut celui de l'entrée installée.
    /// </summary>
    public string GetCheminRepertoireInstallProduit()
        => EnumProduit != EnumProduit.BusinessEvolutionCenter && !string.IsNullOrEmpty(_information.ApplicationDossierRelatif) && _repertoireEdition != null
            ? Path.Combine(_repertoireEdition, _information.ApplicationDossierRelatif)
            : _produitInstalled?.CheminRepertoireInstallationProduit ?? string.Empty;

    public string GetNomExe() => _information.ApplicationNomFichier ?? _produitInstalled?.NomExe ?? string.Empty;

    public string GetCheminExe() => string.IsNullOrEmpty(GetNomExe()) || string.IsNullOrEmpty(GetCheminRepertoireInstallProduit()) ? string.Empty : Path.Combine(GetCheminRepertoireInstallProduit(), GetNomExe());

    public (Produit produit, string nomFichier, long tailleTotale, string hashContent) ToProduitATelecharger()
        => (new Produit(EnumProduit, _version, Platform), _information.NomComplet, _information.TailleTotale, _information.HashContent);
}
