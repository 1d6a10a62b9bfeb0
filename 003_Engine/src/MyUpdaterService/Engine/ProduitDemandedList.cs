/*
 * Gathers what one install or update request carries: a product list without duplicates, an
 * optional code, a version, install folders per edition, and settings for the Center site, the
 * server session and the Office add-ins platform. Every value is set in the constructor and read
 * back through getters. Only the product list, through AddProduit, and the folder dictionary
 * returned by GetRepertoireInstallationParEdition can still change afterwards. ToDebug turns the
 * request into multi-line log text in which both passwords appear as asterisks.
 */
using VallaRix.FW.Helper;
using MyUpdater.BI.Classes;
using MyUpdater.BI.MyEnum;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MyUpdaterService.Engine;

public sealed class ProduitDemandedList
{
    private readonly List<ProduitDemanded> _produits = new();
    private readonly string? _code;
    private readonly MyVersion _version;
    private readonly Dictionary<EnumEdition, string> _repertoireInstallationParEdition = new();
    private readonly bool _onlyLocalFile;
    private readonly bool _isKillCurrentProcess;
    private readonly string _repertoireInstallationCenter;
    private readonly int _portSiteCenter;
    private readonly bool _isSansInstallerCenterDansIIS;
    private readonly EnumPlatform? _serverPlatform;
    private readonly string _serverSessionLogin;
    private readonly string _serverSessionPassword;
    private readonly string _serverPassword;
    private readonly EnumPlatform? _platformAddInsOffice;

    public ProduitDemandedList(List<ProduitDemanded> produits,
                               string? code,
                               EnumEdition edition,
                               MyVersion version,
                               string repertoireInstallationParEdtion,
                               bool onlyLocalFile,
                               bool isKillCurrentProcess,
                               string repertoireInstallationCenter,
                               int portSiteCenter,
                               bool isSansInstallerCenterDansIIS,
                               EnumPlatform serverPlateform,
                               string serverSessionLogin,
                               string serverSessionPassword,
                               string serverPassword,
                               EnumPlatform? platformAddInsOffice = null)
    {
        // Products go through AddProduit, so a repeated product/platform pair keeps only its first
        // occurrence; three inputs whose first two share product and platform end up as two
        // entries.
        foreach (ProduitDemanded lv_PD in produits)
        {
            AddProduit(lv_PD);
        }

        _code = code;
        _version = version;
        // Only this one edition gets a folder, because the dictionary starts empty;
        // GetRepertoireDInstallationParEdition throws KeyNotFoundException for any other edition
        // except ThirdParty unless a caller adds it through the returned dictionary.
        GetRepertoireInstallationParEdition()[edition] = repertoireInstallationParEdtion;
        _onlyLocalFile = onlyLocalFile;
        _isKillCurrentProcess = isKillCurrentProcess;
        _repertoireInstallationCenter = repertoireInstallationCenter;
        _portSiteCenter = portSiteCenter;
        _isSansInstallerCenterDansIIS = isSansInstallerCenterDansIIS;
        // The parameter is non-nullable, so GetServerPlatform never returns null for a list built
        // by this constructor.
        _serverPlatform = serverPlateform;
        _serverSessionLogin = serverSessionLogin;
        _serverSessionPassword = serverSessionPassword;
        _serverPassword = serverPassword;
        _platformAddInsOffice = platformAddInsOffice;
    }

    /// <summary>
    /// Returns a read-only wrapper over the live list, so callers see later additions but cannot
    /// add products that skip the duplicate check.
    /// </summary>
    internal IEnumerable<ProduitDemanded> GetProduits() => _produits.AsReadOnly();

    internal string? GetCode() => _code;

    internal MyVersion GetVersion() => _version;

    /// <summary>
    /// Returns the live dictionary, not a copy, so writes through it change this request even
    /// though the field is readonly.
    /// </summary>
    internal Dictionary<EnumEdition, string> GetRepertoireInstallationParEdition() => _repertoireInstallationParEdition;

    internal bool GetOnlyLocalFile() => _onlyLocalFile;

    internal bool GetIsKillCurrentProcess() => _isKillCurrentProcess;

    internal string GetRepertoireInstallationCenter() => _repertoireInstallationCenter;

    internal int GetPortSiteCenter() => _portSiteCenter;

    internal bool GetIsSansInstallerCenterDansIIS() => _isSansInstallerCenterDansIIS;

    internal EnumPlatform? GetServerPlatform() => _serverPlatform;

    internal string GetServerSessionLogin() => _serverSessionLogin;

    internal string GetServerSessionPassword() => _serverSessionPassword;

    internal string GetServerPassword() => _serverPassword;

    internal EnumPlatform? GetPlatformAddInsOffice() => _platformAddInsOffice;

    internal void AddProduit(ProduitDemanded produitDemanded)
    {
        // Duplicates are judged on product and platform only, so a later entry with a different
        // icon flag is dropped and the first entry's flag wins.
        if (GetProduits().Any(pd => pd.EnumProduit == produitDemanded.EnumProduit && pd.Platform == produitDemanded.Platform))
        {
            return;
        }

        _produits.Add(produitDemanded);
    }

    public string ToDebug()
    {
        string lv_Retour = string.Empty;

        // Every section begins with a line break, so the text itself starts with one.
        if (!GetCode().IsStringNullOrEmpty())
        {
            lv_Retour += Environment.NewLine + StringTable.br(-674646504) + GetCode();
        }

        // The version line is skipped when the version equals MyVersion.Empty.
        if (GetVersion() != MyVersion.Empty)
        {
            lv_Retour += Environment.NewLine + StringTable.br(-674646513) + (string)GetVersion();
        }

        lv_Retour += Environment.NewLine + StringTable.br(-674646465) + GetOnlyLocalFile();

        if (GetIsKillCurrentProcess())
        {
            lv_Retour += Environment.NewLine + StringTable.br(-674646315);
        }

        // The Center folder and port are listed only when a BusinessEvolutionCenter product was
        // requested, whereas the IIS flag below is always listed.
        if (GetProduits().Any(pd => pd.EnumProduit == EnumProduit.BusinessEvolutionCenter))
        {
            lv_Retour += Environment.NewLine + StringTable.br(-674646281) + GetRepertoireInstallationCenter();
            lv_Retour += Environment.NewLine + StringTable.br(-674646382) + GetPortSiteCenter();
        }

        lv_Retour += Environment.NewLine + StringTable.br(-674646389) + GetIsSansInstallerCenterDansIIS();

        if (GetProduits().Any(pd => pd.EnumProduit == EnumProduit.BusinessEvolutionServer))
        {
            // The server platform, login and two password labels appear only for a
            // BusinessEvolutionServer request, and both passwords are written as a fixed run of
            // asterisks instead of their values.
            lv_Retour += Environment.NewLine + StringTable.br(-674646362) + GetServerPlatform();
            lv_Retour += Environment.NewLine + StringTable.br(-674646178) + GetServerSessionLogin();
            lv_Retour += Environment.NewLine + StringTable.br(-674646157) + "********";
            lv_Retour += Environment.NewLine + StringTable.br(-674646255) + "********";
        }

        if (GetProduits().Any(pd => pd.EnumProduit == EnumProduit.BusinessEvolutionBuilderAddins))
        {
            lv_Retour += Environment.NewLine + StringTable.br(-674646258) + GetPlatformAddInsOffice();
        }

        // This count is of the entries left after duplicate removal, not of the list given to the
        // constructor.
        lv_Retour += Environment.NewLine + StringTable.br(-674646227) + GetProduits().Count();

        // The entries are joined with no separator; an empty list adds nothing.
        lv_Retour += Environment.NewLine + GetProduits().Select(pd => pd.ToDebug()).ToList().Aggregate(string.Empty, (a, b) => a.ToString() + b.ToString());

        return lv_Retour;
    }
}
