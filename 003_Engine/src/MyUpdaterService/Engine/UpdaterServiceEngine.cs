/*
 * Keeps the installed-products list in static state and drives the updating, installing, referent
 * downloading and removal of products through the installer, the product-access facade,
 * persistence and progress callbacks. Initialiser has to run first: it creates the installer and
 * primo-install helper, loads the installed list (ending the process if that fails) and repairs
 * the updater entries, and every other method reads these fields. Update is the main path. It
 * refuses to start while a referent download or another request is running, then stores the
 * request, resolves versions, adds dependencies, stops running products, checks third-party parts,
 * downloads, prepares IIS, installs in a fixed order, records each product and restarts the
 * Center. Remove uninstalls in the reverse order and saves the list after each product.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using VallaRix.FW.Helper;

using MyException.FW.Classe;
using MyException.FW.Interface;

using MyFile.Data.Helper;

using MyGlobal.FW;
using MyGlobal.FW.Helper;

using MyInstaller.Engine.Helper;
using MyInstaller.Interface;

using MyPersistance.Interface;

using MyProductAccess.Facade;

using MyTranslation.FW;

using MyUpdater.BI.Classes;
using MyUpdater.BI.MyEnum;
using MyUpdater.BI.Struct;

using MyUpdaterManager.Interface.Enum;

using MyUpdaterService.Engine.Helpers;

namespace MyUpdaterService.Engine;

public static class UpdaterServiceEngine
{
    #region Var

    /// <summary>
    /// Installer created by the factory in Initialiser. It does every machine-level action here:
    /// installing, stopping and uninstalling products, checking services, IIS and startup actions,
    /// and the updater coherence check.
    /// </summary>
    private static IInstaller Installer;

    /// <summary>
    /// Store passed to Initialiser. Changes to ProduitInstalledListe become lasting only when they
    /// are written back through it, in Initialiser, AddProduitInstaller and Remove, and the
    /// referent configuration is read and written through it as well.
    /// </summary>
    private static IPersistance Persistance;

    /// <summary>
    /// In-memory installed list, loaded once in Initialiser and changed in place by
    /// InstallerProduct, AddProduitInstaller and Remove. GetProduitInstalledListe and
    /// InterneGetProduitInstalled(null) hand out this same instance, so callers share its state.
    /// </summary>
    private static ProduitInstalledListe ProduitInstalledListe;

    /// <summary>
    /// Request currently processed by Update. A non-null value means an update is running, and a
    /// second Update call returns an error instead of starting. GetProduitsByEdition,
    /// GetProductAInstallerInformation, CheckAndStopProduit and InstallIis read it directly, so
    /// they work only while Update has set it.
    /// </summary>
    private static ProduitDemandedList? ProduitADemanderList;

    /// <summary>
    /// Factory-made helper used by UninstallOldSetups to detect and remove an old setup.
    /// InterneGetProduitInstalled builds its own instance instead of using this field.
    /// </summary>
    private static IPrimoInstallHelper PrimoInstallHelper;

    /// <summary>
    /// True only while TelechargerPourReferent runs. Update checks it before anything else and
    /// refuses to start during a referent download.
    /// </summary>
    private static bool IsTelechargementEnCours;

    #endregion

    #region Methodes publics

    /// <summary>
    /// Initialise le moteur
    /// </summary>
    /// <param name="persistance">Persistance</param>
    public static void Initialiser(IPersistance persistance)
    {
        // Both dependencies are created before the list is loaded, because the methods called
        // later use them without null checks.
        PrimoInstallHelper = Fabrique<IPrimoInstallHelper>.Fabriquer();
        Installer = Fabrique<IInstaller>.Fabriquer();
        Persistance = persistance;

        // Without a readable installed list the engine cannot work, so the process ends with exit
        // code -1 instead of going on with a null list.
        if (!Persistance.GetProduitsInstalled().TryGetRetour(out ProduitInstalledListe produitInstalledListe))
        {
            Environment.Exit(-1);
        }

        ProduitInstalledListe = produitInstalledListe;

        // Every updater path below comes from this folder. For example, an edition folder C:\Apps
        // gives C:\Apps\MyUpdater for the service and C:\Apps\MyUpdaterServer for the server.
        var editionFolder = InstallPathHelper.GetPathEdition();

        // Collects whether any of the three repairs below changed the list, so the list is saved
        // once at the end and only when something changed.
        var isNeedSave = false;

        // After this block, the Updater entry always exists and points to the edition folder +
        // "MyUpdater".
        var mvcInstalled = ProduitInstalledListe.Produits.FirstOrDefault(x => x.EnumProduit == EnumProduit.UpdaterService);
        if (mvcInstalled == null)
        {
            ProduitInstalledListe.RepertoireDInstallationParEdition[EnumEdition.Updater] = editionFolder;
            // The new entry takes its version from Editeur.Version, so the recorded version
            // matches the running service. It has an empty exe name and the X86 platform.
            ProduitInstalledListe.Produits.Add(new ProduitInstalled(new Produit(EnumProduit.UpdaterService, new MyVersion(Editeur.Version.ToString()), EnumPlatform.X86), Path.Combine(editionFolder, "MyUpdater"), string.Empty));

            isNeedSave = true;
        }
        else if (!string.Equals(mvcInstalled.CheminRepertoireInstallationProduit, Path.Combine(editionFolder, "MyUpdater"), StringComparison.OrdinalIgnoreCase))
        {
            // The paths are compared ignoring case, so C:\APPS\MyUpdater and c:\apps\myupdater
            // count as equal and cause no save.
            mvcInstalled.SetPrepertoireDInstallationProduit(Path.Combine(editionFolder, "MyUpdater"));
            isNeedSave = true;
        }

        // The UpdaterManager entry is only moved when it already exists and is never added here. A
        // missing entry is handled by GetProduitDemandedUpdaterServer, which falls back to the
        // edition folder.
        var mvcServerInstalled = ProduitInstalledListe.Produits.FirstOrDefault(x => x.EnumProduit == EnumProduit.UpdaterManager);
        if (mvcServerInstalled != null && !string.Equals(mvcServerInstalled.CheminRepertoireInstallationProduit, Path.Combine(editionFolder, "MyUpdaterServer"), StringComparison.OrdinalIgnoreCase))
        {
            mvcServerInstalled.SetPrepertoireDInstallationProduit(Path.Combine(editionFolder, "MyUpdaterServer"));
            isNeedSave = true;
        }

        // On a first run the entry was already written when the UpdaterService entry was added, so
        // this test finds it equal and sets nothing a second time.
        if (!ProduitInstalledListe.RepertoireDInstallationParEdition.TryGetValue(EnumEdition.Updater, out var installFolderNormal) || !string.Equals(installFolderNormal, editionFolder, StringComparison.OrdinalIgnoreCase))
        {
            ProduitInstalledListe.RepertoireDInstallationParEdition[EnumEdition.Updater] = editionFolder;
            isNeedSave = true;
        }

        if (isNeedSave)
        {
            // A single save covers all three repairs. When nothing changed, nothing is written.
            Persistance.EnregistrerProduitsInstalled(ProduitInstalledListe);
        }
    }

    /// <summary>
    /// Retourne la liste des produits installés
    /// </summary>
    /// <returns></returns>
    public static ProduitInstalledListe GetProduitInstalledListe() => ProduitInstalledListe;

    /// <summary>
    /// Retourne le chemin de l'executable du produit
    /// </summary>
    /// <param name="enumProduit"></param>
    /// <returns></returns>
    public static RetourAvecErreur<string> GetPathExecutableProduct(EnumProduit enumProduit)
    {
        // When the product is not installed, both parts are empty and Path.Combine gives an empty
        // string. The existence check then fails and the error message shows the product and the
        // empty path.
        var produitInstalled = ProduitInstalledListe.Produits.FirstOrDefault(i => i.EnumProduit == enumProduit);
        var path = Path.Combine(produitInstalled?.CheminRepertoireInstallationProduit ?? string.Empty, produitInstalled?.NomExe ?? string.Empty);
        if (!FileHelper.IsFichierExiste(path))
        {
            return new RetourAvecErreur<string>(string.Format(Traduction.rs_ImpossibleTrouverFichierApp0Path1, enumProduit, path));
        }

        // The string converts to a successful RetourAvecErreur<string>. Only a path that exists on
        // disk gets this far.
        return path;
    }

    /// <summary>
    /// Met à jour l'updater
    /// </summary>
    /// <param name="codeManager">Code de l'application manager</param>
    /// <param name="codeService">Code de l'application service</param>
    /// <returns></returns>
    public static async Task<IRetourAvecErreur> UpdateUpdater(string codeManager = "", string codeService = "")
        => await UpdateUpdaterInterne(codeManager, codeService);

    /// <summary>
    /// Met à jour l'updater puis le serveur de l'updater et vérifie leur cohérence
    /// </summary>
    /// <param name="codeManager"></param>
    /// <param name="codeService"></param>
    /// <returns></returns>
    private static async Task<IRetourAvecErreur> UpdateUpdaterInterne(string codeManager, string codeService)
    {
        // The service code goes into the updater request and the manager code into the server
        // request. The updater is updated first, and a failure returns before the server request
        // is built. Each Update call clears its own request in its finally, so the second call is
        // not blocked by the first.
        var retourStartManager = await Update(GetProduitDemandedUpdater(codeService));
        if (!retourStartManager.IsOperationReussie)
        {
            return retourStartManager;
        }

        // Runs only after the updater update succeeded. Its own failure returns before the
        // coherence check.
        var retourStartService = await Update(GetProduitDemandedUpdaterServer(codeManager));
        if (!retourStartService.IsOperationReussie)
        {
            return retourStartService;
        }

        var path = InstallPathHelper.GetPathEdition();
        // The coherence check looks at the two fixed folders under the current edition folder, not
        // at the recorded product paths. Its result is the method's result.
        var retourRedemarage = Installer.VerifierCoherenceUpdater(Path.Combine(path, "MyUpdater"), Path.Combine(path, "MyUpdaterServer"));
        return retourRedemarage;
    }

    /// <summary>
    /// Retourne les produits à télécharger pour mettre à jour le serveur de l'updater
    /// </summary>
    /// <param name="codeService"></param>
    /// <returns></returns>
    private static ProduitDemandedList GetProduitDemandedUpdaterServer(string codeService)
    {
        // The install folder is the parent of the product folder. For example,
        // C:\Apps\MyUpdaterServer gives C:\Apps. Without an UpdaterServer entry (first install), the
        // edition folder.
        var repInstallUpdaterServer = DirectoryHelper.GetNomCompletDossierParent(ProduitInstalledListe.Produits.FirstOrDefault(x => x.EnumProduit == EnumProduit.UpdaterManager)?.CheminRepertoireInstallationProduit ?? Path.Combine(InstallPathHelper.GetPathEdition(), "MyUpdaterServer"));

        // The third argument is the flag that GetProduitADemander fills from IsIconeBureau. It is
        // true here, so UninstallOldSetups may act on this request.
        var produitDemandedUpdaterServer = new ProduitDemanded(EnumProduit.UpdaterManager, EnumPlatform.X86, true);
        // The arguments follow the order used by MettreAJourProductsInstalled: products, code,
        // edition, version, install folder, only-local-files, force, Center folder, port, no-IIS
        // flag, server platform, login, service password and server password. Here the version is
        // empty, the request is forced, and the Center and credential values are empty or zero.
        return new ProduitDemandedList
        (
            [produitDemandedUpdaterServer],
            codeService,
            EnumEdition.Updater,
            MyVersion.Empty,
            repInstallUpdaterServer,
            false,
            true,
            string.Empty,
            0,
            false,
            EnumPlatformHelper.GetSystemPlateform(),
            string.Empty,
            string.Empty,
            string.Empty
        );
    }

    /// <summary>
    /// Retourne les produits à télécharger pour mettre à jour l'updater
    /// </summary>
    /// <param name="codeService"></param>
    /// <returns></returns>
    private static ProduitDemandedList GetProduitDemandedUpdater(string codeService)
    {
        // First throws when there is no UpdaterService entry. Initialiser adds one, so this relies
        // on Initialiser having run. The parent of C:\Apps\MyUpdater gives the install folder
        // C:\Apps.
        var repInstalledUpdater = DirectoryHelper.GetNomCompletDossierParent(ProduitInstalledListe.Produits.First(x => x.EnumProduit == EnumProduit.UpdaterService).CheminRepertoireInstallationProduit ?? string.Empty);
        // The icon flag is false for the updater itself, unlike the server request, so this
        // request alone does not trigger UninstallOldSetups.
        var produitDemandedUpdater = new ProduitDemanded(EnumProduit.UpdaterService, EnumPlatform.X86, false);

        return new ProduitDemandedList
        (
            [produitDemandedUpdater],
            codeService,
            EnumEdition.Updater,
            MyVersion.Empty,
            repInstalledUpdater,
            false,
            true,
            string.Empty,
            0,
            false,
            EnumPlatformHelper.GetSystemPlateform(),
            string.Empty,
            string.Empty,
            string.Empty
        );
    }

    /// <summary>
    /// Retourne les produits de l'updater et de son serveur
    /// </summary>
    /// <returns></returns>
    private static ProduitDemandedList GetProduitDemandedUpdater()
    {
        // The same parent-folder rule as the single updater request, so both products are placed
        // under the updater's edition folder.
        var repInstallUpdater = DirectoryHelper.GetNomCompletDossierParent(ProduitInstalledListe.Produits.First(x => x.EnumProduit == EnumProduit.UpdaterService).CheminRepertoireInstallationProduit ?? string.Empty);

        var produitDemandedMveUpdaterServer = new ProduitDemanded(EnumProduit.UpdaterManager, EnumPlatform.X86, true);
        var produitDemandedMvcUpdater = new ProduitDemanded(EnumProduit.UpdaterService, EnumPlatform.X86, false);
        // Both updater products are in one request with an empty code and version. Its only use is
        // in IsUpdaterToUpdate, where it is compared with the published versions and never passed
        // to Update.
        return new ProduitDemandedList
            ([produitDemandedMvcUpdater, produitDemandedMveUpdaterServer],
            string.Empty,
            EnumEdition.Updater,
            MyVersion.Empty,
            repInstallUpdater,
            false,
            true,
            string.Empty,
            0,
            false,
            EnumPlatformHelper.GetSystemPlateform(),
            string.Empty,
            string.Empty,
            string.Empty
        );
    }

    /// <summary>
    /// Retourne vrai si le service updater peut se mettre a jour
    /// </summary>
    /// <returns></returns>
    public static RetourAvecErreur<bool> IsUpdaterToUpdate()
    {
        // The request is grouped by edition and filled with versions, and no install runs. The
        // products sit under EnumEdition.Updater, which ToComplete then reads.
        var produits = GetProduitDemandedUpdater().ToProduitsByEdition();

        // Asks the server for the latest version of each updater product and stores it in the
        // grouping. A server failure is turned into a failed bool result.
        var retour = produits.ToComplete(EnumEdition.Updater);
        if (!retour.IsOperationReussie)
        {
            return retour.ToRetour<bool>();
        }

        // The bool is true when IsNewVersionAvailable finds a newer version in the filled
        // grouping.
        return new RetourAvecErreur<bool>(produits.IsNewVersionAvailable(), true);
    }

    /// <summary>
    /// Builds request entries from the installed products of one edition, keeping each platform and
    /// desktop icon flag. Products that are not updatable are dropped after mapping, so third-party
    /// entries never reach the request.
    /// </summary>
    private static List<ProduitDemanded> GetProduitADemander(this ProduitInstalledListe installedProducts, EnumEdition enumEdition)
    {
        var result = new List<ProduitDemanded>();
        result.AddRange(installedProducts.Produits
            .Where(i => i.Produit.Edition == enumEdition)
            .Select(i => new ProduitDemanded(i.EnumProduit, i.Produit.Platform, i.IsIconeBureau))
            .Where(x => x.EnumProduit.IsUpdatable()));

        return result;
    }

    /// <summary>
    /// Met à jour les produits
    /// </summary>
    /// <param name="produitDemandedListe"></param>
    /// <returns></returns>
    public static async Task<RetourAvecErreur<EnumRetourInstallation>> Update(ProduitDemandedList produitDemandedListe)
    {
        // Checked before anything else. While a referent download runs, the method returns an
        // error and changes no state.
        if (IsTelechargementEnCours)
        {
            return RetourAvecErreurHelper.CreateAvecErreur(EnumRetourInstallation.Error, Traduction.rs_DesElementsSontEnCoursDeTelechargementVeuillezReessayerDansQuelquesInstants, null);
        }

        // A stored request means another Update is running. The error lists that request's
        // products. This return sits outside the try, so the finally does not clear the other
        // call's request.
        if (ProduitADemanderList != null)
        {
            return RetourAvecErreurHelper.CreateAvecErreur(EnumRetourInstallation.Error, Traduction.rs_UneInstallationEstDejaEnCours + Environment.NewLine + ProduitADemanderList.ToStrings(), null);
        }

        try
        {
            // Read before the request is stored. If this fails, the finally still sets the field
            // to null, which it already was.
            var configReferent = GetConfigReferent();
            if (!configReferent.TryGetRetour(out var configReferentSuccess))
            {
                return configReferent.ToRetour(EnumRetourInstallation.Error);
            }

            // AnyCpu entries are turned into the system platform by changing the caller's objects
            // in place. For example, on a 64-bit OS an AnyCpu request becomes X64 from here on.
            foreach (var product in produitDemandedListe.GetProduits())
            {
                if (product.Platform == EnumPlatform.AnyCpu)
                {
                    product.Platform = EnumPlatformHelper.GetSystemPlateform();
                }
            }

            // From here on the request counts as running, and the private steps below read it
            // through this field.
            ProduitADemanderList = produitDemandedListe;

            var codeManager = ProduitADemanderList.GetCode();
            // A non-empty code makes the run forced. GetProduitsByEdition then marks every product
            // for install without checking versions, and product information is fetched by code.
            var isMvcVersionFilled = !string.IsNullOrEmpty(codeManager);

            // In referent mode, a request with at least one updatable product first downloads the
            // full BusinessEvolution set for client machines. That method raises
            // IsTelechargementEnCours only after this call has passed the check at the top.
            if (produitDemandedListe.GetProduits().Any(x => x.EnumProduit.IsUpdatable()) && configReferentSuccess.Mode == EnumModeReferent.Referent)
            {
                var mvcToolsTraitement = await TelechargerPourReferent(produitDemandedListe.GetVersion(), produitDemandedListe.GetCode());
                if (!mvcToolsTraitement.IsOperationReussie)
                {
                    return mvcToolsTraitement.ToRetour(EnumRetourInstallation.Error);
                }
            }

            // Old setups are handled before versions are resolved. If it stops, for example
            // because old products are running and killing them is not allowed, no version is
            // queried.
            var retourUninstall = await UninstallOldSetups(produitDemandedListe);
            if (!retourUninstall.IsOperationReussie)
            {
                return retourUninstall;
            }

            // Builds the grouping with versions. Each step below returns its own error and leaves
            // the earlier steps' effects in place.
            var productInformationRetour = await GetProduitsByEdition(isMvcVersionFilled);
            if (!productInformationRetour.TryGetRetour(out var productInformation))
            {
                return productInformationRetour.ToRetour(EnumRetourInstallation.Error);
            }

            // When nothing newer is available the run ends as OK, before any product is stopped or
            // downloaded.
            if (!productInformation.IsNewVersionAvailable())
            {
                return EnumRetourInstallation.OK;
            }

            // Adds the dependencies that the server reports for the products being installed, so
            // they are stopped, checked and downloaded along with them.
            var productsInformationList = await GetProductAInstallerInformation(productInformation, isMvcVersionFilled, codeManager);
            if (!productsInformationList.IsOperationReussie)
            {
                return productsInformationList;
            }

            // Running products are stopped before the download, so an error about running
            // applications comes before any transfer.
            var code = await CheckAndStopProduit(productInformation);
            if (!code.IsOperationReussie)
            {
                return code;
            }

            var isThirdPartyOk = await IsInstalledThirdPart(productInformation);
            if (!isThirdPartyOk.IsOperationReussie)
            {
                return isThirdPartyOk;
            }

            // The products are downloaded only after the stop and third-party checks have passed.
            // The list returned here drives the IIS, install and Center steps.
            var retourTelechargement = await TelechargerProduits(productInformation);
            if (!retourTelechargement.TryGetRetour(out var productAInstallerListe))
            {
                return retourTelechargement.ToRetour(EnumRetourInstallation.Error);
            }

            var retourIis = await InstallIis(productAInstallerListe);
            if (!retourIis.IsOperationReussie)
            {
                return retourIis;
            }

            // NeedRestart counts as a success. InstallIis has already registered a startup action,
            // so the products are not installed in this run.
            if (retourIis.Retour == EnumRetourInstallation.NeedRestart)
            {
                return retourIis;
            }

            var retourInstall = await InstallerProduct(productInformation, productAInstallerListe);
            if (!retourInstall.IsOperationReussie)
            {
                return retourInstall;
            }

            // The Center is started only after every product was installed without error.
            var retourStartCenter = await StartCenter(productAInstallerListe);
            if (!retourStartCenter.IsOperationReussie)
            {
                return retourStartCenter;
            }

            return EnumRetourInstallation.OK;
        }
        catch (Exception ex)
        {
            Journal.EcrireException(ex);

            // The null-conditional covers exceptions thrown before the request was stored. The
            // exception is logged, and the caller gets a general error that names the requested
            // products when they are known.
            return RetourAvecErreurHelper.CreateAvecErreur(EnumRetourInstallation.Error, string.Format(Traduction.rs_ErreurImprevueInstallProduits0, ProduitADemanderList?.ToStrings()), null);
        }
        finally
        {
            // Clearing here lets the next Update start whether this run succeeded, failed or
            // threw.
            ProduitADemanderList = null;
        }
    }

    /// <summary>
    /// Démare le Center
    /// </summary>
    /// <param name="productAInstallerListe"></param>
    /// <returns></returns>
    private static async Task<RetourAvecErreur<EnumRetourInstallation>> StartCenter(List<ProduitToProcess> productAInstallerListe)
    {
        // Only a Center whose installed record is a ProduitInstalledCenter is started. Any other
        // case leaves the result OK.
        var productAInstaller = productAInstallerListe.FirstOrDefault(x => x.GetEnumProduit() == EnumProduit.BusinessEvolutionCenter)?.GetProduitInstalled();

        var productInstalled = productAInstaller as ProduitInstalledCenter;
        if (productInstalled != null)
        {
            // Demarage Center
            await UpdaterCallbackHelper.ProgressionCallbackAsync(EnumEtapeInstallation.Installation, new UpdaterProgressionCallbackStruct(Traduction.rs_DemarageCenter, 4, 4));
            // Starts the Center from its recorded folder, with an empty string when none is
            // recorded. A failure is turned into an Error result.
            var retourStartCenter = Installer.StartCenterSiInstalled(productInstalled.CheminRepertoireInstallationProduit ?? string.Empty);
            if (!retourStartCenter.IsOperationReussie)
            {
                return retourStartCenter.ToRetour(EnumRetourInstallation.Error);
            }
        }

        return EnumRetourInstallation.OK;
    }

    /// <summary>
    /// Installe les produits dans l'ordre d'installation
    /// </summary>
    /// <param name="produits"></param>
    /// <param name="productAInstallerListe"></param>
    /// <returns></returns>
    private static async Task<RetourAvecErreur<EnumRetourInstallation>> InstallerProduct(ProduitsByEdition produits, List<ProduitToProcess> productAInstallerListe)
    {
        try
        {
            // Creates only the edition folders that will receive at least one product. An
            // exception during creation stops the install before any product is touched.
            foreach (var repertoire in produits.GetRepertoiresParEdition().Where(x => productAInstallerListe.Any(y => y.GetEdition() == x.Key)))
            {
                if (!DirectoryHelper.IsDossierExiste(repertoire.Value))
                {
                    DirectoryHelper.CreerDossier(repertoire.Value);
                }
            }
        }
        catch (Exception exception)
        {
            Journal.EcrireException(exception);

            return RetourAvecErreurHelper.CreateAvecErreur(EnumRetourInstallation.Error, string.Format(Traduction.rs_ImpossibleCreerDossier0, produits.GetRepertoiresParEdition()), null);
        }

        // The fixed install order is filtered to the products present. For an order A, B, C and
        // products C and A, the result is A then C. A product missing from that order is never
        // installed.
        var produitsOrdonnes = EnumProduitHelper.OrdreDInstallation().Where(x => productAInstallerListe.Any(y => y.GetEnumProduit() == x)).ToList();

        // Every edition folder of the request is copied into the installed list in memory. It is
        // written to disk by the first AddProduitInstaller save.
        foreach (var repertoire in produits.GetRepertoiresParEdition())
        {
            ProduitInstalledListe.RepertoireDInstallationParEdition[repertoire.Key] = repertoire.Value;
        }

        // The index is the progress step. Several entries for the same product, such as X86 and
        // X64, are installed at the same step.
        for (var i = 0; i < produitsOrdonnes.Count; i++)
        {
            var enumProduit = produitsOrdonnes[i];

            foreach (var productAInstaller in productAInstallerListe.Where(x => x.GetEnumProduit() == enumProduit))
            {
                await UpdaterCallbackHelper.ProgressionCallbackAsync(EnumEtapeInstallation.Installation, new UpdaterProgressionCallbackStruct(string.Format(Traduction.rs_InstallationDeX, enumProduit.GetLibelle()), i, produitsOrdonnes.Count));

                // The target folder is resolved per product from the request's edition folders.
                var installDirectory = ProduitEngineHelper.GetRepertoireForProduit(produits.GetRepertoiresParEdition(), productAInstaller.GetEnumProduit());

                if (productAInstaller.GetEnumProduit() == EnumProduit.UpdaterManager)
                {
                    // The updater server is stopped just before its own install with a forced
                    // stop, so it is stopped even when the request did not ask to kill running
                    // processes.
                    var code = ServerStopWithToProduct([productAInstaller], true);
                    if (!code.IsOperationReussie)
                    {
                        return code.ToRetour(EnumRetourInstallation.Error);
                    }
                }

                // The first failure stops the loop. Products installed earlier stay installed and
                // recorded.
                var code1 = InstallerSoftware(productAInstaller, installDirectory);
                if (!code1.IsOperationReussie)
                {
                    return code1.ToRetour(EnumRetourInstallation.Error);
                }
            }
        }

        return EnumRetourInstallation.OK;
    }

    /// <summary>
    /// Installe IIS si le Center fait partie des produits
    /// </summary>
    /// <param name="productAInstallerListe"></param>
    /// <returns></returns>
    private static async Task<RetourAvecErreur<EnumRetourInstallation>> InstallIis(List<ProduitToProcess> productAInstallerListe)
    {
        // IIS work happens only when a Center with a ProduitInstalledCenter record is among the
        // products. Otherwise the result is OK.
        var productAInstaller = productAInstallerListe.FirstOrDefault(x => x.GetEnumProduit() == EnumProduit.BusinessEvolutionCenter)?.GetProduitInstalled();

        var productInstalled = productAInstaller as ProduitInstalledCenter;
        if (productInstalled != null)
        {
            // Shown as step 0 of the number of products to install.
            await UpdaterCallbackHelper.ProgressionCallbackAsync(EnumEtapeInstallation.Installation, new UpdaterProgressionCallbackStruct(Traduction.rs_InstallationIIS, 0, productAInstallerListe.Count));

            var retourIis = Installer.InstallIIS();
            if (!retourIis.IsOperationReussie)
            {
                return retourIis;
            }

            // When IIS needs a restart, a message describing the current request is stored as a
            // startup action and NeedRestart is returned, so Update ends before installing.
            if (retourIis.Retour == EnumRetourInstallation.NeedRestart)
            {
                // Reads the stored request, and needs the UpdaterManager executable to exist on
                // disk. Without it, the error from GetPathExecutableProduct is returned.
                var retourMessage = GetExecutableTroubleshootingMessage(ProduitADemanderList);
                if (!retourMessage.TryGetRetour(out var message))
                {
                    return retourMessage.ToRetour(EnumRetourInstallation.Error);
                }

                var retourStartUp = Installer.ActionStartUp(message);
                if (!retourStartUp.IsOperationReussie)
                {
                    return retourStartUp.ToRetour(EnumRetourInstallation.Error);
                }

                return retourIis;
            }

            // When no restart is needed, the Center is stopped before its files are replaced.
            var retourStopCenter = Installer.StopCenterSiInstalled(productInstalled.CheminRepertoireInstallationProduit ?? string.Empty);
            if (!retourStopCenter.IsOperationReussie)
            {
                return retourStopCenter.ToRetour(EnumRetourInstallation.Error);
            }
        }

        return EnumRetourInstallation.OK;
    }

    /// <summary>
    /// Télécharge les produits nécessaires depuis le serveur
    /// </summary>
    /// <param name="produits"></param>
    /// <returns></returns>
    private static async Task<RetourAvecErreur<List<ProduitToProcess>>> TelechargerProduits(ProduitsByEdition produits)
    {
        var productAInstallerListe = produits.GetProduitsAInstaller();

        // One download call covers every product to install, and its progress is reported through
        // ReportProgressAsync under the download step. If the download fails, no product is marked
        // as downloaded.
        var retourDownload = await AccessProduit.Telecharger(productAInstallerListe.Select(x => x.ToProduitATelecharger()).ToList(), ReportProgressAsync, false);
        if (!retourDownload.TryGetRetour(out var retourDownloadSuccess))
        {
            return retourDownload.ToRetour<List<ProduitToProcess>>();
        }

        foreach (var produitTelecharged in retourDownloadSuccess)
        {
            // Marks each downloaded item in the grouping so the install step knows about the
            // downloaded files.
            produits.SetTelecharged(produitTelecharged);
        }

        return productAInstallerListe;
    }

    /// <summary>
    /// Test si le tiercepart est bien installé
    /// </summary>
    /// <param name="produits"></param>
    /// <returns></returns>
    private static async Task<RetourAvecErreur<EnumRetourInstallation>> IsInstalledThirdPart(ProduitsByEdition produits)
    {
        // Only products that are not updatable, meaning third-party parts, are checked. Updatable
        // products skip this step.
        foreach (var productAInstaller in produits.GetProduitsAInstaller().Where(x => !x.GetEnumProduit().IsUpdatable()))
        {
            try
            {
                await UpdaterCallbackHelper.ProgressionCallbackAsync(EnumEtapeInstallation.Called, new UpdaterProgressionCallbackStruct(string.Format(Traduction.rs_VerificationThirdParty0, productAInstaller.GetEnumProduit().GetLibelle()), 4, 4));
                var produit = new Produit(productAInstaller.GetEnumProduit(), productAInstaller.GetVersion(), productAInstaller.GetPlatform());
                // The installer's boolean is negated before SetIsThirdPart stores it.
                var needInstall = Installer.IsInstalledThirdParty(produit);
                if (!needInstall.TryGetRetour(out var needInstallSuccess))
                {
                    return needInstall.ToRetour(EnumRetourInstallation.Error);
                }

                productAInstaller.SetIsThirdPart(produit, !needInstallSuccess);
            }
            catch (Exception exception)
            {
                // An exception for one product is logged and ends the loop with an error naming
                // that product and carrying the exception message.
                Journal.EcrireException(exception);

                return RetourAvecErreurHelper.CreateAvecErreur(EnumRetourInstallation.Error, string.Format(Traduction.rs_ErreurImprevuTestProduit0, productAInstaller.GetEnumProduit().GetLibelle()), exception.Message);
            }
        }

        return EnumRetourInstallation.OK;
    }

    /// <summary>
    /// Arrete les produits ou les services liés
    /// </summary>
    /// <param name="produits"></param>
    /// <returns></returns>
    private static async Task<RetourAvecErreur<EnumRetourInstallation>> CheckAndStopProduit(ProduitsByEdition produits)
    {
        // Tout arreter
        await UpdaterCallbackHelper.ProgressionCallbackAsync(EnumEtapeInstallation.Called, new UpdaterProgressionCallbackStruct(Traduction.rs_ArretProduits, 3, 4));
        // The running UpdaterService is left out, and every other product to install goes through
        // the two-phase stop. The request's kill flag decides whether running products are stopped
        // or reported in an error.
        var retour = ServerStopWithToProduct(produits.GetProduitsAInstaller().Where(x => x.GetEnumProduit() != EnumProduit.UpdaterService), ProduitADemanderList.GetIsKillCurrentProcess());
        if (!retour.IsOperationReussie)
        {
            return retour.ToRetour(EnumRetourInstallation.Error);
        }

        return EnumRetourInstallation.OK;
    }

    /// <summary>
    /// Recupère les informations des produits à installer ainsi que leurs dépendances
    /// </summary>
    /// <param name="produits"></param>
    /// <param name="isCode"></param>
    /// <param name="code"></param>
    /// <returns></returns>
    private static async Task<RetourAvecErreur<EnumRetourInstallation>> GetProductAInstallerInformation(ProduitsByEdition produits, bool isCode, string code)
    {
        // Progress step 2 of 4.
        await UpdaterCallbackHelper.ProgressionCallbackAsync(EnumEtapeInstallation.Called, new UpdaterProgressionCallbackStruct(Traduction.rs_RecuperationInformationProduits, 2, 4));

        // The keys are copied to a list, so adding products inside the loop cannot change the
        // collection being enumerated.
        foreach (var enumCommunEditions in produits.GetProduitsParEdition().Keys.ToList())
        {
            IRetourAvecErreur<List<ProduitInformation>> productInformationRetour;
            // With a code, products are looked up by code from product and platform pairs. Without
            // one, they are looked up per edition with their resolved versions.
            if (isCode)
            {
                productInformationRetour = AccessProduit.GetProductsInformationsParCode(code, produits.GetProduits(enumCommunEditions).Select(x => (x.GetEnumProduit(), x.GetPlatform())).ToList());
            }
            else
            {
                productInformationRetour = AccessProduit.GetProductsInformations(enumCommunEditions, produits.GetProduits(enumCommunEditions).Select(x => new Produit(x.GetEnumProduit(), x.GetVersion(), x.GetPlatform())).ToList());
            }

            if (!productInformationRetour.TryGetRetour(out var productInformationList))
            {
                return productInformationRetour.ToRetour(EnumRetourInstallation.Error);
            }

            // The OS bitness decides which platform-specific dependencies are kept.
            var mvcTypePlatform = Environment.Is64BitOperatingSystem ? EnumPlatform.X64 : EnumPlatform.X86;

            foreach (var productInformation in productInformationList.GetDependanceNecessaire(mvcTypePlatform))
            {
                // Each kept dependency and product is added to the grouping along with the current
                // request.
                produits.Add(productInformation, ProduitADemanderList);
            }
        }

        return EnumRetourInstallation.OK;
    }

    /// <summary>
    /// Retourne les produits demandés regroupés par édition, avec leur version
    /// </summary>
    /// <param name="isForced"></param>
    /// <returns></returns>
    private static async Task<RetourAvecErreur<ProduitsByEdition>> GetProduitsByEdition(bool isForced)
    {
        // The request is extended first, so the added ManagerServer product is included in the
        // grouping below.
        ProduitADemanderList.UpdatePonctually();

        // UpdatePonctually has already added the OS-platform server entry to the stored request,
        // so it is part of this grouping.
        var produits = ProduitADemanderList.ToProduitsByEdition();

        // A forced run, one with a code, marks every product for install and asks for no version.
        // The code lookup needs only product and platform.
        if (isForced)
        {
            foreach (var produit in produits.GetProduits())
            {
                produit.SetAction(ProduitToProcess.EnumAction.AInstaller);
            }

            return produits;
        }

        foreach (var enumEdition in produits.GetProduitsParEdition().Keys)
        {
            // Progress step 1 of 4 is sent once for each edition.
            await UpdaterCallbackHelper.ProgressionCallbackAsync(EnumEtapeInstallation.Called, new UpdaterProgressionCallbackStruct(Traduction.rs_RecuperationVersionProduits, 1, 4));

            // An empty requested version means the latest published version per edition. Otherwise
            // every product in every edition gets the requested version, so with two editions the
            // same assignment runs twice.
            if (ProduitADemanderList.GetVersion().IsEmpty)
            {
                var retourEdition = produits.ToComplete(enumEdition);
                if (!retourEdition.IsOperationReussie)
                {
                    return retourEdition.ToRetour<ProduitsByEdition>();
                }
            }
            else
            {
                var retourVersion = produits.ToComplete(ProduitADemanderList.GetVersion());
                if (!retourVersion.IsOperationReussie)
                {
                    return retourVersion.ToRetour<ProduitsByEdition>();
                }
            }
        }

        return produits;
    }

    /// <summary>
    /// Désinstalle les anciens setups si nécessaire
    /// </summary>
    /// <param name="produitDemandedListe"></param>
    /// <returns></returns>
    private static async Task<RetourAvecErreur<EnumRetourInstallation>> UninstallOldSetups(ProduitDemandedList produitDemandedListe)
    {
        // Acts only when a product asks for an icon and the helper reports an old setup that needs
        // removing.
        if (produitDemandedListe.GetProduits().Any(x => x.IsIconeACreer) && PrimoInstallHelper.IsUninstallBENecessaire())
        {
            var anciensProduitsRetour = PrimoInstallHelper.GetAnciensProduitsAArreter();
            if (!anciensProduitsRetour.TryGetRetour(out var anciensProduits))
            {
                return anciensProduitsRetour.ToRetour(EnumRetourInstallation.Error);
            }

            // When killing processes is not allowed and old products are running, the method
            // returns an error listing them and uninstalls nothing.
            if (!produitDemandedListe.GetIsKillCurrentProcess() && anciensProduits.Any())
            {
                return new RetourAvecErreur(false, GetMessage(anciensProduits)).ToRetour(EnumRetourInstallation.Error);
            }

            await UpdaterCallbackHelper.ProgressionCallbackAsync(EnumEtapeInstallation.Called, new UpdaterProgressionCallbackStruct(Traduction.rs_UninstallAncienSetup, 0, 4));

            // The old setups are removed once the running products were either absent or allowed
            // to be killed.
            PrimoInstallHelper.DesinstallerOldSetups();
        }

        return EnumRetourInstallation.OK;
    }

    /// <summary>
    /// Télécharge les produits de l'édition expert pour un referent
    /// </summary>
    /// <param name="version"></param>
    /// <param name="code"></param>
    /// <returns></returns>
    public static async Task<RetourAvecErreur> TelechargerPourReferent(MyVersion version, string code)
    {
        // While this flag is set, Update refuses to start. Each return path below resets it before
        // returning, and the finally resets it when a call throws.
        IsTelechargementEnCours = true;
        try
        {
            // Collects every package of the referent download so they are fetched in one
            // Telecharger call.
            var produitsATelecharger = new List<(Produit, string, long, string)>();
            var produitsReferent = new List<Produit>();
            // Each BusinessEvolution product is requested in both X86 and X64. For example, three
            // products give six entries.
            produitsReferent.AddRange(EnumProduitHelper.ToProduits(EnumEdition.BusinessEvolution).Select(x => new Produit(x, version, EnumPlatform.X86)));
            produitsReferent.AddRange(EnumProduitHelper.ToProduits(EnumEdition.BusinessEvolution).Select(x => new Produit(x, version, EnumPlatform.X64)));

            RetourAvecErreur<List<ProduitInformation>> productInformation;
            // With a code, the lookup goes by code and the version parameter is not used for it.
            if (!string.IsNullOrEmpty(code))
            {
                productInformation = AccessProduit.GetProductsInformationsParCode(code, produitsReferent.Select(x => (x.EnumProduit, x.Platform)).ToList());
            }
            else
            {
                if (version == MyVersion.Empty)
                {
                    var mvVersion = AccessProduit.GetLastVersion(EnumEdition.BusinessEvolution, produitsReferent.Select(x => (x.EnumProduit, x.Platform)).ToList(), false, false);
                    if (!mvVersion.TryGetRetour(out var versions))
                    {
                        IsTelechargementEnCours = false;

                        return mvVersion.ToRetourAvecErreur();
                    }

                    // First throws when the server returns no version. The finally still resets
                    // the flag, and the exception reaches the caller, which in Update is logged.
                    // Every product then takes the first returned version.
                    version = versions.First().Version;
                    foreach (var produit in produitsReferent)
                    {
                        produit.SetVersion(version);
                    }
                }

                productInformation = AccessProduit.GetProductsInformations(EnumEdition.BusinessEvolution, produitsReferent);
            }

            // Each early return below clears the flag before returning, and the finally clears it
            // again.
            if (!productInformation.TryGetRetour(out var productInformationsSuccess))
            {
                IsTelechargementEnCours = false;

                return productInformation.ToRetourAvecErreur();
            }

            produitsATelecharger.AddRange(productInformationsSuccess.Select(x => x.ToProduitATelecharger()));

            // Produits installés de l'édition normale
            var produitsInstalles = ProduitInstalledListe.Produits.Where(x => x is ProduitInstalledServeurBE).Select(x => new Produit(x.EnumProduit, x.Produit.Version, x.Produit.Platform)).ToList();

            // Copies of the installed ServeurBE products are moved to the latest published version before
            // their packages are added to the same download; the installed list keeps its versions.
            var lastVersionRetour = AccessProduit.GetLastVersion(EnumEdition.BusinessEvolution, produitsInstalles.Select(x => (x.EnumProduit, x.Platform)).ToList(), false, false);
            if (!lastVersionRetour.TryGetRetour(out var lastVersions))
            {
                IsTelechargementEnCours = false;

                return lastVersionRetour.ToRetourAvecErreur();
            }

            // Versions are matched by product only. When the same product is installed on two
            // platforms, only the first copy gets the new version.
            foreach (var lastVersion in lastVersions)
            {
                var produitToUpdateInformation = produitsInstalles.FirstOrDefault(x => x.EnumProduit == lastVersion.EnumProduit);
                produitToUpdateInformation?.SetVersion(lastVersion.Version);
            }

            productInformation = AccessProduit.GetProductsInformations(EnumEdition.BusinessEvolution, produitsInstalles);
            if (!productInformation.TryGetRetour(out productInformationsSuccess))
            {
                IsTelechargementEnCours = false;

                return productInformation.ToRetourAvecErreur();
            }

            produitsATelecharger.AddRange(productInformationsSuccess.Select(x => x.ToProduitATelecharger()));

            // The full set and the installed server packages are downloaded together, with
            // progress reported under the download step.
            var retourDownload = await AccessProduit.Telecharger(produitsATelecharger, x => UpdaterCallbackHelper.ProgressionCallbackAsync(EnumEtapeInstallation.Telechargement, x), false);
            if (!retourDownload.TryGetRetour(out _))
            {
                IsTelechargementEnCours = false;

                return retourDownload.ToRetourAvecErreur();
            }

            // Records the edition version as fully downloaded. On the code path this is the
            // version parameter as it was passed, which may be empty.
            var retourPersister = AccessProduit.PersisterEditionVersionCompleteTelecharged(EnumEdition.BusinessEvolution, version);
            if (!retourPersister.IsOperationReussie)
            {
                IsTelechargementEnCours = false;

                return retourPersister;
            }

            IsTelechargementEnCours = false;

            return RetourAvecErreur.OperationReussie;
        }
        finally
        {
            IsTelechargementEnCours = false;
        }
    }

    /// <summary>
    /// Retourne les dépendances nécessaires des produits pour la plateforme
    /// </summary>
    /// <param name="productInformationList"></param>
    /// <param name="mvApplPlateform"></param>
    /// <returns></returns>
    private static List<ProduitInformation> GetDependanceNecessaire(this IReadOnlyCollection<ProduitInformation> productInformationList, EnumPlatform mvApplPlateform)
    {
        var mvDependanceAInstaller = new List<ProduitInformation>();

        // Only dependencies declared by updatable products marked for install are collected. A
        // non-updatable product is returned only if some product in the list names it as a
        // dependency. Dependencies are matched by file name against the same list, so every
        // platform variant is tested.
        foreach (var produitInformationV2 in productInformationList.Where(x => x.IsForInstall() && x.Produit.IsUpdatable()))
        {
            // The declaring product's platform decides which platform variants of its dependencies
            // are kept.
            var applPlateformTypeXpClient = produitInformationV2.Produit.Platform;
            foreach (var dependance in produitInformationV2.Dependances.SelectMany(d => productInformationList.Where(x => x.NomComplet == d.NomComplet)))
            {
                // AnyCpu dependencies are always kept. An X86 dependency is kept for an X86
                // product, or for an AnyCpu product on a 32-bit OS. An X64 dependency is kept only
                // on a 64-bit OS and for an X64 or AnyCpu product. For example, an AnyCpu product
                // on a 64-bit OS keeps its X64 variant and drops its X86 one.
                switch (dependance.Produit.Platform)
                {
                    case EnumPlatform.AnyCpu:
                        // AddIfNotContains keeps a dependency shared by several products to one
                        // entry.
                        mvDependanceAInstaller.AddIfNotContains(dependance);
                        break;
                    case EnumPlatform.X86:
                        if (applPlateformTypeXpClient == EnumPlatform.X86
                            || (applPlateformTypeXpClient == EnumPlatform.AnyCpu && mvApplPlateform == EnumPlatform.X86))
                        {
                            mvDependanceAInstaller.AddIfNotContains(dependance);
                        }
                        break;
                    case EnumPlatform.X64:
                        if (applPlateformTypeXpClient.IsIn(EnumPlatform.X64, EnumPlatform.AnyCpu)
                            && mvApplPlateform == EnumPlatform.X64)
                        {
                            mvDependanceAInstaller.AddIfNotContains(dependance);
                        }
                        break;
                }
            }
        }

        // The updatable products themselves are appended after their dependencies, so the returned
        // list puts dependencies first.
        mvDependanceAInstaller.AddRange(productInformationList.Where(x => x.IsForInstall() && x.Produit.IsUpdatable()));

        return mvDependanceAInstaller;
    }

    /// <summary>
    /// Procédure qui installe un produit
    /// </summary>
    /// <param name="productAInstaller"></param>
    /// <param name="InstallerData"></param>
    /// <returns></returns>
    private static RetourAvecErreur InstallerSoftware(ProduitToProcess productAInstaller, string InstallerData)
    {
        try
        {
            // Server products pass their login and both passwords to the installer. Other products
            // get a null service installer.
            var installateurService = productAInstaller.GetProduitInstalled() is ProduitInstalledServeurBE produitInstalledServeurBE ? new ProduitAInstaller.InstallateurServiceBE(produitInstalledServeurBE.Login, produitInstalledServeurBE.ServiceMotDePasse, produitInstalledServeurBE.ServerMotDePasse) : (ProduitAInstaller.InstallateurServiceBE?)null;
            var productInstalledCenter = productAInstaller.GetProduitInstalled() as ProduitInstalledCenter;
            // For the Center the product's own install folder replaces the folder computed by
            // InstallerProduct. The Center's site folder, port and no-IIS flag come from its
            // ProduitInstalledCenter record, with empty, zero or false when there is none.
            var original1 = new ProduitAInstaller(new Produit(productAInstaller.GetEnumProduit(), productAInstaller.GetVersion(), productAInstaller.GetPlatform()), productAInstaller.GetCheminRepertoireInstallationProduit(), productAInstaller.GetEnumProduit() == EnumProduit.BusinessEvolutionCenter ? productAInstaller.GetCheminRepertoireInstallProduit() : InstallerData, productAInstaller.IsIconeBureau(), installateurService, productAInstaller.GetCheminExe(), productInstalledCenter?.CheminRepertoireInstallationProduit ?? string.Empty, productInstalledCenter?.PortDuSite ?? 0, productInstalledCenter?.IsSansInstallerDansIIS ?? false);
            // The updater service is recorded and saved before the installer runs. Other products
            // are recorded only after a successful install.
            if (productAInstaller.GetEnumProduit() == EnumProduit.UpdaterService)
            {
                var result = productAInstaller.AddProduitInstaller();
                if (!result.IsOperationReussie)
                {
                    return result;
                }
            }

            // Installation
            var retourHasCallBack = Installer.InstallerProduit(original1);
            if (!retourHasCallBack.IsOperationReussie)
            {
                return retourHasCallBack;
            }

            // Si l'installation doit être silencieuse on sort
            if (productAInstaller.GetFileType() == EnumFileType.ThirdParty)
            {
                return retourHasCallBack;
            }

            if (productAInstaller.GetEnumProduit() != EnumProduit.UpdaterService)
            {
                var retourUpdater = productAInstaller.AddProduitInstaller();
                if (!retourUpdater.IsOperationReussie)
                {
                    return retourUpdater;
                }
            }

            return RetourAvecErreur.OperationReussie;
        }
        catch (Exception ex)
        {
            // Any exception is logged and returned as a failure naming the product, and nothing
            // after the throw runs.
            Journal.EcrireException(ex);

            return new RetourAvecErreur(ex, false, string.Format(Traduction.rs_ErreurImprevueMajProduit0, productAInstaller.GetEnumProduit().GetLibelle()));
        }
    }

    /// <summary>
    /// Works in two phases: every product is checked first, then the collected products are
    /// stopped. With isEnfantStop false, running products produce an error and nothing beyond the
    /// server service is stopped.
    /// </summary>
    private static RetourAvecErreur ServerStopWithToProduct(IEnumerable<ProduitToProcess> productAInstallerListe, bool isEnfantStop)
    {
        var products = new List<ProduitToProcess>();

        RetourAvecErreur result;
        foreach (var productAInstaller in productAInstallerListe)
        {
            // The updater service is skipped, because it is the process doing the stopping.
            if (productAInstaller.GetEnumProduit() != EnumProduit.UpdaterService)
            {
                // Le service est il installé ?
                if (productAInstaller.GetEnumProduit() == EnumProduit.BusinessEvolutionServer)
                {
                    // The server's Windows service is handled first. If it cannot stop and the
                    // stop is not forced, the result is the service-in-use error. Otherwise it is
                    // stopped right away, before the other products are checked.
                    var serverCanStop = Installer.CanStopService(productAInstaller.GetCheminExe());
                    if (!serverCanStop.TryGetRetour(out var serverCanStopSuccess))
                    {
                        result = serverCanStop.ToRetourAvecErreur();
                        return result;
                    }

                    if (!serverCanStopSuccess && !isEnfantStop)
                    {
                        result = new RetourAvecErreur(false, Traduction.rs_ServiceEnCoursUtilisation);
                        return result;
                    }

                    var retourStopService = Installer.StopService(productAInstaller.GetCheminExe());
                    if (!retourStopService.IsOperationReussie)
                    {
                        result = retourStopService.ToRetourAvecErreur();
                        return result;
                    }
                }

                // Products for which CanStopProduit returns true are collected for stopping. A
                // lookup failure ends the method with that error.
                var canStop = Installer.CanStopProduit(productAInstaller.GetEnumProduit(), productAInstaller.GetCheminExe(), productAInstaller.GetCheminRepertoireInstallProduit());
                if (!canStop.TryGetRetour(out var canStopSuccess))
                {
                    result = canStop.ToRetourAvecErreur();
                    return result;
                }

                if (canStopSuccess)
                {
                    products.Add(productAInstaller);
                }
            }
        }

        // With nothing collected, the method succeeds without stopping anything.
        if (products.Count == 0)
        {
            return RetourAvecErreur.OperationReussie;
        }

        // Without a forced stop, the collected products come back as an error listing their
        // labels, and none of them is stopped.
        if (!isEnfantStop && products.Any())
        {
            var editionsSTring = products.Select(x => x.GetEnumProduit().GetLibelle());

            return new RetourAvecErreur(false, GetMessage(editionsSTring));
        }

        foreach (var product in products)
        {
            // Products are stopped in list order. The first failure returns, and products stopped
            // before it stay stopped.
            var retourStopProduit = Installer.StopProduit(product.GetEnumProduit(), product.GetCheminExe());
            if (!retourStopProduit.IsOperationReussie)
            {
                result = retourStopProduit.ToRetourAvecErreur();
                return result;
            }
        }

        return RetourAvecErreur.OperationReussie;
    }

    /// <summary>
    /// Aggregate without a seed throws on an empty sequence, so both callers pass only non-empty
    /// lists. For example, center and server give the message, a colon, a newline, then
    /// CENTER\nSERVER.
    /// </summary>
    private static string GetMessage(IEnumerable<string> produitList) =>
        Traduction.rs_LesApplicationSuivantesDoiventEtreArreteesPourInstaller + ":" + Environment.NewLine + produitList.Select(x => x.ToUpperInvariant()).Aggregate((x, y) => x + "\n" + y);

    /// <summary>
    /// Ajoute le produit au produit install
    /// </summary>
    /// <param name="productAInstaller"></param>
    /// <returns></returns>
    private static RetourAvecErreur AddProduitInstaller(this ProduitToProcess productAInstaller)
    {
        ProduitInstalled produit;
        // When IsExisteDansProduitInstalle returns true, the ProduitInstalled held by the
        // processed product is appended. Otherwise the entry with the same product is taken from
        // the list with First, which throws when none exists.
        if (productAInstaller.IsExisteDansProduitInstalle())
        {
            produit = productAInstaller.GetProduitInstalled();
            ProduitInstalledListe.Produits.Add(produit);
        }
        else
        {
            produit = ProduitInstalledListe.Produits.First(x => x.EnumProduit == productAInstaller.GetEnumProduit());
        }

        // Version, icon flag, folder, exe name and platform are overwritten from the processed
        // product.
        produit.SetVersion(productAInstaller.GetVersion());
        produit.SetIsIconeBureau(productAInstaller.IsIconeBureau());
        produit.SetPrepertoireDInstallationProduit(productAInstaller.GetCheminRepertoireInstallProduit());
        produit.SetNomExe(productAInstaller.GetNomExe());
        produit.SetPlatform(productAInstaller.GetPlatform());

        // The whole list is saved after each product, so an install that fails later still leaves
        // the earlier products recorded on disk.
        return Persistance.EnregistrerProduitsInstalled(ProduitInstalledListe);
    }

    /// <summary>
    /// Supprime les produits
    /// </summary>
    /// <param name="produitsToRemove"></param>
    /// <returns></returns>
    public static async Task<IRetourAvecErreur> Remove(List<ProduitInstalled> produitsToRemove)
    {
        // Removing ManagerServer also removes Center and Service when they are installed.
        // The caller's list is modified in place.
        if (produitsToRemove.Any(x => x.EnumProduit == EnumProduit.BusinessEvolutionServer))
        {
            // When the server is removed and the Center is not already in the request, the
            // installed Center is added to the caller's list.
            if (produitsToRemove.All(x => x.EnumProduit != EnumProduit.BusinessEvolutionCenter))
            {
                var center = ProduitInstalledListe.Produits.FirstOrDefault(x => x.EnumProduit == EnumProduit.BusinessEvolutionCenter);
                if (center != null)
                {
                    produitsToRemove.Add(center);
                }
            }

            if (produitsToRemove.All(x => x.EnumProduit != EnumProduit.BusinessEvolutionServer))
            {
                var service = ProduitInstalledListe.Produits.FirstOrDefault(x => x.EnumProduit == EnumProduit.BusinessEvolutionServer);
                if (service != null)
                {
                    produitsToRemove.Add(service);
                }
            }
        }

        // The uninstall order is filtered to the products present, so dependent products are
        // removed in that fixed order.
        var produitsOrdonnes = EnumProduitHelper.OrdreDeDesInstallation().Where(x => produitsToRemove.Any(y => y.EnumProduit == x)).ToList();
        for (var i = 0; i < produitsOrdonnes.Count; i++)
        {
            var productToInstall = produitsOrdonnes[i];

            // The matching entries are copied with ToList before the loop, because each one is
            // then removed from the installed list.
            foreach (var productInstalled in produitsToRemove.Where(x => x.EnumProduit == productToInstall).ToList())
            {
                // The progress index is the product's position in the uninstall order.
                await UpdaterCallbackHelper.ProgressionCallbackAsync(EnumEtapeInstallation.Desinstallation, new UpdaterProgressionCallbackStruct(string.Format(Traduction.rs_DesinstallationDeX, productToInstall.GetLibelle()), i, produitsOrdonnes.Count));

                // Arret de Center si present
                if (productInstalled.Produit.EnumProduit == EnumProduit.BusinessEvolutionCenter)
                {
                    // The Center is stopped before its files are deleted. A failed stop ends the
                    // removal with the products removed so far already saved.
                    var productInstalledCenter = productInstalled as ProduitInstalledCenter;

                    if (productInstalledCenter != null)
                    {
                        var stopProductSiInstalled = Installer.StopCenterSiInstalled(productInstalledCenter.CheminRepertoireInstallationProduit ?? string.Empty);
                        if (!stopProductSiInstalled.IsOperationReussie)
                        {
                            return stopProductSiInstalled;
                        }
                    }
                }

                // A failed uninstall returns at once. The entry stays in the list, and earlier
                // removals remain removed and saved.
                var uninstallerRetour = Installer.SupprimerProduit(productToInstall, productInstalled.CheminRepertoireInstallationProduit ?? string.Empty, productInstalled.CheminExe);
                if (!uninstallerRetour.IsOperationReussie)
                {
                    return uninstallerRetour;
                }

                ProduitInstalledListe.Produits.Remove(productInstalled);
                // Saving after each product keeps the stored list in step with the disk if a later
                // product fails.
                Persistance.EnregistrerProduitsInstalled(ProduitInstalledListe);
            }
        }

        // Edition folders with no product left are deleted, but their entries stay in the folder
        // map and are not saved here.
        foreach (var repertoireDInstallationParEdition in ProduitInstalledListe.RepertoireDInstallationParEdition.Where(x => !ProduitInstalledListe.Produits.Any(y => y.Produit.Edition == x.Key)))
        {
            DirectoryHelper.SupprimerDossier(repertoireDInstallationParEdition.Value, false);
        }

        return RetourAvecErreur.OperationReussie;
    }

    /// <summary>
    /// Supprime le dossier install du serveur 
    /// </summary>
    /// <param name="isSupprimerDossierUpdater"></param>
    /// <returns></returns>
    public static RetourAvecErreur RemoveInstall(bool isSupprimerDossierUpdater, bool garderDerniereVersionTelecharged)
    {
        try
        {
            // The product-access install data is removed first. The updater's own folder is
            // deleted only when asked and only after that step succeeded.
            var retour = AccessProduit.SupprimerInstall(garderDerniereVersionTelecharged);
            if (!retour.IsOperationReussie)
            {
                return retour;
            }

            if (isSupprimerDossierUpdater)
            {
                var retourSuppressionDossier = Persistance.SupprimerInstall();
                if (!retourSuppressionDossier.IsOperationReussie)
                {
                    return retourSuppressionDossier;
                }
            }

            return RetourAvecErreur.OperationReussie;
        }
        catch (Exception ex)
        {
            // Exceptions from either step are logged and returned as a deletion failure.
            Journal.EcrireException(ex);

            return new RetourAvecErreur(ex, false, Traduction.rs_ErreurSuppressionFichierInstall);
        }
    }

    /// <summary>
    /// Retourne la config referent
    /// </summary>
    /// <returns></returns>
    public static RetourAvecErreur<ConfigReferent> GetConfigReferent() => Persistance.GetConfigReferent();

    /// <summary>
    /// Met à jour la config du referent
    /// </summary>
    /// <param name="server"></param>
    /// <param name="port"></param>
    /// <param name="mode"></param>
    /// <param name="channelCode"></param>
    /// <param name="isNeedInitialize"></param>
    /// <returns></returns>
    public static RetourAvecErreur<ConfigReferent> UpdateConfigReferent(string server, int port, EnumModeReferent mode, string channelCode, bool isNeedInitialize)
    {
        // A read-modify-write of the stored configuration. If the read fails, nothing is written.
        var rcc = GetConfigReferent();
        if (!rcc.TryGetRetour(out var rccSuccess))
        {
            return rcc.ToRetour<ConfigReferent>();
        }

        rccSuccess.Host = server;
        rccSuccess.Port = port;
        rccSuccess.Mode = mode;
        rccSuccess.ChannelCode = channelCode;

        // The new host, port, mode and channel are saved before any reinitialization, so they stay
        // saved even if that fails.
        var retour = Persistance.EnregistrerConfigReferent(rccSuccess);
        if (!retour.IsOperationReussie)
        {
            return retour.ToRetour<ConfigReferent>();
        }

        if (isNeedInitialize)
        {
            // Reinitializes the product-access facade from persistence so the new server settings
            // are used.
            var retourInitialize = AccessProduit.Initialiser(Persistance);
            if (!retourInitialize.IsOperationReussie)
            {
                return retourInitialize.ToRetour<ConfigReferent>();
            }
        }

        return rccSuccess;
    }

    /// <summary>
    /// Retourne la version du produit
    /// </summary>
    /// <param name="produit"></param>
    /// <param name="edition"></param>
    /// <returns></returns>
    public static RetourAvecErreur<LastVersion> GetLastVersion(EnumProduit produit, EnumEdition edition, bool isLastPublished)
    {
        // The platform comes from the OS bitness, and a single product and platform pair is asked
        // for.
        var enumPlatform = Environment.Is64BitOperatingSystem ? EnumPlatform.X64 : EnumPlatform.X86;
        var produitEdition = edition;
        var list = new List<(EnumProduit, EnumPlatform)>(1)
        {
            (produit, enumPlatform)
        };
        var fuRetour = AccessProduit.GetLastVersion(produitEdition, list, false, isLastPublished);
        if (!fuRetour.TryGetRetour(out var fu))
        {
            return new RetourAvecErreur<LastVersion>(fuRetour);
        }

        // An empty answer gives a LastVersion with an empty string instead of an error.
        if (!fu.Any())
        {
            return new LastVersion(string.Empty);
        }

        // Only the first returned version is used, as its version string.
        return new LastVersion(fu.First().Version.Version);
    }

    public static RetourAvecErreur<List<Produit>> GetCodeVersion(string code, List<Produit> produits)
    {
        // Looks up the code's product information for each product and platform pair. The Produit
        // values come back as the server reports them, versions included.
        var mvcProduitToDown = AccessProduit.GetProductsInformationsParCode(code, produits.Select(x => (x.EnumProduit, x.Platform)).ToList());
        if (!mvcProduitToDown.TryGetRetour(out var listeProduits))
        {
            return new RetourAvecErreur<List<Produit>>(mvcProduitToDown);
        }

        return listeProduits.Select(x => x.Produit).ToList();
    }
    #endregion

    #region Methodes Prives

    private static RetourAvecErreur<string> GetExecutableTroubleshootingMessage(ProduitDemandedList produitADemanderList)
    {
        // Needs the updater manager executable on disk, and its path opens the message. When it is
        // missing, the lookup error is returned.
        var pathService = GetPathExecutableProduct(EnumProduit.UpdaterManager);
        if (!pathService.TryGetRetour(out var pathServiceSuccess))
        {
            return pathService;
        }

        // First throws on an empty request. Only this first entry's icon flag is reported.
        var pd = produitADemanderList.GetProduits().First();

        // The requested products are mapped to manager products and their labels are listed on the
        // install mode line.
        var produitManagerLibelleList = produitADemanderList.GetProduits().Select(x => x.EnumProduit).ToEnumProduitManager().Select(x => x.GetLibelle()).ToList();

        var messages = new List<string> { "Le service va s'arrêter suite aux opérations suivantes :", "- Recherche de comportement anormaux d'un des produits sur le serveur", $"- Mode d'install : {string.Join(", ", produitManagerLibelleList)}" };
        if (!string.IsNullOrEmpty(produitADemanderList.GetCode()))
        {
            messages.Add("- Nouveau Code : " + produitADemanderList.GetCode());
        }

        if (!string.IsNullOrEmpty((string)produitADemanderList.GetVersion()))
        {
            messages.Add($"- Référent avec Version : {produitADemanderList.GetVersion()}");
        }

        if (pd.IsIconeACreer)
        {
            messages.Add("- Icone forcée sur le serveur");
        }

        if (produitADemanderList.GetPlatformAddInsOffice() != null)
        {
            messages.Add($"- Plateforme choisie : {produitADemanderList.GetPlatformAddInsOffice()}");
        }

        if (!string.IsNullOrEmpty(produitADemanderList.GetRepertoireInstallationCenter()))
        {
            messages.Add($"- Nom du site d'installation : {produitADemanderList.GetRepertoireInstallationCenter()}");
        }

        // The port line is added whatever its value, so 0 is shown when no Center port was given.
        messages.Add($"- Port : {produitADemanderList.GetPortSiteCenter()}");

        if (produitADemanderList.GetIsSansInstallerCenterDansIIS())
        {
            messages.Add("- Pas d'installation sur IIS");
        }

        messages.Add($"- Plateforme de l'application : {produitADemanderList.GetServerPlatform()}");

        if (!string.IsNullOrEmpty(produitADemanderList.GetServerSessionPassword()))
        {
            // The passwords only add a masked line. Their values never appear in the message.
            messages.Add("- Mot de passe service : ********");
        }

        if (!string.IsNullOrEmpty(produitADemanderList.GetServerPassword()))
        {
            messages.Add("- Mot de passe gestionnaire : ********");
        }

        if (!string.IsNullOrEmpty(produitADemanderList.GetServerSessionLogin()))
        {
            messages.Add($"- Login utilisateur : {produitADemanderList.GetServerSessionLogin()}");
        }

        // The lines are joined with \n after the executable path.
        return "Erreur sur le service : " + pathServiceSuccess + " : " + string.Join("\n", messages);
    }

    /// <summary>
    /// Aggregate throws on an empty product list. For products A and B the text is the list label,
    /// a colon, a newline, then A, B.
    /// </summary>
    private static string ToStrings(this ProduitDemandedList produitADemanderList) => Traduction.rs_ListeDesProduits + ":" + Environment.NewLine + produitADemanderList.GetProduits().Select(x => x.ToString()).Aggregate((x, y) => x + ", " + y);

    /// <summary>
    /// Force le telechargement des produits manager
    /// </summary>
    /// <param name="productDemandedToTreat"></param>
    private static void UpdatePonctually(this ProduitDemandedList productDemandedToTreat)
    {
        var experimentalPlateformType = Environment.Is64BitOperatingSystem ? EnumPlatform.X64 : EnumPlatform.X86;

        // When the request contains the server product, AddProduit receives another server entry
        // with the OS platform and no icon. For example, an X86 request on a 64-bit OS also gets
        // an X64 entry.
        if (productDemandedToTreat.GetProduits().FirstOrDefault(i => i.EnumProduit == EnumProduit.BusinessEvolutionServer) != null)
        {
            productDemandedToTreat.AddProduit(new ProduitDemanded(EnumProduit.BusinessEvolutionServer, experimentalPlateformType, false));
        }
    }

    /// <summary>
    /// Retourne les produits demandés regroupés par édition
    /// </summary>
    /// <param name="produitADemanderList"></param>
    /// <returns></returns>
    private static ProduitsByEdition ToProduitsByEdition(this ProduitDemandedList produitADemanderList)
    {
        // The grouping starts from the request's edition folders, and each product is added with
        // the request as context.
        var produitsByEdition = new ProduitsByEdition(produitADemanderList.GetRepertoireInstallationParEdition());
        foreach (var produitADemander in produitADemanderList.GetProduits())
        {
            produitsByEdition.Add(produitADemander, produitADemanderList);
        }

        return produitsByEdition;
    }

    /// <summary>
    /// Complete les produits avec la derniere version du serveur
    /// </summary>
    /// <param name="produitsByEdition"></param>
    /// <param name="enumEdition"></param>
    /// <returns></returns>
    private static RetourAvecErreur ToComplete(this ProduitsByEdition produitsByEdition, EnumEdition enumEdition)
    {
        // The indexer throws when the edition has no products in the grouping. One server call
        // returns the latest version for each product and platform pair.
        var retourLastVersion = AccessProduit.GetLastVersion(enumEdition, produitsByEdition.GetProduitsParEdition()[enumEdition].Select(x => (x.GetEnumProduit(), x.GetPlatform())).ToList(), false, false);
        if (!retourLastVersion.TryGetRetour(out var lastVersionProductList))
        {
            return retourLastVersion.ToRetourAvecErreur();
        }

        foreach (var lastVersionProduct in lastVersionProductList)
        {
            // Each returned version is stored on the matching product. Products the server does
            // not return keep their current version.
            produitsByEdition.SetVersion(lastVersionProduct);
        }

        return RetourAvecErreur.OperationReussie;
    }

    /// <summary>
    /// Complete les produits avec la version demandée
    /// </summary>
    /// <param name="produitsByEdition"></param>
    /// <param name="myVersion"></param>
    /// <returns></returns>
    private static RetourAvecErreur ToComplete(this ProduitsByEdition produitsByEdition, MyVersion myVersion)
    {
        // Every product in every edition gets the given version, and no server call is made.
        foreach (var produit in produitsByEdition.GetProduits())
        {
            produitsByEdition.SetVersion(produit, myVersion);
        }

        return RetourAvecErreur.OperationReussie;
    }

    /// <summary>
    /// Retourne la version du service updater
    /// </summary>
    /// <returns></returns>
    public static MyVersion GetServiceUpdaterVersion() => new MyVersion(Editeur.Version.ToString());

    /// <summary>
    /// Met à jour la liste des produits Installled
    /// </summary>
    /// <param name="enumEdition"></param>
    /// <param name="version"></param>
    /// <param name="code"></param>
    /// <param name="isForce"></param>
    /// <param name="isOnlyLocalFile"></param>
    /// <param name="isCheckIsUpdate"></param>
    /// <returns></returns>
    public static async Task<RetourAvecErreur<EnumRetourInstallation>> MettreAJourProductsInstalled(EnumEdition enumEdition, MyVersion version, string code, bool isForce, bool isOnlyLocalFile, bool isCheckIsUpdate)
    {
        // For BusinessEvolution with an old setup, the list is rebuilt from that setup. Otherwise
        // it is the stored list filtered to the edition.
        var installedListResult = InterneGetProduitInstalled(enumEdition);
        if (!installedListResult.TryGetRetour(out var installedListe))
        {
            return installedListResult.ToRetour(EnumRetourInstallation.Error);
        }

        // When nothing of the edition is installed, the method returns OK and starts no update.
        if (installedListe.Produits.All(x => x.Produit.Edition != enumEdition))
        {
            return EnumRetourInstallation.OK;
        }

        // An empty version is replaced by the first non-empty latest version the server reports
        // for the edition. When none exists, the result is Error with no message.
        if (version == MyVersion.Empty)
        {
            var versionRetour = AccessProduit.GetLastVersion(
                enumEdition,
                [.. installedListe.Produits.Select(x => (x.EnumProduit, x.Platform))],
                false, false);

            if (!versionRetour.TryGetRetour(out var versions))
            {
                return versionRetour.ToRetour(EnumRetourInstallation.Error);
            }

            if (versions.Any(x => x.Edition == enumEdition && x.Version != MyVersion.Empty))
            {
                version = versions.First(x => x.Edition == enumEdition && x.Version != MyVersion.Empty).Version;
            }

            if (version == MyVersion.Empty)
            {
                return new RetourAvecErreur<EnumRetourInstallation>(EnumRetourInstallation.Error, false, null);
            }
        }

        // Only the first installed product of the edition is compared. When its version equals the
        // target, the update is skipped as OK.
        if (isCheckIsUpdate && installedListe.Produits.First(x => x.Produit.Edition == enumEdition).Produit.Version == version)
        {
            return EnumRetourInstallation.OK;
        }

        // The Center, server and updater entries supply the site folder, port, IIS flag,
        // credentials and platforms of the new request, with empty, zero or system defaults when
        // one is absent.
        var center = installedListe.Produits.FirstOrDefault(x => x.EnumProduit == EnumProduit.BusinessEvolutionCenter) as ProduitInstalledCenter;
        var favourite = installedListe.Produits.FirstOrDefault(x => x.EnumProduit == EnumProduit.BusinessEvolutionServer) as ProduitInstalledServeurBE;
        var mvcStop = installedListe.Produits.FirstOrDefault(x => x.EnumProduit == EnumProduit.UpdaterService);

        var editionInstallDirectory = ProduitEngineHelper.GetRepertoireDInstallationParEdition(installedListe.RepertoireDInstallationParEdition, enumEdition);

        // The request lists every updatable installed product of the edition and goes through the
        // same Update path as a manual request, including its in-progress guards.
        return await Update(new ProduitDemandedList(
            installedListe.GetProduitADemander(enumEdition),
            code,
            enumEdition,
            version,
            editionInstallDirectory,
            isOnlyLocalFile,
            isForce,
            center?.CheminRepertoireInstallationProduit ?? string.Empty,
            center?.PortDuSite ?? 0,
            center?.IsSansInstallerDansIIS ?? false,
            favourite?.Produit.Platform ?? EnumPlatformHelper.GetSystemPlateform(),
            favourite?.Login ?? string.Empty,
            favourite?.ServiceMotDePasse ?? string.Empty,
            favourite?.ServerMotDePasse ?? string.Empty,
            mvcStop?.Produit.Platform));
    }

    /// <summary>
    /// Retourne la liste les produits installés uniquement ayant une portée sur l'édition edition
    /// </summary>
    /// <param name="edition"></param>
    /// <returns></returns>
    public static RetourAvecErreur<ProduitInstalledListe> InterneGetProduitInstalled(EnumEdition? edition)
    {
        // A fresh helper is built here, so this method also works before Initialiser has set the
        // static helper.
        var primoInstallHelper = Fabrique<IPrimoInstallHelper>.Fabriquer();
        // With an old BusinessEvolution setup, the list is built from what that setup reports and
        // flagged HasOldSetup. Nothing here is saved.
        if (edition == EnumEdition.BusinessEvolution && primoInstallHelper.IsUninstallBENecessaire())
        {
            var productAInstall = primoInstallHelper.GetAnciensProduitsInstalled();
            if (!productAInstall.TryGetRetour(out var productAInstallSuccess))
            {
                return productAInstall.ToRetour<ProduitInstalledListe>();
            }

            var (anciensProduits, platform, enumPlatformNormal, repertoireInstall, login, repertoireServeur, platformServeur) = productAInstallSuccess;
            var result = new ProduitInstalledListe
            {
                RepertoireDInstallationParEdition = { [EnumEdition.BusinessEvolution] = repertoireInstall },
                HasOldSetup = true
            };
            foreach (var (isIconeBureau, produitManager, chemin, nomExe, version) in anciensProduits)
            {
                ProduitInstalled produitInstalled;
                if (produitManager == EnumProduitManager.Center)
                {
                    // When the Center port cannot be read, 0 is used and the build goes on.
                    if (!Installer.GetPortCenter(login).TryGetRetour(out var port))
                    {
                        port = 0;
                    }

                    // Old entries start with MyVersion.Empty. A real version is set below only
                    // when one is known.
                    produitInstalled = new ProduitInstalledCenter(MyVersion.Empty, platform, login, port, true);
                }
                else if (produitManager == EnumProduitManager.Server)
                {
                    produitInstalled = new ProduitInstalledServeurBE(MyVersion.Empty, platformServeur, chemin, repertoireServeur, string.Empty, string.Empty);
                }
                else
                {
                    produitInstalled = new ProduitInstalled(new Produit(produitManager.ToEnumProduit(), MyVersion.Empty, platform), chemin, nomExe);
                }

                produitInstalled.SetIsIconeBureau(isIconeBureau);
                produitInstalled.SetNomExe(nomExe);

                if (version.Major > 0)
                {
                    produitInstalled.SetVersion(new MyVersion(version.ToString()));
                }

                result.Produits.Add(produitInstalled);
            }

            return result;
        }

        var liste = GetProduitInstalledListe();

        if (edition == null)
        {
            // A null edition returns the engine's own list, so changes made by the caller change
            // the engine state.
            return liste;
        }

        // Otherwise a new list holds the edition's folder, or an empty string when none is
        // recorded, and the products of that edition.
        var listeToReturn = new ProduitInstalledListe();
        if (liste.RepertoireDInstallationParEdition.ContainsKey(edition.Value))
        {
            listeToReturn.RepertoireDInstallationParEdition[edition.Value] = liste.RepertoireDInstallationParEdition[edition.Value];
        }
        else
        {
            listeToReturn.RepertoireDInstallationParEdition[edition.Value] = string.Empty;
        }

        var products = liste.Produits.Where(x => x.Produit.Edition == edition);
        listeToReturn.Produits.AddRange(products);

        return listeToReturn;
    }

    /// <summary>
    /// Met à jour les produits installés de l'édition expert si le poste est client d'un referent
    /// </summary>
    /// <returns></returns>
    public static async Task<RetourAvecErreur> RecupererProduitsComparerVersionsUpdaterReferent()
    {
        var configReferent = GetConfigReferent();
        if (!configReferent.TryGetRetour(out var configReferentSuccess))
        {
            return configReferent.ToRetourAvecErreur();
        }

        // Only Customized mode starts the update. BusinessEvolution is moved to its latest version
        // in a forced run, which is skipped when the first installed product already has that
        // version.
        if (configReferentSuccess.Mode == EnumModeReferent.Customized)
        {
            var retourMiseAJour = await MettreAJourProductsInstalled(EnumEdition.BusinessEvolution, MyVersion.Empty, string.Empty, true, false, true);
            if (!retourMiseAJour.IsOperationReussie)
            {
                return retourMiseAJour.ToRetourAvecErreur();
            }
        }

        return RetourAvecErreur.OperationReussie;
    }

    /// <summary>
    /// Ping
    /// </summary>
    /// <returns></returns>
    public static RetourAvecErreur<string> Ping() => AccessProduit.Ping();

    /// <summary>
    /// The progress callback that TelechargerProduits passes to the download, reporting each update
    /// under the download step.
    /// </summary>
    internal static async Task ReportProgressAsync(UpdaterProgressionCallbackStruct statistics)
        => await UpdaterCallbackHelper.ProgressionCallbackAsync(EnumEtapeInstallation.Telechargement, statistics);
    #endregion
}
