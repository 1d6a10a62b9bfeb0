/*
 * String constants for the installer: service and site names, registry key paths and value names,
 * a WMI query, and file and folder names from the older setups. All of them are compile-time const
 * except two static readonly fields. The value of a const is copied into every assembly that uses
 * it, so changing one means rebuilding those callers.
 */
namespace MyInstaller.Engine.Helper;

/// <summary>
/// Constantes de l'installation IIS et des services
/// </summary>
public static class ConstanteInstaller
{
    /// <summary>Service Windows d'IIS (World Wide Web Publishing)</summary>
    public const string SERVICE_NAME = "W3SVC";
    public const string SITE_NAME_ADMIN = "MOMAdmin";
    public const string FIXED_PATH_SECURITY = "/Security";
    /// <summary>Service Windows du serveur BusinessEvolution</summary>
    public const string NOM_SERVICE_SERVEUR = "MyApiClient_Service";
}

/// <summary>
/// Clefs et valeurs de registre
/// </summary>
public static class CRegistreConstants
{
    /// <summary>
    /// This is the key under which Windows lists installed programs, with one subkey per product.
    /// The value names DisplayName, DisplayVersion, InstallLocation and UninstallString declared
    /// below are read from those subkeys.
    /// </summary>
    public const string cCheminRegistreUninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
    public const string cCheminRegistreUninstall64 = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
    public const string cIdentifiantAncienSetupBE = "BusinessEvolutionSetup";
    public const string cNomClefAncienSetupInstalle = "IsSetup2Installed";
    public const string cRegistrySubKeyAncienSetupProduitInstalled = "ProduitsInstalles";
    public const string cRegistrySubKeyAncienSetupProduitIsMateriauxListeManuellement = "IsMateriauxListeManuellement";
    public const string cRegistrySubKeyAnciensProduitInstallePath = "InstallLocation";
    public const string cRegistrySubKeyExeAncienSetupPath = "UninstallString";
    public const string cRegistrySubKeyAncienSetupProduitEANReference = "EANReference";
    public const string cRegistrySubKeyAncienSetupProduitVersion = "DisplayVersion";
    public const string cNomClefAppPath = "AppPath";
    public const string cKeyProtocolURL = @"SOFTWARE\Classes\primo";
    /// <summary>
    /// This is a composite format string. Formatting it with cClasseWmiInstalleur gives "SELECT *
    /// FROM Win32_ComputerSystem", and cProprieteWmiInstalleur names the Model property of that
    /// class, which is the property compared with cValeurWmiInstalleurIgnoree.
    /// </summary>
    public const string cRequeteWmiSelect = "SELECT * FROM {0}";
    public const string cClasseWmiInstalleur = "Win32_ComputerSystem";
    public const string cProprieteWmiInstalleur = "Model";
    public const string cValeurWmiInstalleurIgnoree = "Virtual Machine";
    public const string cNomServiceBaseCenter = "MyCenterService";
    /// <summary>
    /// This constant holds the same service name as cNomServiceBaseCenter. Each is a separate
    /// constant, so editing one leaves the other unchanged.
    /// </summary>
    public const string cNomServiceCenter = "MyCenterService";
    public const string cNomDossiersForApplicationData = "DossierApplicationData";
    public const string cCheminRegistreLibre = @"SOFTWARE\PELDAVEL\PRIMO Libre";
    public const string cCheminRegistreStandard = @"SOFTWARE\PELDAVEL\PRIMO Standard";
    public const string cCheminRegistreComfort = @"SOFTWARE\PELDAVEL\PRIMO Comfort";
    public const string cDisplayName = "DisplayName";
    public const string cDisplayName2 = "DisplayName2";
    public const string cEstVisible = "Visible";
    public const string cCheminDossierApplication = "Path";
    public const string cNomApplicationPrimoLibre = "PRIMO Libre";
    public const string cNomApplicationPrimoStandard = "PRIMO Standard";
    public const string cNomApplicationPrimoComfort = "PRIMO Comfort";
    public const string cCheminSemapComptaStandard = @"SOFTWARE\SEMAP\ComptaStandard";
    public const string cCheminSemapGestionCaisse = @"SOFTWARE\SEMAP\GestionCaisse";
    public const string cCheminSemapTransmission = @"SOFTWARE\SEMAP\Transmission";
    public const string cCheminSemapJava = @"SOFTWARE\SEMAP\Java";
    public const string cCheminSemapReservation = @"SOFTWARE\SEMAP\Reservation";
    public const string cValueName = "Installed";
    public const string cNomSemapCaisse = "Caisse";
    public const string cNomDossierTransmission = "/Transmission";
    public const string cNomDossierResa = "/Reservation\"";
    public const string cValueNameReservation = "Installed";
    public const string cCheminPrimoLibre = @"SOFTWARE\Classes\PRIMO.Libre";
    public const string cCheminPrimoStandard = @"SOFTWARE\Classes\PRIMO.Standard";
    public const string cCheminPrimmoComfort = @"SOFTWARE\Classes\PRIMO.Comfort";
    public const string cCheminPELDAVEL = @"SOFTWARE\PELDAVEL";
    public const string cCheminPELDAVELSoftware = @"SOFTWARE\PELDAVEL\Software";
    public const string cValueNamePrimoLibre = "Installed";
    public const string cValueNamePELDAVELSoftware = "Installed";
    /// <summary>Clef du updater : chemin du manager</summary>
    public const string cCheminRegistreUpdater = @"SOFTWARE\MyUpdater";
    public const string cNomValeurCheminManager = "ManagerPath";
    /// <summary>Variables d'environnement de la machine</summary>
    public const string cCheminRegistreEnvironnement = @"SYSTEM\CurrentControlSet\Control\Session Manager\Environment";
    public const string cNomVariableManagerHome = "MANAGER_HOME";
    /// <summary>
    /// Windows runs the values under RunOnce once, at the next logon, and then removes them.
    /// </summary>
    public const string cCheminRegistreRunOnce = @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce";
    public const string cNomValeurActionStartUp = "MyUpdaterActionStartUp";
    /// <summary>
    /// This is the key where IIS records its installation on the machine.
    /// </summary>
    public const string cCheminRegistreIIS = @"SOFTWARE\Microsoft\InetStp";
}

/// <summary>
/// Constantes des anciens setups
/// </summary>
public static class CGlobalConstant
{
    public const string cSplitCharPrimeEt1 = "|";
    /// <summary>
    /// These paths begin with '/', so Path.Combine treats them as rooted and drops everything
    /// before them; appending them as strings keeps the prefix.
    /// </summary>
    public const string cCheminFichierLangue = "/Langue.xml";
    public const string cCheminFichierConfig = "/Config.xml";
    /// <summary>
    /// These two are static readonly rather than const because Path.DirectorySeparatorChar is only
    /// known at run time. Both are '\' on Windows and '/' on other systems, whatever their names
    /// say.
    /// </summary>
    public static readonly string cCaractereDoubleBackSlash = Path.DirectorySeparatorChar.ToString();
    public static readonly string cCaractereBackSlash = Path.DirectorySeparatorChar.ToString();
    public const string cSeparateurImageDossier = "__";
    public const string cNomExeApplicationPrimo = "Primo.exe";
    public const string cDossierDocumentations = "Documentations";
    public const string cCheminApplicationPrimoLibre = "/PRIMO Libre";
    public const string cCheminApplicationPrimoStandard = "/PRIMO Standard";
    public const string cCheminApplicationPrimoComfort = "/PRIMO Comfort";
    public const string cNomApplicationPrimoLibre = "PRIMO Libre";
    /// <summary>
    /// This is a bare file name, so it is resolved through the usual search path; ServiceHelpers
    /// builds the full path from the system directory instead.
    /// </summary>
    public const string cCheminFichierSc = "sc.exe";
}

/// <summary>
/// Constantes de configuration des anciens setups
/// </summary>
public static class CConfigConstant
{
    public const string cDossierDocumentations = "Documentations";
    public const string cExtensionDocumentation = ".pdf";
    /// <summary>
    /// This folder name has a slash at both ends, so it is meant to be joined by string
    /// concatenation.
    /// </summary>
    public const string cDossierApplicationData = "/ApplicationData/";
}
