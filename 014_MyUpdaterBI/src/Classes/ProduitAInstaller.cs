using System;

namespace MyUpdater.BI.Classes;
/// <summary>
/// Le product a installé
/// </summary>
public readonly struct ProduitAInstaller : IEquatable<ProduitAInstaller>
{
    
    
    /// <summary>
    /// default(ProduitAInstaller) leaves Produit, the paths and Installateur null, and the port
    /// zero.
    /// </summary>
    private readonly Produit m_Produit;
    private readonly string m_CheminFichierAInstaller;
    private readonly string m_CheminRepertoireDInstallation;
    private readonly string m_CheminExeDuProduit;
    private readonly bool m_IsIconeACreer;
    private readonly int m_PortSiteInstallerCenter;
    private readonly string m_CheminInstallCenter;
    private readonly bool m_IsSansInstallerCenterDansIIS;

    
    
    /// <summary>
    /// Le product à installé
    /// </summary>
    /// <param name="produit">Le produit</param>
    /// <param name="cheminFichierAInstaller">Le chemin du fichier a installé</param>
    /// <param name="cheminRepertoireDInstallation">Le chemin du répertoire d'installation</param>
    /// <param name="isIconeACreer">Doit-on créer les icones</param>
    /// <param name="installateur">Données pour l'installateur</param>
    /// <param name="cheminExeProduit">Chemin de l Exe du produit</param>
    /// <param name="cheminInstallCenter">Chemin du fichier d'installation de server</param>
    /// <param name="port">Port du site</param>
    /// <param name="isSansInstallerCenterDansIIS">Installation sans site web</param>
    public ProduitAInstaller(Produit produit, string cheminFichierAInstaller, string cheminRepertoireDInstallation,
        bool isIconeACreer, InstallateurServiceBE? installateur, string cheminExeProduit, string cheminInstallCenter,
        int port, bool isSansInstallerCenterDansIIS)
    {
        m_Produit = produit;
        m_CheminFichierAInstaller = cheminFichierAInstaller;
        m_CheminRepertoireDInstallation = cheminRepertoireDInstallation;
        m_IsIconeACreer = isIconeACreer;
        // Installateur is the only public field; the other members are read through properties.
        Installateur = installateur;
        m_CheminExeDuProduit = cheminExeProduit;
        m_PortSiteInstallerCenter = port;
        m_CheminInstallCenter = cheminInstallCenter;
        m_IsSansInstallerCenterDansIIS = isSansInstallerCenterDansIIS;
    }
    
    /// <summary>
    /// Le product
    /// </summary>
    public Produit Produit => m_Produit;

    /// <summary>
    /// Chemin du fichier a installer
    /// </summary>
    public string CheminFichierAInstaller => m_CheminFichierAInstaller;

    /// <summary>
    /// Données pour l'installateur
    /// </summary>
    public readonly InstallateurServiceBE? Installateur;

    /// <summary>
    /// Chemin du répertoire de destination
    /// </summary>
    public string CheminRepertoireDInstallation => m_CheminRepertoireDInstallation;

    /// <summary>
    /// Chemin de l Exe du produit
    /// </summary>
    public string CheminExeProduit => m_CheminExeDuProduit;

    /// <summary>
    /// Doit-on créer les icones du produit ?
    /// </summary>
    public bool IsIconeACreer => m_IsIconeACreer;
    
    /// <summary>
    /// Port 
    /// </summary>
    public int PortSiteCenter => m_PortSiteInstallerCenter;
    /// <summary>
    /// chemin du fichier d'installation de server
    /// </summary>
    public string CheminInstallCenter => m_CheminInstallCenter;
    /// <summary>
    /// Déclenchement d'une installation sans site web
    /// </summary>
    public bool IsSansInstallerCenterDansIIS => m_IsSansInstallerCenterDansIIS;

    /// <inheritdoc />
    public bool Equals(ProduitAInstaller other)
    {
        // Equality covers only Installateur, Produit, the three paths and IsIconeACreer. Values
        // that differ only in port, CheminInstallCenter or IsSansInstallerCenterDansIIS compare
        // equal. Produit is compared with its value ==, and paths with ordinal, case-sensitive
        // string ==. Nullable.Equals treats two missing installers as equal. Otherwise the
        // struct's default field-by-field Equals compares the login and both passwords.
        return Nullable.Equals(Installateur, other.Installateur) && Produit == other.Produit &&
               CheminFichierAInstaller == other.CheminFichierAInstaller && CheminRepertoireDInstallation == other.CheminRepertoireDInstallation && CheminExeProduit == other.CheminExeProduit && IsIconeACreer == other.IsIconeACreer;
    }

    /// <inheritdoc />
    public override bool Equals(object? obj)
    {
        if (obj is ProduitAInstaller other)
        {
            return Equals(other);
        }
        return false;
    }

    /// <summary>
    /// Compare deux ProduitAInstaller
    /// </summary>
    public static bool operator ==(ProduitAInstaller left, ProduitAInstaller right)
    {
        return left.Equals(right);
    }
    /// <summary>
    /// Compare deux ProduitAInstaller
    /// </summary>
    public static bool operator !=(ProduitAInstaller left, ProduitAInstaller right)
    {
        return !left.Equals(right);
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // Must list the same members as Equals so that equal values hash alike.
        return HashCode.Combine(Installateur, Produit, CheminFichierAInstaller, CheminRepertoireDInstallation,
            CheminExeProduit, IsIconeACreer);
    }

    /// <summary>
    /// Données permettant d'installer (comme un package) l'installateur de service
    /// </summary>
    public struct InstallateurServiceBE
    {
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="login">Login du compte de service</param>
        /// <param name="serviceMotDePasse">Mot de passe du service</param>
        /// <param name="serverMotDePasse">Mot de passe du server</param>
        public InstallateurServiceBE(string login, string serviceMotDePasse, string serverMotDePasse)
        {
            // The properties are get-only, so an instance cannot change after construction.
            // default(InstallateurServiceBE) has all three strings null.
            Login = login;
            ServiceMotDePasse = serviceMotDePasse;
            ServerMotDePasse = serverMotDePasse;
        }

        /// <summary>
        /// Login du compte de service
        /// </summary>
        public string Login { get; }
        /// <summary>
        /// Mot de passe du service
        /// </summary>
        public string ServiceMotDePasse { get; }
        /// <summary>
        /// Mot de passe du server
        /// </summary>
        public string ServerMotDePasse { get; }
    }
}
