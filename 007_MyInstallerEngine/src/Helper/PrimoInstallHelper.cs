/*
 * Detects an older setup by looking for its uninstall registry key in the 64-bit and 32-bit views,
 * lists the products that setup recorded, and then removes that setup. IsUninstallBENecessaire
 * must run first because it fills the two static flags. GetAnciensProduitsInstalled uses those
 * flags to pick a registry view, and GetListeOldSetups uses them to pick which uninstallers to
 * run. GetAnciensProduitsInstalled also copies configuration files to a temporary folder and
 * records the install folder in a static field. DesinstallerOldSetups later kills windowed
 * processes, removes a service, runs the uninstallers silently, deletes the install folders and
 * copies the saved files back. All of this state is static, so every instance of the class shares
 * it.
 */
using System.Management;
using System.ServiceProcess;
using System.Text.RegularExpressions;
using System.Diagnostics;
using MyException.FW.Classe;
using MyException.FW.Interface;
using MyFile.Data.Helper;
using MyGlobal.FW.Helper;
using MyTranslation.FW;
using MyUpdater.BI.Helpers;
using MyUpdater.BI.MyEnum;
using VallaRix.FW.Helper;
using static MyInstaller.Engine.Helper.RegistryHelper;

namespace MyInstaller.Engine.Helper;

public sealed partial class PrimoInstallHelper : IPrimoInstallHelper
{
    /// <summary>
    /// These flags are written only by IsUninstallBENecessaire and stay false until it runs. Until
    /// then, GetAnciensProduitsInstalled reads the X86 view and GetListeOldSetups returns an empty
    /// list.
    /// </summary>
    private static bool _isAncienSetup2InstalledOn64Bit;
    private static bool _isAncienSetup2InstalledOn32Bit;

    /// <summary>
    /// Holds the install folder recorded by DeplacerFichiersDeConfig. It is static so the value
    /// survives from GetAnciensProduitsInstalled until DesinstallerOldSetups, and while it is null
    /// the restore step does nothing.
    /// </summary>
    private static string? _cancienFichierConfigDossierToSave;

    public bool IsUninstallBENecessaire()
    {
        // Each call re-reads both views and overwrites both flags, so the result reflects the
        // registry at the moment of the latest call.
        _isAncienSetup2InstalledOn64Bit = IsCheminProduitOldBE(CRegistreConstants.cIdentifiantAncienSetupBE, EnumPlatform.X64);
        _isAncienSetup2InstalledOn32Bit = IsCheminProduitOldBE(CRegistreConstants.cIdentifiantAncienSetupBE, EnumPlatform.X86);

        return _isAncienSetup2InstalledOn64Bit || _isAncienSetup2InstalledOn32Bit;
    }

    public RetourAvecErreur<RetourPrimoInstall> GetAnciensProduitsInstalled()
    {
        // The condition reduces to the 64-bit flag alone. If both keys exist, or only the 64-bit
        // one, the view is X64; if only the 32-bit key exists, or neither, it is X86.
        EnumPlatform plateformVersion = _isAncienSetup2InstalledOn64Bit && _isAncienSetup2InstalledOn32Bit || _isAncienSetup2InstalledOn64Bit ? EnumPlatform.X64 : EnumPlatform.X86;

        // Every value below is read from this single view, so all of them describe the same
        // install.
        string? produitsInstalled = GetRegistreValue(CRegistreConstants.cRegistrySubKeyAncienSetupProduitInstalled, plateformVersion);

        // A missing or non-boolean value becomes false through ConvertToBool.
        bool isMateriauListeManuellement = ConvertToBool(GetRegistreValue(CRegistreConstants.cRegistrySubKeyAncienSetupProduitIsMateriauxListeManuellement, plateformVersion));
        string anciensProduitInstallePath = GetRegistreValue(CRegistreConstants.cRegistrySubKeyAnciensProduitInstallePath, plateformVersion) ?? string.Empty;
        string? exeAncienSetupPath = GetRegistreValue(CRegistreConstants.cRegistrySubKeyExeAncienSetupPath, plateformVersion);
        string eanReference = GetRegistreValue(CRegistreConstants.cRegistrySubKeyAncienSetupProduitEANReference, plateformVersion) ?? string.Empty;
        // This is a WMI query and does not depend on the chosen registry view.
        string exeInstaller = GetTypeInstalleurActuel();
        string version = GetRegistreValue(CRegistreConstants.cRegistrySubKeyAncienSetupProduitVersion, plateformVersion) ?? string.Empty;
        bool isNewPlateFormBit = HasAncienSetup2Install(plateformVersion);

        // A missing product list returns the translated "nothing to uninstall" message with no
        // payload. Nothing has been copied to the temporary folder at this point.
        if (produitsInstalled is null)
        {
            return new RetourAvecErreur<RetourPrimoInstall>(Traduction.rs_AucunProduitADesinstallerAEteTrouve, null);
        }

        // Empty entries are kept by the split. Any entry that GetEnum does not map after trimming
        // is skipped, so blanks and unknown names add nothing to the list.
        string[] tabProduits = produitsInstalled.Split(CGlobalConstant.cSplitCharPrimeEt1, StringSplitOptions.None);
        List<(bool isAvecProtocole, EnumProduitManager enumProduitManager, string pathProduit, string nomExeAncienProduit, Version version)> listeProduits = [];

        foreach (string produit in tabProduits)
        {
            EnumProduitManager? enumProduitManager = EnumProduitManagerHelper.GetEnum(produit.Trim());

            if (enumProduitManager is not null)
            {
                // Only non-Center products get the URL protocol, and only when an EAN
                // reference is stored.
                bool isAvecProtocole = enumProduitManager is not EnumProduitManager.Center && !StringHelper.IsStringNullOrEmpty(eanReference);
                // The path is built by plain string concatenation, with no separator inserted
                // between the install path and the product identifier.
                string pathProduit = anciensProduitInstallePath + enumProduitManager.Value.ToIdentifiantProduit();
                // Every listed product receives the same version, parsed from the setup's single
                // version value.
                listeProduits.Add((isAvecProtocole, enumProduitManager.Value, pathProduit, enumProduitManager.Value.GetNomExeAncienProduits(), version.GetVersionFromString()));

                // Configuration is saved only for a Center entry. A failed save discards
                // the products already listed and returns the error.
                if (enumProduitManager == EnumProduitManager.Center && exeAncienSetupPath is not null)
                {
                    // If the product list contains the Center entry more than once, the copy runs
                    // again each time, and each run deletes and rebuilds the temporary folder.
                    RetourAvecErreur ret = DeplacerFichiersDeConfig(exeAncienSetupPath);

                    if (!ret.IsOperationReussie)
                    {
                        return new RetourAvecErreur<RetourPrimoInstall>(ret);
                    }
                }
            }
        }

        // Starts from the system platform and is forced to X86 when the stored manual-materials
        // flag is true.
        EnumPlatform isMachineRunningOn64Bit = EnumPlatformHelper.GetSystemPlateform();
        if (isMateriauListeManuellement)
        {
            isMachineRunningOn64Bit = EnumPlatform.X86;
        }

        // Starts from the system platform and is forced to X86 when the flag read by
        // HasAncienSetup2Install in the chosen view is true.
        EnumPlatform isOldAncienSetup64Bit = EnumPlatformHelper.GetSystemPlateform();
        if (isNewPlateFormBit)
        {
            isOldAncienSetup64Bit = EnumPlatform.X86;
        }

        return RetourAvecErreurHelper.Create(new RetourPrimoInstall(listeProduits, plateformVersion, isMachineRunningOn64Bit, anciensProduitInstallePath, exeAncienSetupPath ?? string.Empty, exeInstaller, isOldAncienSetup64Bit));
    }

    public void DesinstallerOldSetups()
    {
        // Both views are read whatever the flags say. A missing value becomes an empty string,
        // which the folder-deletion helper treats as nothing to delete.
        string uninstallPath = GetRegistreValue(CRegistreConstants.cRegistrySubKeyAnciensProduitInstallePath, EnumPlatform.X86) ?? string.Empty;
        string uninstallPath64 = GetRegistreValue(CRegistreConstants.cRegistrySubKeyAnciensProduitInstallePath, EnumPlatform.X64) ?? string.Empty;

        #region Fermer les produits avant la désinstallation
        // Windowed processes are killed first, so the uninstallers and the folder deletion below
        // do not meet executables that are still running.
        CloseComposantBE();
        #endregion

        #region Désinstaller l'ancien produits
        // The result is not used here; a failure is logged inside the method and the uninstall
        // carries on.
        DesinstallerComposantCenterAncienFramework();

        // Uninstallers run one at a time, each waited for before the next, with the 64-bit entry
        // first. If Start returns null, that entry is not waited for.
        foreach (string exe in GetListeOldSetups())
        {
            using Process? process = ProcessHelper.Start(exe, " -uninstall -silent", false, false, false, false);
            process?.WaitForExit();
        }
        #endregion

        #region Nettoyage des dossiers %programfiles% et %programfiles(x86)% of PELDAVEL
        // Each folder is deleted recursively. This is why the configuration files were copied to
        // the temporary folder beforehand.
        DeleteFoldersProduitsPeldavel(uninstallPath); // 32 bits
        DeleteFoldersProduitsPeldavel(uninstallPath64); // 64 bits
        #endregion

        #region Replacement fichiers de configurations
        // This runs last, after the folders are deleted, so restored files land in folders that
        // the restore step recreates.
        LesFichierDeConfigDuDossierTemp();
        #endregion
    }

    /// <summary>
    /// A process counts only if it has a main window handle and a non-empty title. Each name is
    /// added at most once, however many matching instances are running.
    /// </summary>
    public RetourAvecErreur<List<string>> GetAnciensProduitsAArreter()
    {
        try
        {
            List<string> listReturn = [];

            // This uses the same filter as CloseComposantBE, so the names returned here are the
            // ones the uninstall would kill.
            foreach (string proccessRName in TelbeZaBEHelper.GetNomProcessProduitsBE())
            {
                // Si on trouve un processus Primo ou Business Explorer en cours on l'ajoute à la liste
                if (Process.GetProcessesByName(proccessRName).Any(cProcess => cProcess.MainWindowHandle != IntPtr.Zero && !string.IsNullOrEmpty(cProcess.MainWindowTitle)))
                {
                    listReturn.Add(proccessRName);
                }
            }

            return listReturn;
        }
        catch (Exception ex)
        {
            // Any exception abandons the whole scan; no partial list is returned.
            Journal.EcrireException(ex);

            return new RetourAvecErreur<List<string>>(ex);
        }
    }

    private static bool HasAncienSetup2Install(EnumPlatform pEnumPlatformSetup)
    {
        // A stored value decides alone; a missing or non-boolean value counts as false.
        string? value = GetRegistreValue(CRegistreConstants.cNomClefAncienSetupInstalle, pEnumPlatformSetup);

        return ConvertToBool(value);
    }

    /// <summary>
    /// Récupère le type d'installeur actuel de la machine
    /// </summary>
    private static string GetTypeInstalleurActuel()
    {
        using ManagementObjectSearcher searcher = new(new SelectQuery(string.Format(CRegistreConstants.cRequeteWmiSelect, CRegistreConstants.cClasseWmiInstalleur)));

        // Only the first WMI object is examined. Its value is returned unless it equals the
        // ignored constant, compared case-insensitively, in which case the result is empty; an
        // empty result set also gives an empty string.
        foreach (ManagementBaseObject cObjet in searcher.Get())
        {
            string valeur = cObjet[CRegistreConstants.cProprieteWmiInstalleur]?.ToString() ?? string.Empty;
            return !string.Equals(valeur, CRegistreConstants.cValeurWmiInstalleurIgnoree, StringComparison.OrdinalIgnoreCase) ? valeur : string.Empty;
        }

        return string.Empty;
    }

    /// <summary>
    /// Déplace le fichier de config dans un dossier temporaire
    /// </summary>
    private static RetourAvecErreur DeplacerFichiersDeConfig(string cheminDossierInstall)
    {
        // The folder is recorded before copying starts, so the later restore still targets it even
        // if a copy fails.
        _cancienFichierConfigDossierToSave = cheminDossierInstall;

        List<string> listeFichierConfigDossierInstall = [
            cheminDossierInstall + CGlobalConstant.cCheminFichierLangue,
            cheminDossierInstall + CGlobalConstant.cCheminFichierConfig,
            cheminDossierInstall + Traduction.rs_CheminAccessBase,
        ];

        // Any existing temporary folder is deleted and recreated, so only the files from the
        // latest save survive.
        string cheminTempConfFile = PathHelper.GetDossierTemporaire() + Traduction.rs_NomDossierTemporaireConfiguration + CGlobalConstant.cCaractereDoubleBackSlash;

        try
        {
            if (cheminTempConfFile.IsDossierExiste())
            {
                cheminTempConfFile.SupprimerDossier(true);
            }

            cheminTempConfFile.CreerDossier();

            foreach (string fichier in listeFichierConfigDossierInstall)
            {
                string nomFichier = cheminTempConfFile + PathHelper.GetNomFichier(fichier, true);
                // A file whose temporary path contains the documentation folder name gets a suffix
                // before its extension: the separator plus the name of its source parent folder.
                // For example, notes.txt in folder Foo becomes notes<sep>Foo.txt, which the
                // restore step later parses back.
                if (nomFichier.Contains(CConfigConstant.cDossierDocumentations, StringComparison.Ordinal))
                {
                    nomFichier = AjouterNumeroSiFichierExiste(nomFichier, CGlobalConstant.cSeparateurImageDossier + PathHelper.GetNomFichier(PathHelper.GetNomDossier(fichier), false));
                }

                fichier.CopierFichier(nomFichier);
            }
        }
        catch (Exception ex)
        {
            Journal.EcrireException(ex);

            // The exception message is embedded in the translated error, and
            // GetAnciensProduitsInstalled returns this result to its caller unchanged.
            return new RetourAvecErreur(false, string.Format(Traduction.rs_ErreurDeplacementFichiersDeConfigurationCenter0, ex.Message));
        }

        return RetourAvecErreur.OperationReussie;
    }

    /// <summary>
    /// Remet les fichiers de configuration Center dans le dossier d'installation d'origine
    /// </summary>
    private static void LesFichierDeConfigDuDossierTemp()
    {
        // This must build the same path as DeplacerFichiersDeConfig, or the saved files will not
        // be found.
        string cheminTempConfFileConfiguration = PathHelper.GetDossierTemporaire() + Traduction.rs_NomDossierTemporaireConfiguration + CGlobalConstant.cCaractereDoubleBackSlash;

        // There is nothing to restore when no save happened in this process or the temporary
        // folder is gone.
        if (_cancienFichierConfigDossierToSave is null || !cheminTempConfFileConfiguration.IsDossierExiste())
        {
            return;
        }

        try
        {
            foreach (string fichier in cheminTempConfFileConfiguration.EnumererFichiers())
            {
                if (fichier.Contains(CConfigConstant.cDossierDocumentations, StringComparison.Ordinal))
                {
                    // Takes the text after the first separator anywhere in the path and strips the
                    // documentation extension constant. For example, "…\notes<sep>Foo" plus the
                    // extension yields the folder name Foo.
                    string nomDossier = fichier.Split(CGlobalConstant.cSeparateurImageDossier, StringSplitOptions.None)[1].Replace(CConfigConstant.cExtensionDocumentation, string.Empty);
                    string dossierDestination = _cancienFichierConfigDossierToSave + CGlobalConstant.cCaractereBackSlash + nomDossier;
                    if (!Directory.Exists(dossierDestination))
                    {
                        dossierDestination.CreerDossier();
                    }

                    // The separator plus the folder name is used as a regex pattern, and only the
                    // first match is removed. This restores the file name as it was before the
                    // suffix was added.
                    Regex regexSeparateur = new(CGlobalConstant.cSeparateurImageDossier + nomDossier);
                    string nomFichierOrigine = regexSeparateur.Replace(fichier, string.Empty, 1);

                    fichier.CopierFichier(dossierDestination + CGlobalConstant.cCaractereBackSlash + PathHelper.GetNomFichier(nomFichierOrigine, true));
                }
                else if (fichier.Contains(CRegistreConstants.cNomDossiersForApplicationData, StringComparison.Ordinal))
                {
                    string dossierDestination = _cancienFichierConfigDossierToSave + CConfigConstant.cDossierApplicationData;

                    if (!Directory.Exists(dossierDestination))
                    {
                        dossierDestination.CreerDossier();
                    }

                    fichier.CopierFichier(dossierDestination + PathHelper.GetNomFichier(fichier, true));
                }
            }

            // The temporary folder is deleted only when every copy succeeded. After an exception
            // the folder stays until the next save deletes it.
            cheminTempConfFileConfiguration.SupprimerDossier(true);
        }
        catch (Exception ex)
        {
            Journal.EcrireException(ex, string.Format(Traduction.rs_ErreurReplacementFichiersDeConfigCenter, cheminTempConfFileConfiguration));
        }
    }

    /// <summary>
    /// Ajoute la valeur passée en paramètre à la fin du nom du fichier, avant l'extension
    /// </summary>
    private static string AjouterNumeroSiFichierExiste(string nomFichier, string ajouterNom)
    {
        // A name without a parent folder is returned unchanged, without the suffix.
        string? dossierParent = PathHelper.GetNomDossier(nomFichier);

        if (dossierParent is null)
        {
            return nomFichier;
        }

        string nomFichierSansExtension = PathHelper.GetNomFichier(nomFichier, false);
        string extension = PathHelper.GetExtension(nomFichier);

        // For example, C:\T\a.txt with suffix _X becomes C:\T\a_X.txt.
        return PathHelper.Combiner(dossierParent, nomFichierSansExtension + ajouterNom + extension);
    }

    private static bool IsCheminProduitOldBE(string eanReference, EnumPlatform pEnumPlatform)
    {
        // The uninstall path for the requested view is joined with the key name; only the key's
        // existence is tested.
        string identifiant = pEnumPlatform == EnumPlatform.X86 ? CRegistreConstants.cCheminRegistreUninstall : CRegistreConstants.cCheminRegistreUninstall64;
        return RegistryHelper.IsKeyExiste(@$"{identifiant}\{eanReference}", pEnumPlatform);
    }

    private static bool ConvertToBool(string? value)
    {
        // bool.TryParse ignores case and surrounding whitespace, so " TRUE " gives true. A null
        // value or any other text gives false.
        if (bool.TryParse(value, out bool result))
        {
            return result;
        }

        return false;
    }

    /// <summary>
    /// charger la liste des oldsetups à désinstaller
    /// </summary>
    private static List<string> GetListeOldSetups()
    {
        List<string> listeOldsetups = [];

        // Adding X64 before X86 puts the 64-bit uninstaller first in the list that
        // DesinstallerOldSetups runs in order.
        if (_isAncienSetup2InstalledOn64Bit)
        {
            AddOldSetup(EnumPlatform.X64, ref listeOldsetups);
        }

        if (_isAncienSetup2InstalledOn32Bit)
        {
            AddOldSetup(EnumPlatform.X86, ref listeOldsetups);
        }

        return listeOldsetups;
    }

    /// <summary>
    /// Désinstalle le service Center avec les frameworks précédent
    /// </summary>
    private static IRetourAvecErreur DesinstallerComposantCenterAncienFramework()
    {
        try
        {
            // When the service is absent, success is returned without running sc.exe.
            if (!CheckServiceCenterExiste())
            {
                return RetourAvecErreur.OperationReussie;
            }

            // sc.exe is taken from the system directory and run hidden. The stop command is waited
            // for before delete runs, and neither exit code is read.
            ProcessStartInfo startinfo = new(Path.Combine(Environment.SystemDirectory, CGlobalConstant.cCheminFichierSc), @$"stop {CRegistreConstants.cNomServiceBaseCenter}")
            {
                UseShellExecute = false,
                CreateNoWindow = true,
            };

            using Process processStop = new() { StartInfo = startinfo };
            processStop.Start();
            processStop.WaitForExit();

            startinfo = new ProcessStartInfo(Path.Combine(Environment.SystemDirectory, CGlobalConstant.cCheminFichierSc), @$"delete {CRegistreConstants.cNomServiceBaseCenter}")
            {
                UseShellExecute = false,
                CreateNoWindow = true,
            };
            using Process processDelete = new() { StartInfo = startinfo };
            processDelete.Start();
            processDelete.WaitForExit();

            return RetourAvecErreur.OperationReussie;
        }
        catch (Exception ex)
        {
            Journal.EcrireException(ex);

            return new RetourAvecErreur(ex);
        }
    }

    /// <summary>
    /// Ferme les processes en cours d'execution avant désinstallation
    /// </summary>
    private static void CloseComposantBE()
    {
        // Each name has its own try block, so a failure on one name is logged and the remaining
        // names are still processed.
        foreach (string proccessRName in TelbeZaBEHelper.GetNomProcessProduitsBE())
        {
            try
            {
                foreach (Process cProccess in Process.GetProcessesByName(proccessRName).Where(cProcess => cProcess.MainWindowHandle != IntPtr.Zero && !string.IsNullOrEmpty(cProcess.MainWindowTitle)))
                {
                    // Kill(true) ends the whole process tree, not only the windowed process.
                    cProccess.Kill(true);
                }
            }
            catch (Exception ex)
            {
                Journal.EcrireException(ex, String.Format(Traduction.rs_ErreurFermeture0ProduitMalDesinstalle, proccessRName));
            }
        }
    }

    /// <summary>
    /// Supprimme le dossier du produit AnciensProduitInstalle d'un PELDAVEL
    /// </summary>
    private static RetourAvecErreur DeleteFoldersProduitsPeldavel(string? uninstallPath)
    {
        try
        {
            // A null or empty path counts as success with nothing deleted.
            if (uninstallPath.IsNullOrEmpty())
            {
                return RetourAvecErreur.OperationReussie;
            }

            if (uninstallPath.IsDossierExiste())
            {
                uninstallPath.SupprimerDossier(true);
            }
        }
        catch (Exception ex)
        {
            Journal.EcrireException(ex);

            return new RetourAvecErreur(ex);
        }

        return RetourAvecErreur.OperationReussie;
    }

    /// <summary>
    /// Vérifie si le service Center existe
    /// </summary>
    private static bool CheckServiceCenterExiste()
    {
        // The name is matched exactly, so the comparison is case-sensitive.
        return ServiceController.GetServices().Any(cService => cService.ServiceName is CRegistreConstants.cNomServiceCenter);
    }

    /// <summary>
    /// Ajoute les processes CSP série Primo dans la liste oldsetup à desinstaller
    /// </summary>
    private static void AddOldSetup(EnumPlatform pEnumPlatform, ref List<string> listeOldsetups)
    {
        // Il faut toujours desinstaller la version x64 en premier
        string? produitExePath;

        {
            // The path comes from the uninstall key in this view; a missing value adds nothing to
            // the list.
            produitExePath = GetRegistreValue(CRegistreConstants.cRegistrySubKeyExeAncienSetupPath, pEnumPlatform);
            if (produitExePath is not null)
            {
                listeOldsetups.Add(produitExePath ?? string.Empty);
            }
        }
    }
}
