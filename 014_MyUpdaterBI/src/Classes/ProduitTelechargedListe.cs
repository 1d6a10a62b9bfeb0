using System.Collections.Generic;
using System.IO;
using VallaRix.FW.Classe;
using MyException.FW.Classe;
using MyGlobal.FW.Helper;
using MyGlobal.FW.Persistance.Classe;
using MyPersistance.FW.Persistance.Classe;
using MyPersistance.FW.Persistance.Interface;
using TelbeZa.Package.ProduitsTelecharged;
using MyUpdater.BI.Persistance;

namespace MyUpdater.BI.Classes
{
	/// <summary>
	/// Permet de faire le lien entre le fichier referentiel d'adherence et les produits telecharges
	/// </summary>
	[ClasseAutomatized(Cle=ProductsKey)]
	public sealed class ProduitTelechargedListe : ICopyable,IEnregistrable
	{
		#region propriétés

		private List<ProduitTelecharged> m_produits;
		/// <summary>
		/// Tu trouveras les produits télécharger
		/// </summary>
		[ProprieteAutomatized(Cle=PRODUITS,TypeDeCopie = EnumCasDeCopie.ListeDObjet,ValeurParDefaut = "$d => new ProduitTelecharged()$")]
		public List<ProduitTelecharged> Produits
		{
			get { return m_produits; }
			private set { m_produits = value; }
		}


		private CompleteEditionTelechargedVersion m_completeEditionTelecharged;
		/// <summary>
		/// Propriété indiquant la version commplète de l'application déjà telécharger.
		/// </summary>
		[ProprieteAutomatized(Cle=COMPLETE_EDITION_TELECHARGED,ValeurParDefaut = "$new CompleteEditionTelechargedVersion()$",TypeDeCopie = EnumCasDeCopie.TypeDObjet)]
		public CompleteEditionTelechargedVersion CompleteEditionTelecharged
		{
			get { return m_completeEditionTelecharged; }
			set { m_completeEditionTelecharged = value; }
		}
		#endregion

		#region Méthodes
		/// <summary>
		/// constructeur par défaut
		/// </summary>
		public ProduitTelechargedListe()
		{
			Init();
		}

		/// <summary>
		/// Permet d'obtenir le chemin vers le repertoire des produit telecharged
		/// </summary>
		public static string GetCheminRepertoireProduitsTelecharged()
		{
			// Same folder as GetCheminFichier without the file name; both must keep the same root,
			// application name and version folder to stay in step.
			return Path.Combine(AppDataHelper.GetCheminAppDataMachineRacine(), CurrentApp.ApplicationName, CurrentApp.VersionProgramDir);
		}

		/// <summary>
		/// Permet d'obtenir le chemin vers le fichier de la liste des produits telecharge
		/// </summary>
		public static string GetCheminFichier()
		{
			return Path.Combine(AppDataHelper.GetCheminAppDataMachineRacine(), CurrentApp.ApplicationName, CurrentApp.VersionProgramDir, CurrentApp.FICHIER_PRODUIT_TELECHARGED);
		}
		#endregion

		#region Method

		/// <summary>
		/// Permet de créer une instance de l'élément cloné
		/// </summary>
		public ICopyable CreerInstance()
		{
			return new ProduitTelechargedListe();
		}

		/// <summary>
		/// Permet de charger les informations de cette classe dans le dictionnaire global
		/// </summary>
		/// <param name="isChargerDepuisGray">PAss true quand ca provient des datas gray</param>
		/// <returns> la liste des erreurs éventuelles </returns>
		public RetourAvecListErreur Charger(GroupePersistantDico groupe, EnumEnregistrerArgs args, bool isChargerDepuisGray)
		{
			// Init runs first so a reload always starts from an empty product list and a fresh
			// complete edition; without it, products loaded earlier would be kept and duplicated.
			Init();
			var retour = new RetourAvecListErreur();

			// Each loaded entry is built through the given factory, so every element comes from a
			// parameterless ProduitTelecharged; errors are collected and returned rather than
			// thrown.
			retour.AddRange(groupe.GetListAndRemove(Produits,isChargerDepuisGray,args,PRODUITS,null,d => new ProduitTelecharged()));

			// Loading errors for the complete edition are not added to the returned list, so only
			// product errors reach the caller.
			groupe.ChargerIEnregistrable(isChargerDepuisGray,args,CompleteEditionTelecharged,COMPLETE_EDITION_TELECHARGED);
			return retour;
		}
		/// <summary>
		/// Permet d'enregistrer les informations de cette classe dans le dictionnaire global
		/// </summary>
		public void Enregistrer(GroupePersistantDico groupe, EnumEnregistrerArgs args)
		{
			groupe.AjouterFromList(args,Produits,PRODUITS);
			// With ajouterCleSiNull false, a null complete edition writes no key, and a later load
			// keeps the default instance created by Init.
			groupe.AjouterIEnregistrable(args,CompleteEditionTelecharged,ajouterCleSiNull:false,cleGroupe : COMPLETE_EDITION_TELECHARGED);
		}
		public const string ProductsKey = "ProductsTelecharged";

		/// <summary>
		/// Permet de copier un element dans un autre element preexistant
		/// </summary>
		/// <param name="elementACopier">l'élement a copier ex: this = (ACopier) elementACopier --> set properties</param>
		/// <param name="copyArgs">les arguments en plus</param>
		public void Copy(ICopyable elementACopier, CopyArgs copyArgs)
		{
			// A source of any other type is refused with InterneException, so copying never
			// proceeds half-way across unrelated types.
			if(!(elementACopier is ProduitTelechargedListe target))
				throw new InterneException("La copy a echouée l'objet " + elementACopier.GetType() + " ne peut etre converti dans l'instance de données " + GetType());

			// Copying runs from this instance into target, so this object is the source even
			// though the parameter is named elementACopier.
			Cloneur.CopyList(Produits,target.Produits,copyArgs);
			CompleteEditionTelecharged.Copy(target.CompleteEditionTelecharged,copyArgs);
		}
		private void Init()
		{
			Produits = new List<ProduitTelecharged>();
			CompleteEditionTelecharged = new CompleteEditionTelechargedVersion();
		}
		#endregion

		#region Propriétés
		/// <summary>
		/// Fixed to ProductsKey, the same key given to ClasseAutomatized, so the persisted group is
		/// always found under one name.
		/// </summary>
		public string Cle { get; } = ProductsKey;

		/// <summary>
		/// These keys name the stored entries; renaming either makes lists saved before the change
		/// unreadable on load.
		/// </summary>
		public const string PRODUITS = "ProductTelechargedList";
		public const string COMPLETE_EDITION_TELECHARGED = "CompleteEditionTelecharged";


		#endregion
	}
}
