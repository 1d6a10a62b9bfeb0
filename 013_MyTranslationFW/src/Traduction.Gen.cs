namespace MyTranslation.FW
{

	/// <summary>
	/// Cette classe permet d'accéder aux ressources de la classe StringResources depuis du code
	/// </summary>
    public static partial class Traduction
    {

	#region Methods

        /// <summary>
        /// Permet de changer la langue de l"application a chaud
        /// </summary>
		public static void ChangerCulture(System.Globalization.CultureInfo ci)
        {
			// This call runs before the thread cultures change and gets the same ci that is set on
			// the thread just below, so the two stay in step.
			StringResources.u(ci);
            // This affects only the calling thread. Other threads that are already running, and
            // threads started later, keep their own UI culture. Setting null here throws
            // ArgumentNullException, but only after the call above has already run with that
            // value.
            System.Threading.Thread.CurrentThread.CurrentUICulture = ci;
            // This also changes how numbers and dates are formatted on this thread. The
            // process-wide default cultures are not touched, so new threads do not pick up the
            // change.
            System.Globalization.CultureInfo.CurrentCulture = ci;
        }

        /// <summary>
        /// Permet de récupérer une des chaîne de traduction de StringResources
        /// </summary>
        /// <param name="nomRessource">Nom de la ressource à récupérer</param>
        /// <param name="ci">Nom de la culture que l'on souhaite travailler</param>
		public static string GetRessource(string nomRessource, System.Globalization.CultureInfo ci)
        {
            // On récupère la chaîne de ressource dans la culture souhaitée
			string retour = StringResources.u().GetString(nomRessource, ci);
            // IsNullOrEmpty treats an entry that exists but is empty the same as a missing one, so
            // both fall back to French. When ci is already fr-FR, the second lookup just repeats
            // the first.
            if ((string.IsNullOrEmpty(retour)))
            {
                // Chaine traduction non trouvée dans la langue demandée. On la récupère donc dans la culture du developpeur.
				retour = StringResources.u().GetString(nomRessource, new System.Globalization.CultureInfo("fr-FR"));
            }
            // This is reached when neither the requested culture nor fr-FR produced a non-empty
            // text. The marker keeps the key visible, for example "#Ressource introuvable :
            // rs_Oui".
            if ((string.IsNullOrEmpty(retour)))
            {
                // La valeur de la chaîne n'a pas été trouvée dans aucune des 2 cultures.
                retour = "#Ressource introuvable : " + nomRessource;
            }
            // The result is never null or empty, so callers can show or format it without
            // checking. Format strings containing {0} are returned unformatted.
            return retour;
        }

	#endregion


	#region Properties

		/// <summary>
		/// '1' et '2'
		/// </summary>
		public static string rs_1Et2 => GetRessource("rs_1Et2", StringResources.nq());

		/// <summary>
		/// Administrateur
		/// </summary>
		public static string rs_Administrateur => GetRessource("rs_Administrateur", StringResources.nq());

		/// <summary>
		/// Version du service de mise à jour du produit {0} : {1}
		/// </summary>
		public static string rs_AfficheVersionServiceUpdater => GetRessource("rs_AfficheVersionServiceUpdater", StringResources.nq());

		/// <summary>
		/// A jour
		/// </summary>
		public static string rs_AJour => GetRessource("rs_AJour", StringResources.nq());

		/// <summary>
		/// Ancienne version installée sur votre système
		/// </summary>
		public static string rs_AncienneVersion => GetRessource("rs_AncienneVersion", StringResources.nq());

		/// <summary>
		/// Annuler
		/// </summary>
		public static string rs_Annuler => GetRessource("rs_Annuler", StringResources.nq());

		/// <summary>
		/// Application des paramètres
		/// </summary>
		public static string rs_ApplicationDesParametres => GetRessource("rs_ApplicationDesParametres", StringResources.nq());

		/// <summary>
		/// Appliquer
		/// </summary>
		public static string rs_Appliquer => GetRessource("rs_Appliquer", StringResources.nq());

		/// <summary>
		/// À propos
		/// </summary>
		public static string rs_APropos => GetRessource("rs_APropos", StringResources.nq());

		/// <summary>
		/// Arrétons les produits en cours...
		/// </summary>
		public static string rs_ArretProduits => GetRessource("rs_ArretProduits", StringResources.nq());

		/// <summary>
		/// Aucun informations disponible pour les produits demandés
		/// </summary>
		public static string rs_AucuneInfoTrouveePourProduitsDemandes => GetRessource("rs_AucuneInfoTrouveePourProduitsDemandes", StringResources.nq());

		/// <summary>
		/// Aucune version {0} n&#39;est disponible
		/// </summary>
		public static string rs_AucuneVersionDispoAEteTrouve => GetRessource("rs_AucuneVersionDispoAEteTrouve", StringResources.nq());

		/// <summary>
		/// Aucune version de ce produit n&#39;et installée
		/// </summary>
		public static string rs_AucuneVersionInstalled => GetRessource("rs_AucuneVersionInstalled", StringResources.nq());

		/// <summary>
		/// Aucune version n&#39;est rattachée à ce code
		/// </summary>
		public static string rs_AucuneVersionRattacheeACeCode => GetRessource("rs_AucuneVersionRattacheeACeCode", StringResources.nq());

		/// <summary>
		/// Aucune version trouvée pour les produits demandés
		/// </summary>
		public static string rs_AucuneVersionTrouveePourProduitsDemandes => GetRessource("rs_AucuneVersionTrouveePourProduitsDemandes", StringResources.nq());

		/// <summary>
		/// Aucun fichier d&#39;installation trouvé pour le produit {0}
		/// </summary>
		public static string rs_AucunFichierInstallationTrouveePourProduitDemande => GetRessource("rs_AucunFichierInstallationTrouveePourProduitDemande", StringResources.nq());

		/// <summary>
		/// Aucun port disponible pour {0}
		/// </summary>
		public static string rs_AucunPortDispoPour0 => GetRessource("rs_AucunPortDispoPour0", StringResources.nq());

		/// <summary>
		/// Aucun produit à désinstaller n&apos;a été trouvé
		/// </summary>
		public static string rs_AucunProduitADesinstallerAEteTrouve => GetRessource("rs_AucunProduitADesinstallerAEteTrouve", StringResources.nq());

		/// <summary>
		/// Avertissement
		/// </summary>
		public static string rs_Avertissement => GetRessource("rs_Avertissement", StringResources.nq());

		/// <summary>
		/// Au lancement de l&#39;installeur, il peut être nécessaire de désinstaller le programme d&#39;installation précédent.
		/// </summary>
		public static string rs_AvertissementMajAvecSetupClassique => GetRessource("rs_AvertissementMajAvecSetupClassique", StringResources.nq());

		/// <summary>
		/// Un center dans un autre chemin {0} est déjà installé sur ce serveur. Test : {1}
		/// </summary>
		public static string rs_CenterDejaInstalledAutreChemin => GetRessource("rs_CenterDejaInstalledAutreChemin", StringResources.nq());

		/// <summary>
		/// Un center est déjà installé dans {0} sur ce serveur. Test : {1}
		/// </summary>
		public static string rs_CenterDejaInstalledDansChemin => GetRessource("rs_CenterDejaInstalledDansChemin", StringResources.nq());

		/// <summary>
		/// Canal
		/// </summary>
		public static string rs_Channel => GetRessource("rs_Channel", StringResources.nq());

		/// <summary>
		/// La configuration des channels n&#39;est pas accissible depuis ici mais depuis le Center
		/// </summary>
		public static string rs_ChannelNonConfigurable => GetRessource("rs_ChannelNonConfigurable", StringResources.nq());

		/// <summary>
		/// Le channel {0} du produit {1} n&#39;a pas été trouvé.
		/// </summary>
		public static string rs_ChannelPasTrouved => GetRessource("rs_ChannelPasTrouved", StringResources.nq());

		/// <summary>
		/// Chargement de la dernière version ...
		/// </summary>
		public static string rs_ChargementDerniereVersion => GetRessource("rs_ChargementDerniereVersion", StringResources.nq());

		/// <summary>
		/// Chargement des données en cours ...
		/// </summary>
		public static string rs_ChargementDonneesEnCours => GetRessource("rs_ChargementDonneesEnCours", StringResources.nq());

		/// <summary>
		/// Chargement en cours...
		/// </summary>
		public static string rs_ChargementEnCours => GetRessource("rs_ChargementEnCours", StringResources.nq());

		/// <summary>
		/// Chemin de l&#39;installation 
		/// </summary>
		public static string rs_CheminInstallation => GetRessource("rs_CheminInstallation", StringResources.nq());

		/// <summary>
		/// Choix du dossier d&#39;installation 
		/// </summary>
		public static string rs_ChoixDossier => GetRessource("rs_ChoixDossier", StringResources.nq());

		/// <summary>
		/// Choix ou création d&#39;un nouveau port pour le Center
		/// </summary>
		public static string rs_ChoixPortCenter => GetRessource("rs_ChoixPortCenter", StringResources.nq());

		/// <summary>
		/// Code des produits à installer 
		/// </summary>
		public static string rs_CodeProduitAInstaller => GetRessource("rs_CodeProduitAInstaller", StringResources.nq());

		/// <summary>
		/// Coller
		/// </summary>
		public static string rs_Coller => GetRessource("rs_Coller", StringResources.nq());

		/// <summary>
		/// Commande de configuration du product
		/// </summary>
		public static string rs_CommandConfig => GetRessource("rs_CommandConfig", StringResources.nq());

		/// <summary>
		/// TelbeZa.Updater.Service.exe install /produitPublic=Setup_TelbeZa_001
		/// </summary>
		public static string rs_CommandeListeProduits => GetRessource("rs_CommandeListeProduits", StringResources.nq());

		/// <summary>
		/// Builder
		/// </summary>
		public static string rs_ConfigurationBuilderOutilsPlateforme => GetRessource("rs_ConfigurationBuilderOutilsPlateforme", StringResources.nq());

		/// <summary>
		/// Configuration des outils plateform (Serveur, Builder, Center) sur les machines distantes.
		/// </summary>
		public static string rs_ConfigurationBuilderSousTitre => GetRessource("rs_ConfigurationBuilderSousTitre", StringResources.nq());

		/// <summary>
		/// Builder
		/// </summary>
		public static string rs_ConfigurationBuilderTitre => GetRessource("rs_ConfigurationBuilderTitre", StringResources.nq());

		/// <summary>
		/// Client Center
		/// </summary>
		public static string rs_ConfigurationCenterClientCenter => GetRessource("rs_ConfigurationCenterClientCenter", StringResources.nq());

		/// <summary>
		/// Cet utilisateur a les droits d&#39;accès au dashboard parameters.
		/// </summary>
		public static string rs_ConfigurationCenterDiscoveryAdmin => GetRessource("rs_ConfigurationCenterDiscoveryAdmin", StringResources.nq());

		/// <summary>
		/// L&#39;utilisateur est aussi utilisateur de l&#39;API
		/// </summary>
		public static string rs_ConfigurationCenterDiscoveryAPI => GetRessource("rs_ConfigurationCenterDiscoveryAPI", StringResources.nq());

		/// <summary>
		/// Extensions Nécessaires API :
		/// </summary>
		public static string rs_ConfigurationCenterExtensionAPI => GetRessource("rs_ConfigurationCenterExtensionAPI", StringResources.nq());

		/// <summary>
		/// Extensions Nécessaires Client :
		/// </summary>
		public static string rs_ConfigurationCenterExtensionClient => GetRessource("rs_ConfigurationCenterExtensionClient", StringResources.nq());

		/// <summary>
		/// Port :
		/// </summary>
		public static string rs_ConfigurationCenterPort => GetRessource("rs_ConfigurationCenterPort", StringResources.nq());

		/// <summary>
		/// Center Présentation
		/// </summary>
		public static string rs_ConfigurationCenterPresentation => GetRessource("rs_ConfigurationCenterPresentation", StringResources.nq());

		/// <summary>
		/// Server Center
		/// </summary>
		public static string rs_ConfigurationCenterServerCenter => GetRessource("rs_ConfigurationCenterServerCenter", StringResources.nq());

		/// <summary>
		/// Identité du serveur :
		/// </summary>
		public static string rs_ConfigurationCenterServerIdentity => GetRessource("rs_ConfigurationCenterServerIdentity", StringResources.nq());

		/// <summary>
		/// Configuration du Center du produit essential Suite
		/// </summary>
		public static string rs_ConfigurationCenterSousTitre => GetRessource("rs_ConfigurationCenterSousTitre", StringResources.nq());

		/// <summary>
		/// Rechercher la présence des tiers-partis :
		/// </summary>
		public static string rs_ConfigurationCenterThirdParty => GetRessource("rs_ConfigurationCenterThirdParty", StringResources.nq());

		/// <summary>
		/// Center
		/// </summary>
		public static string rs_ConfigurationCenterTitre => GetRessource("rs_ConfigurationCenterTitre", StringResources.nq());

		/// <summary>
		/// opération facultatives
		/// </summary>
		public static string rs_ConfigurationInstallationSousTitre => GetRessource("rs_ConfigurationInstallationSousTitre", StringResources.nq());

		/// <summary>
		/// Configuration
		/// </summary>
		public static string rs_ConfigurationInstallationTitre => GetRessource("rs_ConfigurationInstallationTitre", StringResources.nq());

		/// <summary>
		/// Serveur 32 bits
		/// </summary>
		public static string rs_ConfigurationServer32Bits => GetRessource("rs_ConfigurationServer32Bits", StringResources.nq());

		/// <summary>
		/// Compte local 
		/// </summary>
		public static string rs_ConfigurationServerCompteLocal => GetRessource("rs_ConfigurationServerCompteLocal", StringResources.nq());

		/// <summary>
		/// Personnalisé
		/// </summary>
		public static string rs_ConfigurationServerComptePersonnalised => GetRessource("rs_ConfigurationServerComptePersonnalised", StringResources.nq());

		/// <summary>
		/// Server
		/// </summary>
		public static string rs_ConfigurationServerSousTitre => GetRessource("rs_ConfigurationServerSousTitre", StringResources.nq());

		/// <summary>
		/// Défini un autre utilisateur que l&#39;utilisateur local pour que le service web utilise un compte de domaine.
		/// </summary>
		public static string rs_ConfigurationServerTexteComptePersonnalised => GetRessource("rs_ConfigurationServerTexteComptePersonnalised", StringResources.nq());

		/// <summary>
		/// Configurer
		/// </summary>
		public static string rs_ConfigurationServerTitre => GetRessource("rs_ConfigurationServerTitre", StringResources.nq());

		/// <summary>
		/// Continuer l&#39;installation ?
		/// </summary>
		public static string rs_ContinueInstallation => GetRessource("rs_ContinueInstallation", StringResources.nq());

		/// <summary>
		/// Continuer sans communiquer avec le Center ?
		/// </summary>
		public static string rs_ContinuerSansCenter => GetRessource("rs_ContinuerSansCenter", StringResources.nq());

		/// <summary>
		/// Copie depuis {0}
		/// </summary>
		public static string rs_CopieDeX => GetRessource("rs_CopieDeX", StringResources.nq());

		/// <summary>
		/// Copier
		/// </summary>
		public static string rs_Copier => GetRessource("rs_Copier", StringResources.nq());

		/// <summary>
		/// Copier dans le presse papier
		/// </summary>
		public static string rs_copyClipBoard => GetRessource("rs_copyClipBoard", StringResources.nq());

		/// <summary>
		/// Couper
		/// </summary>
		public static string rs_Couper => GetRessource("rs_Couper", StringResources.nq());

		/// <summary>
		/// Personnalisé
		/// </summary>
		public static string rs_Customized => GetRessource("rs_Customized", StringResources.nq());

		/// <summary>
		/// de
		/// </summary>
		public static string rs_De => GetRessource("rs_De", StringResources.nq());

		/// <summary>
		/// Décimal
		/// </summary>
		public static string rs_Decimal => GetRessource("rs_Decimal", StringResources.nq());

		/// <summary>
		/// Démarage du Center ...
		/// </summary>
		public static string rs_DemarageCenter => GetRessource("rs_DemarageCenter", StringResources.nq());

		/// <summary>
		/// Description
		/// </summary>
		public static string rs_Description => GetRessource("rs_Description", StringResources.nq());

		/// <summary>
		/// Partie intermédiaire permettant à l&apos;administrateur de vérifier la conformité et le fonctionnement d&apos;un serveur. Cette version va au delà d&apos;un client simple, puisqu&apos;elle permet de se connecter à une instance de serveur et d&apos;effectuer des actions d&apos;administration.
		/// </summary>
		public static string rs_DescriptionAdministrator => GetRessource("rs_DescriptionAdministrator", StringResources.nq());

		/// <summary>
		/// Partie intermédiaire permettant à l&apos;administrateur de vérifier la conformité et le fonctionnement d&apos;un serveur. Cette version va au delà d&apos;un client simple, puisqu&apos;elle permet de se connecter à une instance de serveur et d&apos;effectuer des actions d&apos;administration.
		/// </summary>
		public static string rs_DescriptionBuilder => GetRessource("rs_DescriptionBuilder", StringResources.nq());

		/// <summary>
		/// Partie intermédiaire permettant à l&apos;administrateur de vérifier la conformité et le fonctionnement d&apos;un serveur. Cette version va au delà d&apos;un client simple, puisqu&apos;elle permet de se connecter à une instance de serveur et d&apos;effectuer des actions d&apos;administration.
		/// </summary>
		public static string rs_DescriptionCenter => GetRessource("rs_DescriptionCenter", StringResources.nq());

		/// <summary>
		/// Partie intermédiaire permettant à l&apos;administrateur de vérifier la conformité et le fonctionnement d&apos;un serveur. Cette version va au delà d&apos;un client simple, puisqu&apos;elle permet de se connecter à une instance de serveur et d&apos;effectuer des actions d&apos;administration.
		/// </summary>
		public static string rs_DescriptionData => GetRessource("rs_DescriptionData", StringResources.nq());

		/// <summary>
		/// Partie intermédiaire permettant à l&apos;administrateur de vérifier la conformité et le fonctionnement d&apos;un serveur. Cette version va au delà d&apos;un client simple, puisqu&apos;elle permet de se connecter à une instance de serveur et d&apos;effectuer des actions d&apos;administration.
		/// </summary>
		public static string rs_DescriptionMessenger => GetRessource("rs_DescriptionMessenger", StringResources.nq());

		/// <summary>
		/// GetRessource host du service
		/// </summary>
		public static string rs_DescriptionPage => GetRessource("rs_DescriptionPage", StringResources.nq());

		/// <summary>
		/// Cette application ne peut être utilisée qu&apos;avec les produits associés. Elle ne peut être désintallée que lorsque tous les produits associés en cours d&apos;utilisation auront été fermés.
		/// </summary>
		public static string rs_DescriptionServer => GetRessource("rs_DescriptionServer", StringResources.nq());

		/// <summary>
		/// Cette application ne peut être désintallée que lorsque tous les produits associés en cours d&apos;utilisation auront été fermés.
		/// </summary>
		public static string rs_DescriptionService => GetRessource("rs_DescriptionService", StringResources.nq());

		/// <summary>
		/// Des éléments sont en cours de téléchargement, merci de réessayer dans quelques instants...
		/// </summary>
		public static string rs_DesElementsSontEnCoursDeTelechargementVeuillezReessayerDansQuelquesInstants => GetRessource("rs_DesElementsSontEnCoursDeTelechargementVeuillezReessayerDansQuelquesInstants", StringResources.nq());

		/// <summary>
		/// Désinstallation
		/// </summary>
		public static string rs_Desinstallation => GetRessource("rs_Desinstallation", StringResources.nq());

		/// <summary>
		/// Désinstallation de {0}...
		/// </summary>
		public static string rs_DesinstallationDeX => GetRessource("rs_DesinstallationDeX", StringResources.nq());

		/// <summary>
		/// Désinstaller
		/// </summary>
		public static string rs_Desinstaller => GetRessource("rs_Desinstaller", StringResources.nq());

		/// <summary>
		/// Détail
		/// </summary>
		public static string rs_Detail => GetRessource("rs_Detail", StringResources.nq());

		/// <summary>
		/// Une erreur est survenue lors de l&apos;installation de .NetCore bundle :
		/// </summary>
		public static string rs_DetailErreurInstallDotNetBundle => GetRessource("rs_DetailErreurInstallDotNetBundle", StringResources.nq());

		/// <summary>
		/// Détail de l&#39;erreur : Service de Mise à jour TelbeZa injoignable
		/// </summary>
		public static string rs_DetailsErreurServiceDeMaJTelbeZaInjoignable => GetRessource("rs_DetailsErreurServiceDeMaJTelbeZaInjoignable", StringResources.nq());

		/// <summary>
		/// Détails techniques
		/// </summary>
		public static string rs_DetailsTechniques => GetRessource("rs_DetailsTechniques", StringResources.nq());

		/// <summary>
		/// Détection registre impossible :
		/// </summary>
		public static string rs_DetectionRegistreImpossible => GetRessource("rs_DetectionRegistreImpossible", StringResources.nq());

		/// <summary>
		/// dotnetHostingBundleDetailled
		/// </summary>
		public static string rs_dotnetHostingBundleDetailled => GetRessource("rs_dotnetHostingBundleDetailled", StringResources.nq());

		/// <summary>
		/// Edition
		/// </summary>
		public static string rs_EditionProduit => GetRessource("rs_EditionProduit", StringResources.nq());

		/// <summary>
		/// Anglais
		/// </summary>
		public static string rs_English => GetRessource("rs_English", StringResources.nq());

		/// <summary>
		/// Erreur
		/// </summary>
		public static string rs_Erreur => GetRessource("rs_Erreur", StringResources.nq());

		/// <summary>
		/// Erreur lors de l&#39;accès à l&#39;API du Center de téléchargement (réf:{0})
		/// </summary>
		public static string rs_ErreurAccesAPI => GetRessource("rs_ErreurAccesAPI", StringResources.nq());

		/// <summary>
		/// Erreur lors de l&#39;arrêt du produit : {0}
		/// </summary>
		public static string rs_ErreurArretProduitsOffice => GetRessource("rs_ErreurArretProduitsOffice", StringResources.nq());

		/// <summary>
		/// Erreur lors de la communication avec le serveur :
		/// </summary>
		public static string rs_ErreurCommunicationServeur => GetRessource("rs_ErreurCommunicationServeur", StringResources.nq());

		/// <summary>
		/// Erreur : Demande d&#39;une installation du service TelbeZa.Updater.Service exe alors que ce service est déjà installé sur cette machine.
		/// </summary>
		public static string rs_ErreurDemandeInstallationUpdaterServiceAlorsQueDejaInstalle => GetRessource("rs_ErreurDemandeInstallationUpdaterServiceAlorsQueDejaInstalle", StringResources.nq());

		/// <summary>
		/// Erreur de déplacement des fichiers de configuration du center : {0}
		/// </summary>
		public static string rs_ErreurDeplacementFichiersDeConfigurationCenter0 => GetRessource("rs_ErreurDeplacementFichiersDeConfigurationCenter0", StringResources.nq());

		/// <summary>
		/// Erreur : Fermeture de l&#39;application: {0}, truc pas bien désinstallé potentiellement
		/// </summary>
		public static string rs_ErreurFermeture0ProduitMalDesinstalle => GetRessource("rs_ErreurFermeture0ProduitMalDesinstalle", StringResources.nq());

		/// <summary>
		/// Erreur imprévue dans InstallProduits : {0}
		/// </summary>
		public static string rs_ErreurImprevueInstallProduits0 => GetRessource("rs_ErreurImprevueInstallProduits0", StringResources.nq());

		/// <summary>
		/// Erreur imprévue dans MajProduit :{0}
		/// </summary>
		public static string rs_ErreurImprevueMajProduit0 => GetRessource("rs_ErreurImprevueMajProduit0", StringResources.nq());

		/// <summary>
		/// Erreur imprévue dans TestProduit() : {0}
		/// </summary>
		public static string rs_ErreurImprevuTestProduit0 => GetRessource("rs_ErreurImprevuTestProduit0", StringResources.nq());

		/// <summary>
		/// Echec de l&#39;installation de IIS :
		/// </summary>
		public static string rs_ErreurInstall_IIS => GetRessource("rs_ErreurInstall_IIS", StringResources.nq());

		/// <summary>
		/// Erreur d&#39;installation : {0} {1}
		/// </summary>
		public static string rs_ErreurInstall0 => GetRessource("rs_ErreurInstall0", StringResources.nq());

		/// <summary>
		/// Erreur de Ping de la plateforme
		/// </summary>
		public static string rs_ErreurPingReferent => GetRessource("rs_ErreurPingReferent", StringResources.nq());

		/// <summary>
		/// Une erreur s&#39;est produite lors de la mise à jour de TelbeZa :
		/// </summary>
		public static string rs_ErreurProduiteLorsDeLaMiseAJourTelbeZa => GetRessource("rs_ErreurProduiteLorsDeLaMiseAJourTelbeZa", StringResources.nq());

		/// <summary>
		/// Une erreur s&#39;est produite lors de la mise à jour de l&#39;application :
		/// </summary>
		public static string rs_ErreurProduiteLorsDeLaMiseAJourUpdater => GetRessource("rs_ErreurProduiteLorsDeLaMiseAJourUpdater", StringResources.nq());

		/// <summary>
		/// Une erreur s&#39;est produite pendant le téléchargement de tous les produits du BE Business Report :
		/// </summary>
		public static string rs_ErreurProduiteLorsTelechargementDeTousLesProduitsUpdaterReferent => GetRessource("rs_ErreurProduiteLorsTelechargementDeTousLesProduitsUpdaterReferent", StringResources.nq());

		/// <summary>
		/// Erreur lors de la lecture du répertoire d&#39;installation {0}
		/// </summary>
		public static string rs_ErreurRepertoireInstallationX => GetRessource("rs_ErreurRepertoireInstallationX", StringResources.nq());

		/// <summary>
		/// Erreur de remplacement des fichiers de configuration du center : {0}
		/// </summary>
		public static string rs_ErreurReplacementFichiersDeConfigCenter => GetRessource("rs_ErreurReplacementFichiersDeConfigCenter", StringResources.nq());

		/// <summary>
		/// Service de Mise à jour TelbeZa injoignable.
		/// </summary>
		public static string rs_ErreurServiceDeMaJTelbeZaInjoignable => GetRessource("rs_ErreurServiceDeMaJTelbeZaInjoignable", StringResources.nq());

		/// <summary>
		/// Service de mise à jour non disponible
		/// </summary>
		public static string rs_ErreurServiceNonDisponible => GetRessource("rs_ErreurServiceNonDisponible", StringResources.nq());

		/// <summary>
		/// Erreur lors de la suppression du fichier d&#39;installation \r\n {0}
		/// </summary>
		public static string rs_ErreurSuppressionFichierInstall => GetRessource("rs_ErreurSuppressionFichierInstall", StringResources.nq());

		/// <summary>
		/// Erreur lors de la suppression du répertoire de téléchargement : {0}
		/// </summary>
		public static string rs_ErreurSuppressionRepertoireTelechargement => GetRessource("rs_ErreurSuppressionRepertoireTelechargement", StringResources.nq());

		/// <summary>
		/// Erreur lors du téléchargement de {0}
		/// </summary>
		public static string rs_ErreurTelechargementX => GetRessource("rs_ErreurTelechargementX", StringResources.nq());

		/// <summary>
		/// Erreur : Lors du traitement des arguments : {0}
		/// </summary>
		public static string rs_ErreurTraiterArguments => GetRessource("rs_ErreurTraiterArguments", StringResources.nq());

		/// <summary>
		/// Une seule option du setup est autorisée pour l&apos;install (Install -&gt;ShowForm | Install -&gt;Normal)
		/// </summary>
		public static string rs_ErreurUneSeuleOptionRequise => GetRessource("rs_ErreurUneSeuleOptionRequise", StringResources.nq());

		/// <summary>
		/// Fermer
		/// </summary>
		public static string rs_Fermer => GetRessource("rs_Fermer", StringResources.nq());

		/// <summary>
		/// Fichier d&#39;installation du service non trouvé. test enplacement relatif.
		/// </summary>
		public static string rs_FichierInstallationServicePasTrouved => GetRessource("rs_FichierInstallationServicePasTrouved", StringResources.nq());

		/// <summary>
		/// Fin des installations
		/// </summary>
		public static string rs_FinDesInstallation => GetRessource("rs_FinDesInstallation", StringResources.nq());

		/// <summary>
		/// Fin installation
		/// </summary>
		public static string rs_FinInstallation => GetRessource("rs_FinInstallation", StringResources.nq());

		/// <summary>
		/// Fin du lancement
		/// </summary>
		public static string rs_FinLancement => GetRessource("rs_FinLancement", StringResources.nq());

		/// <summary>
		/// Forcer l&svm&#39;'installation
		/// </summary>
		public static string rs_ForcerInstallation => GetRessource("rs_ForcerInstallation", StringResources.nq());

		/// <summary>
		/// Français
		/// </summary>
		public static string rs_Francais => GetRessource("rs_Francais", StringResources.nq());

		/// <summary>
		/// Code de téléchargement du product
		/// </summary>
		public static string rs_HelpCode => GetRessource("rs_HelpCode", StringResources.nq());

		/// <summary>
		/// Indique si ce produit est obligatoire. Ajouter O pour obligatoire
		/// </summary>
		public static string rs_HelpObligatoire => GetRessource("rs_HelpObligatoire", StringResources.nq());

		/// <summary>
		/// Version à utiliser (champ vide = dernière version)
		/// </summary>
		public static string rs_HelpVersion => GetRessource("rs_HelpVersion", StringResources.nq());

		/// <summary>
		/// Icones sur le bureau
		/// </summary>
		public static string rs_IconesSurBureau => GetRessource("rs_IconesSurBureau", StringResources.nq());

		/// <summary>
		/// Arrêt impossible de la machine virtuelle IIS :
		/// </summary>
		public static string rs_ImpossibleArreterIIS => GetRessource("rs_ImpossibleArreterIIS", StringResources.nq());

		/// <summary>
		/// Impossible de créer le dossier {0} :
		/// </summary>
		public static string rs_ImpossibleCreerDossier0 => GetRessource("rs_ImpossibleCreerDossier0", StringResources.nq());

		/// <summary>
		/// Impossible de créer le protocole de l&#39;URL :
		/// </summary>
		public static string rs_ImpossibleCreerProtocoleURL => GetRessource("rs_ImpossibleCreerProtocoleURL", StringResources.nq());

		/// <summary>
		/// Impossible de définir un serveur en tant que référent de plateforme sans renseigner préalablement le serveur !
		/// </summary>
		public static string rs_ImpossibleDefinirUnServeurReferentSansServeurRenseigne => GetRessource("rs_ImpossibleDefinirUnServeurReferentSansServeurRenseigne", StringResources.nq());

		/// <summary>
		/// Arrêt impossible de l&#39;update referent
		/// </summary>
		public static string rs_ImpossibleDeVerrouillerUnUpdaterReferent => GetRessource("rs_ImpossibleDeVerrouillerUnUpdaterReferent", StringResources.nq());

		/// <summary>
		/// Impossible de joindre le service de mise à jour TelbeZa aprés plusieurs tentatives.\r\n Une dernière erreur est survenue :
		/// </summary>
		public static string rs_ImpossibleJoindreServiceMajTelbeZaPlusieursTentativesAvecErreur => GetRessource("rs_ImpossibleJoindreServiceMajTelbeZaPlusieursTentativesAvecErreur", StringResources.nq());

		/// <summary>
		/// Impossible de renseigner le compte de service car l&#39;accès au BE Business Report n&#39;est pas configuré !
		/// </summary>
		public static string rs_ImpossibleRenseignerCodeTantAucunAccesServiceMajBEConfigure => GetRessource("rs_ImpossibleRenseignerCodeTantAucunAccesServiceMajBEConfigure", StringResources.nq());

		/// <summary>
		/// Impossible de supprimer le protocole de l&#39;URL :
		/// </summary>
		public static string rs_ImpossibleSupprimerProtocoleURL => GetRessource("rs_ImpossibleSupprimerProtocoleURL", StringResources.nq());

		/// <summary>
		/// Impossible de trouver le fichier app.config
		/// </summary>
		public static string rs_ImpossibleTrouverFichierApp0Path1 => GetRessource("rs_ImpossibleTrouverFichierApp0Path1", StringResources.nq());

		/// <summary>
		/// Incident survenu dans :
		/// </summary>
		public static string rs_IncidentSurvenu => GetRessource("rs_IncidentSurvenu", StringResources.nq());

		/// <summary>
		/// Information
		/// </summary>
		public static string rs_Information => GetRessource("rs_Information", StringResources.nq());

		/// <summary>
		/// Impossible d&#39;obtenir des informations sur vos produits
		/// </summary>
		public static string rs_InformationIndisponible => GetRessource("rs_InformationIndisponible", StringResources.nq());

		/// <summary>
		/// Initialisation
		/// </summary>
		public static string rs_Initialisation => GetRessource("rs_Initialisation", StringResources.nq());

		/// <summary>
		/// Installation
		/// </summary>
		public static string rs_Installation => GetRessource("rs_Installation", StringResources.nq());

		/// <summary>
		/// Installation avec fichier en cache {0} :
		/// </summary>
		public static string rs_InstallationAvecFichierCache => GetRessource("rs_InstallationAvecFichierCache", StringResources.nq());

		/// <summary>
		/// Installation de {0}...
		/// </summary>
		public static string rs_InstallationDeX => GetRessource("rs_InstallationDeX", StringResources.nq());

		/// <summary>
		/// En cours, patientez...
		/// </summary>
		public static string rs_InstallationEnCoursPatientez => GetRessource("rs_InstallationEnCoursPatientez", StringResources.nq());

		/// <summary>
		/// Installation IIS
		/// </summary>
		public static string rs_InstallationIIS => GetRessource("rs_InstallationIIS", StringResources.nq());

		/// <summary>
		/// Installation impossible primo install detectée
		/// </summary>
		public static string rs_InstallationImpossiblePrimoInstallDetectee => GetRessource("rs_InstallationImpossiblePrimoInstallDetectee", StringResources.nq());

		/// <summary>
		/// Installation des produits
		/// </summary>
		public static string rs_InstallationProduit => GetRessource("rs_InstallationProduit", StringResources.nq());

		/// <summary>
		/// L&#39;installation des produits a réussi :
		/// </summary>
		public static string rs_InstallationReussie => GetRessource("rs_InstallationReussie", StringResources.nq());

		/// <summary>
		/// Installation pour tous les utilisateurs de votre ordinateur (Installé dans HKEY_LOCAL_MACHINE)
		/// </summary>
		public static string rs_InstallationTousUtilisateurs => GetRessource("rs_InstallationTousUtilisateurs", StringResources.nq());

		/// <summary>
		/// Installation uniquement pour vous (Installé dans HKEY_CURRENT_USER)
		/// </summary>
		public static string rs_InstallationVotreSession => GetRessource("rs_InstallationVotreSession", StringResources.nq());

		/// <summary>
		/// Installation Center requis
		/// </summary>
		public static string rs_InstallCenterRequis => GetRessource("rs_InstallCenterRequis", StringResources.nq());

		/// <summary>
		/// Une configuration de Center est référencée pour les API, vous devez vérifier la configuration de votre Center en local pour que votre API va fonctionner correctement :
		/// </summary>
		public static string rs_InstallCenterRequisDetail => GetRessource("rs_InstallCenterRequisDetail", StringResources.nq());

		/// <summary>
		/// Installer
		/// </summary>
		public static string rs_Installer => GetRessource("rs_Installer", StringResources.nq());

		/// <summary>
		/// Installer Center IIS avec site Web en référent
		/// </summary>
		public static string rs_InstallerCenter => GetRessource("rs_InstallerCenter", StringResources.nq());

		/// <summary>
		/// Installer ce produit
		/// </summary>
		public static string rs_InstallerCeProduit => GetRessource("rs_InstallerCeProduit", StringResources.nq());

		/// <summary>
		/// Installer les produits
		/// </summary>
		public static string rs_InstallerProduits => GetRessource("rs_InstallerProduits", StringResources.nq());

		/// <summary>
		/// Installer le service
		/// </summary>
		public static string rs_InstallService => GetRessource("rs_InstallService", StringResources.nq());

		/// <summary>
		/// Installer l&#39;instance Updater manager
		/// </summary>
		public static string rs_InstanceUpdaterManagerEnCours => GetRessource("rs_InstanceUpdaterManagerEnCours", StringResources.nq());

		/// <summary>
		/// Un Center local est déjà configuré pour une API(Configuration distante). Souhaitez-vous vraiment mettre à jour le Center ?
		/// </summary>
		public static string rs_JaiConfigCenterEnDeporte => GetRessource("rs_JaiConfigCenterEnDeporte", StringResources.nq());

		/// <summary>
		/// Lancement des produits
		/// </summary>
		public static string rs_LancementDesProduits => GetRessource("rs_LancementDesProduits", StringResources.nq());

		/// <summary>
		/// Lancement du produit {0}
		/// </summary>
		public static string rs_LancementProduit0 => GetRessource("rs_LancementProduit0", StringResources.nq());

		/// <summary>
		/// Dernière version de l&#39;édition de que vous possédez non trouvée...
		/// </summary>
		public static string rs_LastVersion_EditionNonTrouved => GetRessource("rs_LastVersion_EditionNonTrouved", StringResources.nq());

		/// <summary>
		/// La valeur {0} n&#39;est pas convertible en énum : {1}
		/// </summary>
		public static string rs_LaValeurXNestPasConvertibleEnYE => GetRessource("rs_LaValeurXNestPasConvertibleEnYE", StringResources.nq());

		/// <summary>
		/// Les applications suivantes doivent êtres arrêtées pour installer l’application :
		/// </summary>
		public static string rs_LesApplicationSuivantesDoiventEtreArreteesPourInstaller => GetRessource("rs_LesApplicationSuivantesDoiventEtreArreteesPourInstaller", StringResources.nq());

		/// <summary>
		/// Ligne de commande non accessible en mode interactif
		/// </summary>
		public static string rs_LigneDeCommandeNonAccessibleEnModeInteractif => GetRessource("rs_LigneDeCommandeNonAccessibleEnModeInteractif", StringResources.nq());

		/// <summary>
		/// Liste des produits 
		/// </summary>
		public static string rs_ListeDesProduits => GetRessource("rs_ListeDesProduits", StringResources.nq());

		/// <summary>
		/// Login
		/// </summary>
		public static string rs_Login => GetRessource("rs_Login", StringResources.nq());

		/// <summary>
		/// Manuel
		/// </summary>
		public static string rs_Managed => GetRessource("rs_Managed", StringResources.nq());

		/// <summary>
		/// Message
		/// </summary>
		public static string rs_Message => GetRessource("rs_Message", StringResources.nq());

		/// <summary>
		/// Une erreur est survenue lors de la détection de la résolution d&#39;écran
		/// </summary>
		public static string rs_MessageErreurResolutionEcran => GetRessource("rs_MessageErreurResolutionEcran", StringResources.nq());

		/// <summary>
		/// Mettre à jour
		/// </summary>
		public static string rs_MettreAJour => GetRessource("rs_MettreAJour", StringResources.nq());

		/// <summary>
		/// Mettre à jour {0}, entraine mise à jour de {1} ?
		/// </summary>
		public static string rs_MettreAJour0EntraineMaj1 => GetRessource("rs_MettreAJour0EntraineMaj1", StringResources.nq());

		/// <summary>
		/// Mise à jour des produits...
		/// </summary>
		public static string rs_MiseAJourProduits => GetRessource("rs_MiseAJourProduits", StringResources.nq());

		/// <summary>
		/// Mise à jour unique ou totale (\&quot;ToutMettreAJour\&quot;)
		/// </summary>
		public static string rs_MiseAJourUniqueOuTous => GetRessource("rs_MiseAJourUniqueOuTous", StringResources.nq());

		/// <summary>
		/// Lancement de la mise à jour de l&#39;update referent et fermeture future du manager, au prochain lancement de la plateforme, les mise à jours seront opérées
		/// </summary>
		public static string rs_MiseAjourUpdaterEtFermetureManager => GetRessource("rs_MiseAjourUpdaterEtFermetureManager", StringResources.nq());

		/// <summary>
		/// Mode :
		/// </summary>
		public static string rs_Mode => GetRessource("rs_Mode", StringResources.nq());

		/// <summary>
		/// Mode interactif, veuillez répondre au boite de dialogue
		/// </summary>
		public static string rs_Mode0 => GetRessource("rs_Mode0", StringResources.nq());

		/// <summary>
		/// Mot de passe
		/// </summary>
		public static string rs_MotDePasse => GetRessource("rs_MotDePasse", StringResources.nq());

		/// <summary>
		/// TelbeZa BE Business Report Manager
		/// </summary>
		public static string rs_TelbeZaBEManager => GetRessource("rs_TelbeZaBEManager", StringResources.nq());

		/// <summary>
		/// Service de mise à jour TelbeZa
		/// </summary>
		public static string rs_TelbeZaBEService => GetRessource("rs_TelbeZaBEService", StringResources.nq());

		/// <summary>
		/// TelbeZa x BE Business Report
		/// </summary>
		public static string rs_TelbeZaXBusinessEvolution => GetRessource("rs_TelbeZaXBusinessEvolution", StringResources.nq());

		/// <summary>
		/// N&#39;est pas à jour
		/// </summary>
		public static string rs_NestPasAJour => GetRessource("rs_NestPasAJour", StringResources.nq());

		/// <summary>
		/// No
		/// </summary>
		public static string rs_No => GetRessource("rs_No", StringResources.nq());

		/// <summary>
		/// Non
		/// </summary>
		public static string rs_Non => GetRessource("rs_Non", StringResources.nq());

		/// <summary>
		/// Non installé
		/// </summary>
		public static string rs_NonInstalle => GetRessource("rs_NonInstalle", StringResources.nq());

		/// <summary>
		/// Nouveautés de la version
		/// </summary>
		public static string rs_NouveautesProduit => GetRessource("rs_NouveautesProduit", StringResources.nq());

		/// <summary>
		/// OK
		/// </summary>
		public static string rs_OK => GetRessource("rs_OK", StringResources.nq());

		/// <summary>
		/// Bloquer les modifs sur les paramètres avancés
		/// </summary>
		public static string rs_OptionBloquerModifParamAvances => GetRessource("rs_OptionBloquerModifParamAvances", StringResources.nq());

		/// <summary>
		/// Compte :
		/// </summary>
		public static string rs_OptionCompteServeur => GetRessource("rs_OptionCompteServeur", StringResources.nq());

		/// <summary>
		/// Dashboard :
		/// </summary>
		public static string rs_OptionDashboard => GetRessource("rs_OptionDashboard", StringResources.nq());

		/// <summary>
		/// Interactif :
		/// </summary>
		public static string rs_OptionInteractive => GetRessource("rs_OptionInteractive", StringResources.nq());

		/// <summary>
		/// Sécurisé (Https) :
		/// </summary>
		public static string rs_OptionIsSsl => GetRessource("rs_OptionIsSsl", StringResources.nq());

		/// <summary>
		/// Login :
		/// </summary>
		public static string rs_OptionLogin => GetRessource("rs_OptionLogin", StringResources.nq());

		/// <summary>
		/// Mode référent :
		/// </summary>
		public static string rs_OptionModeReferent => GetRessource("rs_OptionModeReferent", StringResources.nq());

		/// <summary>
		/// Port :
		/// </summary>
		public static string rs_OptionPort => GetRessource("rs_OptionPort", StringResources.nq());

		/// <summary>
		/// Port Serveur :
		/// </summary>
		public static string rs_OptionPortServeur => GetRessource("rs_OptionPortServeur", StringResources.nq());

		/// <summary>
		/// Porjet :
		/// </summary>
		public static string rs_OptionProjet => GetRessource("rs_OptionProjet", StringResources.nq());

		/// <summary>
		/// Report :
		/// </summary>
		public static string rs_OptionReport => GetRessource("rs_OptionReport", StringResources.nq());

		/// <summary>
		/// Server :
		/// </summary>
		public static string rs_OptionServer => GetRessource("rs_OptionServer", StringResources.nq());

		/// <summary>
		/// Serveur :
		/// </summary>
		public static string rs_OptionServeur => GetRessource("rs_OptionServeur", StringResources.nq());

		/// <summary>
		/// Options outils plateform
		/// </summary>
		public static string rs_OptionsOutils => GetRessource("rs_OptionsOutils", StringResources.nq());

		/// <summary>
		/// ou
		/// </summary>
		public static string rs_Ou => GetRessource("rs_Ou", StringResources.nq());

		/// <summary>
		/// Oui
		/// </summary>
		public static string rs_Oui => GetRessource("rs_Oui", StringResources.nq());

		/// <summary>
		/// Ouvrir un produit :
		/// </summary>
		public static string rs_OuvrirUnProduit => GetRessource("rs_OuvrirUnProduit", StringResources.nq());

		/// <summary>
		/// Paramètres avancés
		/// </summary>
		public static string rs_ParametresAvances => GetRessource("rs_ParametresAvances", StringResources.nq());

		/// <summary>
		/// Parcourir ...
		/// </summary>
		public static string rs_Parcourir => GetRessource("rs_Parcourir", StringResources.nq());

		/// <summary>
		/// Pas d&#39;installation du Center dans IIS
		/// </summary>
		public static string rs_PasInstallerIIS => GetRessource("rs_PasInstallerIIS", StringResources.nq());

		/// <summary>
		/// Personnalisé
		/// </summary>
		public static string rs_Personnalised => GetRessource("rs_Personnalised", StringResources.nq());

		/// <summary>
		/// Installation des outils plateforme builder
		/// </summary>
		public static string rs_PlateformInstallationBuilder => GetRessource("rs_PlateformInstallationBuilder", StringResources.nq());

		/// <summary>
		/// Installation des outils plateforme serveur
		/// </summary>
		public static string rs_PlateformInstallationServer => GetRessource("rs_PlateformInstallationServer", StringResources.nq());

		/// <summary>
		/// Pour modifier ces options, contacter votre administrateur.
		/// </summary>
		public static string rs_PourModifierCesOptionsContacterVotreAdministrateur => GetRessource("rs_PourModifierCesOptionsContacterVotreAdministrateur", StringResources.nq());

		/// <summary>
		/// Précédent
		/// </summary>
		public static string rs_Precedent => GetRessource("rs_Precedent", StringResources.nq());

		/// <summary>
		/// Redémarrage nécessaire pour finir la désinstallation ?
		/// </summary>
		public static string rs_PrevienRedemerageNecessaire => GetRessource("rs_PrevienRedemerageNecessaire", StringResources.nq());

		/// <summary>
		/// Problème au lancement de TelbeZa.exe : 
		/// </summary>
		public static string rs_ProblemeLancementTelbeZaExe => GetRessource("rs_ProblemeLancementTelbeZaExe", StringResources.nq());

		/// <summary>
		/// Problème de référencement du serveur de la plateforme
		/// </summary>
		public static string rs_ProblemeReferencementServeur => GetRessource("rs_ProblemeReferencementServeur", StringResources.nq());

		/// <summary>
		/// Produit administrator
		/// </summary>
		public static string rs_ProduitAdministrator => GetRessource("rs_ProduitAdministrator", StringResources.nq());

		/// <summary>
		/// Produit à relancer :
		/// </summary>
		public static string rs_ProduitARelancer => GetRessource("rs_ProduitARelancer", StringResources.nq());

		/// <summary>
		/// Produit assistant migration, essentiel BE
		/// </summary>
		public static string rs_ProduitAssistantMigrationEssentialBE => GetRessource("rs_ProduitAssistantMigrationEssentialBE", StringResources.nq());

		/// <summary>
		/// Builder
		/// </summary>
		public static string rs_ProduitBuilder => GetRessource("rs_ProduitBuilder", StringResources.nq());

		/// <summary>
		/// Builder Addins
		/// </summary>
		public static string rs_ProduitBuilderAddins => GetRessource("rs_ProduitBuilderAddins", StringResources.nq());

		/// <summary>
		/// Center
		/// </summary>
		public static string rs_ProduitCenter => GetRessource("rs_ProduitCenter", StringResources.nq());

		/// <summary>
		/// Produit grille de données
		/// </summary>
		public static string rs_ProduitData => GetRessource("rs_ProduitData", StringResources.nq());

		/// <summary>
		/// Produit grille de données runtime
		/// </summary>
		public static string rs_ProduitDataRun => GetRessource("rs_ProduitDataRun", StringResources.nq());

		/// <summary>
		/// Dot net hosting Bundle
		/// </summary>
		public static string rs_ProduitDotNet => GetRessource("rs_ProduitDotNet", StringResources.nq());

		/// <summary>
		/// Dot Net Hosting bundle
		/// </summary>
		public static string rs_ProduitDotNetBundle => GetRessource("rs_ProduitDotNetBundle", StringResources.nq());

		/// <summary>
		/// Installation du Framework dotnet
		/// </summary>
		public static string rs_ProduitDotNetFramework => GetRessource("rs_ProduitDotNetFramework", StringResources.nq());

		/// <summary>
		/// Le produit {0} n&#39;a pas été trouvé sur le serveur
		/// </summary>
		public static string rs_ProduitIntrouvableReferent => GetRessource("rs_ProduitIntrouvableReferent", StringResources.nq());

		/// <summary>
		/// Produit messenger
		/// </summary>
		public static string rs_ProduitMessenger => GetRessource("rs_ProduitMessenger", StringResources.nq());

		/// <summary>
		/// TelbeZa
		/// </summary>
		public static string rs_ProduitTelbeZa => GetRessource("rs_ProduitTelbeZa", StringResources.nq());

		/// <summary>
		/// TelbeZa Center
		/// </summary>
		public static string rs_ProduitTelbeZaCenter => GetRessource("rs_ProduitTelbeZaCenter", StringResources.nq());

		/// <summary>
		/// TelbeZa Extension.Manager
		/// </summary>
		public static string rs_ProduitTelbeZaExtensionManager => GetRessource("rs_ProduitTelbeZaExtensionManager", StringResources.nq());

		/// <summary>
		/// Le produit {0} n’est pas géré
		/// </summary>
		public static string rs_ProduitNonGere0 => GetRessource("rs_ProduitNonGere0", StringResources.nq());

		/// <summary>
		/// Aucun product renseigné à installer
		/// </summary>
		public static string rs_ProduitNonRenseigned => GetRessource("rs_ProduitNonRenseigned", StringResources.nq());

		/// <summary>
		/// Produit page
		/// </summary>
		public static string rs_ProduitPage => GetRessource("rs_ProduitPage", StringResources.nq());

		/// <summary>
		/// Produit serveur
		/// </summary>
		public static string rs_ProduitServer => GetRessource("rs_ProduitServer", StringResources.nq());

		/// <summary>
		/// Produit Updater.Manager
		/// </summary>
		public static string rs_ProduitUpdaterManager => GetRessource("rs_ProduitUpdaterManager", StringResources.nq());

		/// <summary>
		/// Produit Updater.Service
		/// </summary>
		public static string rs_ProduitUpdaterService => GetRessource("rs_ProduitUpdaterService", StringResources.nq());

		/// <summary>
		/// Produit URL  Rewrite
		/// </summary>
		public static string rs_ProduitUrlRewrite => GetRessource("rs_ProduitUrlRewrite", StringResources.nq());

		/// <summary>
		/// Produits vc redist
		/// </summary>
		public static string rs_ProduitVcRedist => GetRessource("rs_ProduitVcRedist", StringResources.nq());

		/// <summary>
		/// Produit webview
		/// </summary>
		public static string rs_ProduitWebView => GetRessource("rs_ProduitWebView", StringResources.nq());

		/// <summary>
		/// Public
		/// </summary>
		public static string rs_Public => GetRessource("rs_Public", StringResources.nq());

		/// <summary>
		/// Question
		/// </summary>
		public static string rs_Question => GetRessource("rs_Question", StringResources.nq());

		/// <summary>
		/// Annulation de la désinstallation de {0}...
		/// </summary>
		public static string rs_QuestionAnnuler => GetRessource("rs_QuestionAnnuler", StringResources.nq());

		/// <summary>
		/// Voulez-vous relancer les produits ?
		/// </summary>
		public static string rs_QuestionRedemarrage => GetRessource("rs_QuestionRedemarrage", StringResources.nq());

		/// <summary>
		/// Que voulez vous mettre à jour ?
		/// </summary>
		public static string rs_QueVoulezVousMettreAJour => GetRessource("rs_QueVoulezVousMettreAJour", StringResources.nq());

		/// <summary>
		/// Récupération des informations des produits...
		/// </summary>
		public static string rs_RecuperationInformationProduits => GetRessource("rs_RecuperationInformationProduits", StringResources.nq());

		/// <summary>
		/// Récupération des versions des produits...
		/// </summary>
		public static string rs_RecuperationVersionProduits => GetRessource("rs_RecuperationVersionProduits", StringResources.nq());

		/// <summary>
		/// Référent
		/// </summary>
		public static string rs_Referent => GetRessource("rs_Referent", StringResources.nq());

		/// <summary>
		/// Règle du port pour Center (uniquer)
		/// </summary>
		public static string rs_ReglePortCenter => GetRessource("rs_ReglePortCenter", StringResources.nq());

		/// <summary>
		/// Règle sur le répertoire : Chemin relatif, It doit être écrivable sans élévation de privilèges.
		/// </summary>
		public static string rs_RegleRepertoire => GetRessource("rs_RegleRepertoire", StringResources.nq());

		/// <summary>
		/// Règle : Aucun product ne peut être sélectionné si le produit essential suite est sélectionné seul.
		/// </summary>
		public static string rs_RegleSelectionProduit => GetRessource("rs_RegleSelectionProduit", StringResources.nq());

		/// <summary>
		/// Login du compte au format &quot;Domain\UserName&quot;
		/// </summary>
		public static string rs_RegleServerLogin => GetRessource("rs_RegleServerLogin", StringResources.nq());

		/// <summary>
		/// Liste des composants à installer :
		/// </summary>
		public static string rs_ResumeComposantsSelected => GetRessource("rs_ResumeComposantsSelected", StringResources.nq());

		/// <summary>
		/// Liste des composants à désinstaller :
		/// </summary>
		public static string rs_ResumeComposantsUninstall => GetRessource("rs_ResumeComposantsUninstall", StringResources.nq());

		/// <summary>
		/// Dossier de destination :
		/// </summary>
		public static string rs_ResumeDossierDestination => GetRessource("rs_ResumeDossierDestination", StringResources.nq());

		/// <summary>
		/// Installation à la racine de IIS
		/// </summary>
		public static string rs_ResumeRepertoireCenter => GetRessource("rs_ResumeRepertoireCenter", StringResources.nq());

		/// <summary>
		/// Vérifier le résumé de l&#39;installation
		/// </summary>
		public static string rs_ResumeSousTitre => GetRessource("rs_ResumeSousTitre", StringResources.nq());

		/// <summary>
		/// Resumé
		/// </summary>
		public static string rs_ResumeTitre => GetRessource("rs_ResumeTitre", StringResources.nq());

		/// <summary>
		/// retourprofiles
		/// </summary>
		public static string rs_RetourProfils => GetRessource("rs_RetourProfils", StringResources.nq());

		/// <summary>
		/// Choix des produits à installer mise à jour
		/// </summary>
		public static string rs_SelectionProduitsPresentation => GetRessource("rs_SelectionProduitsPresentation", StringResources.nq());

		/// <summary>
		/// Choisissez les composants à installer mettre à jour ou desinstaller
		/// </summary>
		public static string rs_SelectionProduitsSousTitre => GetRessource("rs_SelectionProduitsSousTitre", StringResources.nq());

		/// <summary>
		/// Sélection des produits
		/// </summary>
		public static string rs_SelectionProduitsTitre => GetRessource("rs_SelectionProduitsTitre", StringResources.nq());

		/// <summary>
		/// Sélectionner le profil d&#39;installation
		/// </summary>
		public static string rs_SelectionProfilInstallation => GetRessource("rs_SelectionProfilInstallation", StringResources.nq());

		/// <summary>
		/// Mot de passe du compte d&#39;authentification du compte de service
		/// </summary>
		public static string rs_ServerPassword => GetRessource("rs_ServerPassword", StringResources.nq());

		/// <summary>
		/// Identifiant du compte d&#39;authentification au serveur
		/// </summary>
		public static string rs_ServerSessionLogin => GetRessource("rs_ServerSessionLogin", StringResources.nq());

		/// <summary>
		/// Mot de passe du compte d&#39;authentification au serveur
		/// </summary>
		public static string rs_ServerSessionPassword => GetRessource("rs_ServerSessionPassword", StringResources.nq());

		/// <summary>
		/// Serveur
		/// </summary>
		public static string rs_Serveur => GetRessource("rs_Serveur", StringResources.nq());

		/// <summary>
		/// Service en cours d&#39;utilisation :
		/// </summary>
		public static string rs_ServiceEnCoursUtilisation => GetRessource("rs_ServiceEnCoursUtilisation", StringResources.nq());

		/// <summary>
		/// Installer le service Center IIS avec site Web en référent
		/// </summary>
		public static string rs_SetupCenterIIS => GetRessource("rs_SetupCenterIIS", StringResources.nq());

		/// <summary>
		/// Arrêt du service d&#39;updater
		/// </summary>
		public static string rs_stopService => GetRessource("rs_stopService", StringResources.nq());

		/// <summary>
		/// Suivant
		/// </summary>
		public static string rs_Suivant => GetRessource("rs_Suivant", StringResources.nq());

		/// <summary>
		/// Pensez à supprimer le fichier d&#39;installation ?
		/// </summary>
		public static string rs_SupprimerFichierInstallation => GetRessource("rs_SupprimerFichierInstallation", StringResources.nq());

		/// <summary>
		/// Suppression des produits
		/// </summary>
		public static string rs_SupprimerProduits => GetRessource("rs_SupprimerProduits", StringResources.nq());

		/// <summary>
		/// Téléchargement
		/// </summary>
		public static string rs_Telechargement => GetRessource("rs_Telechargement", StringResources.nq());

		/// <summary>
		/// Téléchargement de {0}...
		/// </summary>
		public static string rs_TelechargementDeX => GetRessource("rs_TelechargementDeX", StringResources.nq());

		/// <summary>
		/// Timeout (20 sec) : Un téléchargement de mise à jour est déjà en cours
		/// </summary>
		public static string rs_Timeout => GetRessource("rs_Timeout", StringResources.nq());

		/// <summary>
		/// Titre
		/// </summary>
		public static string rs_Titre => GetRessource("rs_Titre", StringResources.nq());

		/// <summary>
		/// Tous les produits TelbeZa à jour
		/// </summary>
		public static string rs_TousLesProduitsTelbeZa => GetRessource("rs_TousLesProduitsTelbeZa", StringResources.nq());

		/// <summary>
		/// Tous les produits ont été téléchargés avec succès
		/// </summary>
		public static string rs_TousLesProduitsTelechargesAvecSucces => GetRessource("rs_TousLesProduitsTelechargesAvecSucces", StringResources.nq());

		/// <summary>
		/// Tout fermer
		/// </summary>
		public static string rs_ToutFermer => GetRessource("rs_ToutFermer", StringResources.nq());

		/// <summary>
		/// Tout ouvrir
		/// </summary>
		public static string rs_ToutOuvrir => GetRessource("rs_ToutOuvrir", StringResources.nq());

		/// <summary>
		/// Traitement annulé au lancement
		/// </summary>
		public static string rs_TraitementAnnuled => GetRessource("rs_TraitementAnnuled", StringResources.nq());

		/// <summary>
		/// Une installation est déjà en cours sur cette machine !
		/// </summary>
		public static string rs_UneInstallationEstDejaEnCours => GetRessource("rs_UneInstallationEstDejaEnCours", StringResources.nq());

		/// <summary>
		/// Désinstaller l&#39;ancien setup
		/// </summary>
		public static string rs_UninstallAncienSetup => GetRessource("rs_UninstallAncienSetup", StringResources.nq());

		/// <summary>
		/// Cette opération peut prendre plusieurs minutes ...
		/// </summary>
		public static string rs_UninstallTelbeZa => GetRessource("rs_UninstallTelbeZa", StringResources.nq());

		/// <summary>
		/// Non managé
		/// </summary>
		public static string rs_UnManaged => GetRessource("rs_UnManaged", StringResources.nq());

		/// <summary>
		/// Mode référent : Téléchargement de tous les produits
		/// </summary>
		public static string rs_UpdaterModeReferentTelechargementTousLesProduitsInfo => GetRessource("rs_UpdaterModeReferentTelechargementTousLesProduitsInfo", StringResources.nq());

		/// <summary>
		/// Updater non configuré en référent
		/// </summary>
		public static string rs_UpdaterNonConfigReferent => GetRessource("rs_UpdaterNonConfigReferent", StringResources.nq());

		/// <summary>
		/// L&#39;Updater référent est déjà enregistré sur ce serveur pour vous modifier vous devez utiliser l&#39;option force
		/// </summary>
		public static string rs_UpdaterReferentNonModifiableSansForce => GetRessource("rs_UpdaterReferentNonModifiableSansForce", StringResources.nq());

		/// <summary>
		/// Le serveur {0} n&#39;est pas référent de mise à jour
		/// </summary>
		public static string rs_UpdaterServeur0NePeutPasEtreReferent => GetRessource("rs_UpdaterServeur0NePeutPasEtreReferent", StringResources.nq());

		/// <summary>
		/// Service de mise à jour
		/// </summary>
		public static string rs_UpdaterService => GetRessource("rs_UpdaterService", StringResources.nq());

		/// <summary>
		/// Utilisateur
		/// </summary>
		public static string rs_Utilisateur => GetRessource("rs_Utilisateur", StringResources.nq());

		/// <summary>
		/// Validation
		/// </summary>
		public static string rs_Validation => GetRessource("rs_Validation", StringResources.nq());

		/// <summary>
		/// Vérification des options
		/// </summary>
		public static string rs_VerificationThirdParty0 => GetRessource("rs_VerificationThirdParty0", StringResources.nq());

		/// <summary>
		/// Cette application est est déjà à jour.\r\n Qu&#39;utilisez vous TelbeZa ou les Api ?
		/// </summary>
		public static string rs_VerifieMiseAJourUpdater => GetRessource("rs_VerifieMiseAJourUpdater", StringResources.nq());

		/// <summary>
		/// Version {0}
		/// </summary>
		public static string rs_Version => GetRessource("rs_Version", StringResources.nq());

		/// <summary>
		/// Version à installer :
		/// </summary>
		public static string rs_VersionAInstaller => GetRessource("rs_VersionAInstaller", StringResources.nq());

		/// <summary>
		/// Cette application est à jour.
		/// </summary>
		public static string rs_VersionAJour => GetRessource("rs_VersionAJour", StringResources.nq());

		/// <summary>
		/// Veuillez mettre à jour votre programme d&#39;installation.
		/// </summary>
		public static string rs_VersionAJourSetupClassique => GetRessource("rs_VersionAJourSetupClassique", StringResources.nq());

		/// <summary>
		/// Aucun fichier de téléchargement de mise à jour correspondant au code trouvé pour la version et l&#39;edition que vous utilisez.
		/// </summary>
		public static string rs_VersionClient => GetRessource("rs_VersionClient", StringResources.nq());

		/// <summary>
		/// Aucun fichier de téléchargement de mise à jour correspondant au code trouvé pour la version et l&#39;edition que vous utilisez.
		/// </summary>
		public static string rs_VersionCorrespondantAuCodeDeTelechargement => GetRessource("rs_VersionCorrespondantAuCodeDeTelechargement", StringResources.nq());

		/// <summary>
		/// Version disponible : {0}
		/// </summary>
		public static string rs_VersionDisponibleX => GetRessource("rs_VersionDisponibleX", StringResources.nq());

		/// <summary>
		/// Installée :
		/// </summary>
		public static string rs_VersionInstalled => GetRessource("rs_VersionInstalled", StringResources.nq());

		/// <summary>
		/// Version du Product à installer :
		/// </summary>
		public static string rs_VersionProduitAInstaller => GetRessource("rs_VersionProduitAInstaller", StringResources.nq());

		/// <summary>
		/// Version
		/// </summary>
		public static string rs_VersionService => GetRessource("rs_VersionService", StringResources.nq());

		/// <summary>
		/// Voir le détail
		/// </summary>
		public static string rs_VoirLeDetail => GetRessource("rs_VoirLeDetail", StringResources.nq());

		/// <summary>
		/// Le champ {0} est obligatoire
		/// </summary>
		public static string rs_XIsRequired => GetRessource("rs_XIsRequired", StringResources.nq());

		/// <summary>
		/// Oui
		/// </summary>
		public static string rs_Yes => GetRessource("rs_Yes", StringResources.nq());

	#endregion

    }

}
