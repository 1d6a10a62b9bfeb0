/*
 * Wraps HKLM registry access for the installer. An EnumPlatform is mapped to the 32-bit or 64-bit
 * registry view, and a base key is opened per call and disposed at the end. Read helpers fetch the
 * older setup's uninstall values, check prerequisite versions and read Office's platform. Write
 * helpers register a URL protocol, create or delete install-path keys, and set or remove machine
 * environment values. Several methods turn exceptions into a failed RetourAvecErreur, while
 * others, such as the install-path key writers and GetValue, let exceptions reach the caller.
 */
using Microsoft.Win32;
using MyException.FW.Classe;
using MyTranslation.FW;
using MyUpdater.BI.Classes;
using MyUpdater.BI.MyEnum;

namespace MyInstaller.Engine.Helper;

public static class RegistryHelper
{
    /// <summary>
    /// Registry64 is used only on a 64-bit OS, for any value other than X86, AnyCpu
    /// included. A 32-bit OS always gets Registry32.
    /// </summary>
    private static RegistryView GetPlateformRegistryView(EnumPlatform enumPlateVersion)
    {
        if (Environment.Is64BitOperatingSystem && enumPlateVersion is not EnumPlatform.X86)
        {
            return RegistryView.Registry64;
        }

        return RegistryView.Registry32;
    }

    private static RegistryKey GetRegistryHive(EnumPlatform enumPlateVersion)
    {
        var view = GetPlateformRegistryView(enumPlateVersion);
        // The caller owns the returned base key and must dispose it; every caller in this class
        // does so with using.
        return RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view);
    }

    private static bool IsKeyExiste(string pPath, RegistryView pRegisterView, RegistryHive pHive)
    {
        using RegistryKey baseKey = RegistryKey.OpenBaseKey(pHive, pRegisterView);
        using RegistryKey? crKey = baseKey.OpenSubKey(pPath);
        // The key is opened read-only just to test that it exists; a missing path gives false.
        return crKey is not null;
    }

    private static void SupprimerKey(string pPath, RegistryView pRegisterView, RegistryHive pHive)
    {
        using RegistryKey baseKey = RegistryKey.OpenBaseKey(pHive, pRegisterView);
        // Passing false means an absent key raises no error. DeleteSubKey still throws if the key
        // has child subkeys.
        baseKey.DeleteSubKey(pPath, false);
    }

    private static T? GetValue<T>(string pPath, string pNomKey, RegistryView pRegisterView, RegistryHive pHive) where T : class
    {
        using RegistryKey baseKey = RegistryKey.OpenBaseKey(pHive, pRegisterView);
        using RegistryKey? crKey = baseKey.OpenSubKey(pPath);
        // A missing key, a missing value or a value of another type all give null. For example, a
        // DWORD read as string is a boxed int, so the as cast returns null.
        return crKey?.GetValue(pNomKey) as T;
    }

    internal static bool IsKeyExiste(string pPath, EnumPlatform pEnumPlatform)
    {
        RegistryView register = GetPlateformRegistryView(pEnumPlatform);

        return IsKeyExiste(pPath, register, RegistryHive.LocalMachine);
    }

    internal static RetourAvecErreur SetRegistryAppPath(string pPath)
    {
        // This uses Registry.LocalMachine directly, so the process's default view applies rather
        // than GetPlateformRegistryView. A missing key is not created; the method reports failure
        // instead.
        string PathUninstall = Environment.Is64BitOperatingSystem ? CRegistreConstants.cCheminRegistreUninstall64 : CRegistreConstants.cCheminRegistreUninstall;

        using RegistryKey? key = Registry.LocalMachine.OpenSubKey(PathUninstall, true);
        if (key is not null)
        {
            key.SetValue(CRegistreConstants.cNomClefAppPath, pPath);

            return RetourAvecErreur.OperationReussie;
        }

        return new RetourAvecErreur(false, Traduction.rs_ImpossibleCreerClefRegedit);
    }

    /// <summary>
    /// Enregistrer le protocole URL
    /// </summary>
    /// <param name="pchemin"></param>
    /// <returns></returns>
    internal static RetourAvecErreur EnregistrerProtocoleURL(string pchemin)
    {
        try
        {
            string s = CRegistreConstants.cKeyProtocolURL;
            using RegistryKey key = Registry.LocalMachine.OpenSubKey(s, true) ?? Registry.LocalMachine.CreateSubKey(s);
            key.SetValue(string.Empty, @"URL:PRIMO Protocol");
            key.SetValue(@"URL Protocol", string.Empty);

            s = @"DefaultIcon";
            using (RegistryKey subkey = key.OpenSubKey(s, true) ?? key.CreateSubKey(s))
            {
                // The ",1" suffix is the icon resource index inside that file.
                subkey.SetValue(string.Empty, pchemin + @",1");
            }

            s = @"command";
            using RegistryKey commandkey = key.OpenSubKey(s, true) ?? key.CreateSubKey(s);
            // Windows replaces %1 with the full URL being opened. For example, a pchemin of C:\App
            // gives "C:\App\<exe>" "%1".
            commandkey.SetValue(string.Empty, $"\"{pchemin}\\{CGlobalConstant.cNomExeApplicationPrimo}\" \"%1\"");

            s = @"Software\PELDAVEL\PRIMO";
            using RegistryKey keyPRIMO = Registry.LocalMachine.OpenSubKey(s, true) ?? Registry.LocalMachine.CreateSubKey(s);
            // A fixed software key is opened or created, and the documentation folder constant is
            // stored under the application-data value name.
            keyPRIMO.SetValue(CRegistreConstants.cNomDossiersForApplicationData, CGlobalConstant.cDossierDocumentations);

            return RetourAvecErreur.OperationReussie;
        }
        catch (Exception ex)
        {
            return new RetourAvecErreur(ex, true, Traduction.rs_ImpossibleCreerProtocoleURL);
        }
    }

    /// <summary>
    /// Supprimer le protocole URL
    /// </summary>
    internal static RetourAvecErreur SupprimerProtocoleURL()
    {
        try
        {
            using RegistryKey? cle = Registry.LocalMachine.OpenSubKey(CRegistreConstants.cKeyProtocolURL);
            // DeleteSubKeyTree removes the key with all its subkeys. It is skipped when the key is
            // absent, so repeated calls still succeed.
            if (cle is not null)
            {
                Registry.LocalMachine.DeleteSubKeyTree(CRegistreConstants.cKeyProtocolURL);
            }

            return RetourAvecErreur.OperationReussie;
        }
        catch (Exception ex)
        {
            return new RetourAvecErreur(ex, true, Traduction.rs_ImpossibleSupprimerProtocoleURL);
        }
    }

    public static RetourAvecErreur<bool> DetectProtocolInstallation()
    {
        try
        {
            using RegistryKey? cle = Registry.LocalMachine.OpenSubKey(CRegistreConstants.cKeyProtocolURL, true);
            return cle is not null ? new RetourAvecErreur<bool>(true, true) : new RetourAvecErreur<bool>(false, true);
        }
        catch (Exception ex)
        {
            return new RetourAvecErreur<bool>(false, false, false, string.Format(Traduction.rs_DetectionRegistreImpossible, ex.Message));
        }
    }

    /// <summary>
    /// Supprime les clefs de registre des chemins d'installation Primo (64 et 32 bits)
    /// </summary>
    internal static void SupprimerCheminInstallationPrimo()
    {
        // There is no try block: an exception from one deletion skips the remaining deletions and
        // reaches the caller.
        SupprimerKey(CRegistreConstants.cCheminRegistreLibre, RegistryView.Registry64, RegistryHive.LocalMachine);
        SupprimerKey(CRegistreConstants.cCheminRegistreStandard, RegistryView.Registry64, RegistryHive.LocalMachine);
        SupprimerKey(CRegistreConstants.cCheminRegistreComfort, RegistryView.Registry64, RegistryHive.LocalMachine);
        SupprimerKey(CRegistreConstants.cCheminRegistreLibre, RegistryView.Registry32, RegistryHive.LocalMachine);
        SupprimerKey(CRegistreConstants.cCheminRegistreStandard, RegistryView.Registry32, RegistryHive.LocalMachine);
        SupprimerKey(CRegistreConstants.cCheminRegistreComfort, RegistryView.Registry32, RegistryHive.LocalMachine);
    }

    internal static RetourAvecErreur EnregistrerCheminInstallationPrimo(string pCheminInstall, EnumPlatform pEnumPlatform)
    {
        // Supprime les anciennes clefs de registres.
        SupprimerCheminInstallationPrimo();

        // After both views are cleared, keys are written only in the view chosen from
        // pEnumPlatform, so that view alone holds them afterwards.
        using var hive = GetRegistryHive(pEnumPlatform);
        using var subkeyLibre = hive.CreateSubKey(CRegistreConstants.cCheminRegistreLibre);
        using var subkeyStandard = hive.CreateSubKey(CRegistreConstants.cCheminRegistreStandard);
        using var subkeyComfort = hive.CreateSubKey(CRegistreConstants.cCheminRegistreComfort);

        subkeyLibre.SetValue(CRegistreConstants.cDisplayName, CRegistreConstants.cNomApplicationPrimoLibre);
        subkeyLibre.SetValue(CRegistreConstants.cDisplayName2, CRegistreConstants.cNomApplicationPrimoLibre);
        subkeyLibre.SetValue(CRegistreConstants.cEstVisible, 3, RegistryValueKind.DWord);
        // The application path is built by string concatenation, with no separator added between
        // the install path and the application path constant.
        subkeyLibre.SetValue(CRegistreConstants.cCheminDossierApplication, pCheminInstall + CGlobalConstant.cCheminApplicationPrimoLibre);

        subkeyStandard.SetValue(CRegistreConstants.cDisplayName, CRegistreConstants.cNomApplicationPrimoStandard);
        subkeyStandard.SetValue(CRegistreConstants.cDisplayName2, CRegistreConstants.cNomApplicationPrimoStandard);
        subkeyStandard.SetValue(CRegistreConstants.cEstVisible, 3, RegistryValueKind.DWord);
        subkeyStandard.SetValue(CRegistreConstants.cCheminDossierApplication, pCheminInstall + CGlobalConstant.cCheminApplicationPrimoStandard);

        subkeyComfort.SetValue(CRegistreConstants.cDisplayName, CRegistreConstants.cNomApplicationPrimoComfort);
        subkeyComfort.SetValue(CRegistreConstants.cDisplayName2, CRegistreConstants.cNomApplicationPrimoComfort);
        subkeyComfort.SetValue(CRegistreConstants.cEstVisible, 3, RegistryValueKind.DWord);
        subkeyComfort.SetValue(CRegistreConstants.cCheminDossierApplication, pCheminInstall + CGlobalConstant.cCheminApplicationPrimoComfort);

        // CreateSubKey opens keys that already exist, so running this again overwrites the values
        // instead of failing.
        using var subCompta = hive.CreateSubKey(CRegistreConstants.cCheminSemapComptaStandard);
        using var subGestion = hive.CreateSubKey(CRegistreConstants.cCheminSemapGestionCaisse);
        using var subTransmission = hive.CreateSubKey(CRegistreConstants.cCheminSemapTransmission);
        using var subSemapJava = hive.CreateSubKey(CRegistreConstants.cCheminSemapJava);
        using var subResa = hive.CreateSubKey(CRegistreConstants.cCheminSemapReservation);

        subCompta.SetValue(CRegistreConstants.cValueName, string.Empty);
        subGestion.SetValue(string.Empty, CRegistreConstants.cNomSemapCaisse);
        subTransmission.SetValue(string.Empty, pCheminInstall + CRegistreConstants.cNomDossierTransmission);
        subSemapJava.SetValue(string.Empty, "\"" + pCheminInstall + CRegistreConstants.cNomDossierResa);
        subResa.SetValue(CRegistreConstants.cValueNameReservation, string.Empty);

        return RetourAvecErreur.OperationReussie;
    }

    internal static RetourAvecErreur CreerRegKeyPrimo(string pCheminInstall)
    {
        // AnyCpu selects the 64-bit view on a 64-bit OS.
        using RegistryKey hive = GetRegistryHive(EnumPlatform.AnyCpu);

        using RegistryKey? existante = hive.OpenSubKey(CRegistreConstants.cCheminPrimoLibre, false);
        // Only the first key is checked. If it exists, nothing is created, even when the other
        // keys are missing.
        if (existante is not null) return RetourAvecErreur.OperationReussie;

        using var subkeyLibre = hive.CreateSubKey(CRegistreConstants.cCheminPrimoLibre);
        using var subkeyStandard = hive.CreateSubKey(CRegistreConstants.cCheminPrimoStandard);
        using var subkeyComfort = hive.CreateSubKey(CRegistreConstants.cCheminPrimmoComfort);
        using var subPELDAVEL = hive.CreateSubKey(CRegistreConstants.cCheminPELDAVEL);
        using var subPELDAVELSoftware = hive.CreateSubKey(CRegistreConstants.cCheminPELDAVELSoftware);

        subkeyLibre.SetValue(CRegistreConstants.cValueNamePrimoLibre, string.Empty);
        subkeyStandard.SetValue(string.Empty, CRegistreConstants.cNomApplicationPrimoStandard);
        subkeyComfort.SetValue(string.Empty, pCheminInstall + CRegistreConstants.cNomApplicationPrimoComfort);
        subPELDAVEL.SetValue(string.Empty, "\"" + pCheminInstall + "\\" + CGlobalConstant.cNomApplicationPrimoLibre);
        subPELDAVELSoftware.SetValue(CRegistreConstants.cValueNamePELDAVELSoftware, string.Empty);

        return RetourAvecErreur.OperationReussie;
    }

    /// <summary>
    /// IIS est installé (clef InetStp)
    /// </summary>
    internal static RetourAvecErreur<bool> IsInstalled()
    {
        try
        {
            // On a 64-bit OS this reads the 64-bit view; on a 32-bit OS it falls back to the
            // 32-bit view.
            return IsKeyExiste(CRegistreConstants.cCheminRegistreIIS, EnumPlatform.X64);
        }
        catch (Exception ex)
        {
            return new RetourAvecErreur<bool>(false, false, false, string.Format(Traduction.rs_DetectionRegistreImpossible, ex.Message));
        }
    }

    /// <summary>
    /// Valeur de la clef de l'ancien setup dans la vue 32 ou 64 bits
    /// </summary>
    internal static string? GetRegistreValue(string nomValeur, EnumPlatform pEnumPlatform)
    {
        // This uses the same uninstall path choice as IsCheminProduitOldBE. A value that is not
        // stored as a string reads as null.
        string cheminUninstall = pEnumPlatform == EnumPlatform.X86 ? CRegistreConstants.cCheminRegistreUninstall : CRegistreConstants.cCheminRegistreUninstall64;
        return GetValue<string>(@$"{cheminUninstall}\{CRegistreConstants.cIdentifiantAncienSetupBE}", nomValeur, GetPlateformRegistryView(pEnumPlatform), RegistryHive.LocalMachine);
    }

    /// <summary>
    /// Plateforme d'Office (Click-to-Run), celle du système sans Office
    /// </summary>
    public static EnumPlatform GetPlateformAddins()
    {
        // The 64-bit view is read whatever the OS. Only exactly "x86" or "x64" are recognized; a
        // missing value or any other text falls back to the system platform.
        return GetValue<string>(@"SOFTWARE\Microsoft\Office\ClickToRun\Configuration", "Platform", RegistryView.Registry64, RegistryHive.LocalMachine) switch
        {
            "x86" => EnumPlatform.X86,
            "x64" => EnumPlatform.X64,
            _ => EnumPlatformHelper.GetSystemPlateform()
        };
    }

    /// <summary>
    /// URL Rewrite d'IIS, au moins dans la version du produit
    /// </summary>
    internal static RetourAvecErreur<bool> GetIsNetDesktop64Installed(Produit produit)
        => IsVersionInstallee(@"SOFTWARE\Microsoft\IIS Extensions\URL Rewrite", "Version", RegistryView.Registry64, produit.Version);

    /// <summary>
    /// .NET Framework 4, au moins dans cette version
    /// </summary>
    internal static RetourAvecErreur<bool> GetIsNetDesktop32Installed(MyVersion version)
        => IsVersionInstallee(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full", "Version", RegistryView.Registry64, version);

    /// <summary>
    /// Runtime WebView2, au moins dans cette version
    /// </summary>
    internal static RetourAvecErreur<bool> GetIsNetEntreprice64Installed(MyVersion version)
        => IsVersionInstallee(@"SOFTWARE\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}", "pv", RegistryView.Registry32, version);

    /// <summary>
    /// Redistribuable Visual C++ de la plateforme du produit, au moins dans sa version
    /// </summary>
    internal static RetourAvecErreur<bool> GetIsNetEntreprice32Installed(Produit produit)
        => IsVersionInstallee(@"SOFTWARE\Microsoft\VisualStudio\14.0\VC\Runtimes\" + (produit.Platform == EnumPlatform.X86 ? "x86" : "x64"), "Version", RegistryView.Registry32, produit.Version);

    /// <summary>
    /// Leading 'v' characters are trimmed before parsing. For example, "v4.8.09032" parses to
    /// 4.8.9032, which is at least a required 4.8. A missing or unparseable installed value gives
    /// false, while an unparseable required version makes the Version constructor throw.
    /// </summary>
    private static bool IsVersionInstallee(string pPath, string pNomKey, RegistryView pRegisterView, MyVersion version)
        => Version.TryParse(GetValue<string>(pPath, pNomKey, pRegisterView, RegistryHive.LocalMachine)?.TrimStart('v'), out Version installee) && installee >= new Version((string)version);

    /// <summary>
    /// Lancer le script au prochain démarrage (RunOnce)
    /// </summary>
    internal static RetourAvecErreur EnableActionStartUp(string cheminScript)
        => SetValeur(CRegistreConstants.cCheminRegistreRunOnce, CRegistreConstants.cNomValeurActionStartUp, $"\"{cheminScript}\"", EnumPlatform.X64);

    /// <summary>
    /// Enregistrer le chemin du manager s'il ne l'est pas
    /// </summary>
    internal static RetourAvecErreur AddRegistryIfAbsent_Updater(string cheminManager)
        => GetValue<string>(CRegistreConstants.cCheminRegistreUpdater, CRegistreConstants.cNomValeurCheminManager, RegistryView.Registry64, RegistryHive.LocalMachine) is not null
               ? RetourAvecErreur.OperationReussie
               : SetValeur(CRegistreConstants.cCheminRegistreUpdater, CRegistreConstants.cNomValeurCheminManager, cheminManager, EnumPlatform.X64);

    /// <summary>
    /// Supprimer le chemin du manager
    /// </summary>
    internal static RetourAvecErreur DeleteMyKernelBIRegistry()
        => SupprimerValeur(CRegistreConstants.cCheminRegistreUpdater, CRegistreConstants.cNomValeurCheminManager, EnumPlatform.X64);

    /// <summary>
    /// Variable MANAGER_HOME de la machine vers le dossier des add-ins, dans la vue de leur plateforme
    /// </summary>
    internal static RetourAvecErreur AddSystemVariable_MANAGER_HOME(string chemin, EnumPlatform platform)
        => SetValeur(CRegistreConstants.cCheminRegistreEnvironnement, CRegistreConstants.cNomVariableManagerHome, chemin, platform);

    /// <summary>
    /// Retirer la variable MANAGER_HOME des add-ins désinstallés, dans les deux vues
    /// </summary>
    internal static RetourAvecErreur SetPathOfficeInstallInRegistry()
    {
        // The X64 removal runs only if the X86 removal succeeded. On a 32-bit OS both calls target
        // the same view, and the second call is a no-op.
        RetourAvecErreur retour = SupprimerValeur(CRegistreConstants.cCheminRegistreEnvironnement, CRegistreConstants.cNomVariableManagerHome, EnumPlatform.X86);
        return retour.IsOperationReussie ? SupprimerValeur(CRegistreConstants.cCheminRegistreEnvironnement, CRegistreConstants.cNomVariableManagerHome, EnumPlatform.X64) : retour;
    }

    private static RetourAvecErreur SetValeur(string pPath, string pNomKey, string valeur, EnumPlatform pEnumPlatform)
    {
        try
        {
            using RegistryKey hive = GetRegistryHive(pEnumPlatform);
            using RegistryKey key = hive.CreateSubKey(pPath);
            // CreateSubKey creates any missing path first, and a string argument is stored as
            // REG_SZ.
            key.SetValue(pNomKey, valeur);
            return RetourAvecErreur.OperationReussie;
        }
        catch (Exception ex)
        {
            return new RetourAvecErreur(ex, true, Traduction.rs_ImpossibleCreerClefRegedit);
        }
    }

    private static RetourAvecErreur SupprimerValeur(string pPath, string pNomKey, EnumPlatform pEnumPlatform)
    {
        try
        {
            using RegistryKey hive = GetRegistryHive(pEnumPlatform);
            using RegistryKey? key = hive.OpenSubKey(pPath, true);
            // A missing key or a missing value both count as success, because DeleteValue is
            // called with throwOnMissing false.
            key?.DeleteValue(pNomKey, false);
            return RetourAvecErreur.OperationReussie;
        }
        catch (Exception ex)
        {
            return new RetourAvecErreur(ex, true);
        }
    }
}
