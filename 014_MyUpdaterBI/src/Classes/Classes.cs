/*
 * Models the products that the updater records as installed or downloaded, and moves them to and
 * from a keyed persistence group. ProduitInstalled holds a Produit, an install directory, an
 * executable name and a desktop-icon flag. Two sealed subclasses add their own settings and extend
 * Equals, Charger, Enregistrer, Copy and Initialiser, each calling the base version first.
 * ProduitInstalledListe owns the installed products and a directory per edition. It writes them
 * through Enregistrer and PostEnregistrer and rebuilds them in PreCharger, choosing a subclass
 * from each saved item's key, so that key must match the Cle of the class. Each Charger resets
 * state through Initialiser before reading, and each Copy throws when the source is not of the
 * expected type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MyException.FW.Classe;
using MyException.FW.Interface;
using MyGlobal.FW.Persistance.Classe;
using MyPersistance.FW.Persistance.Classe;
using MyPersistance.FW.Persistance.Interface;
using TelbeZa.Package.MyVersion;
using MyUpdater.BI.MyEnum;
using MyUpdater.BI.Persistance;

namespace MyUpdater.BI.Classes
{
    /// <summary>
    /// Base record of an installed product; the key in the attribute and in Cle is the one
    /// ProduitInstalledListe.PreCharger switches on to create this exact type when a saved list is
    /// loaded.
    /// </summary>
    [ClasseAutomatizedAttribute(Cle = "InstalledProduct")]
    public class ProduitInstalled : IEquatable<ProduitInstalled>, ICopyable, IEnregistrable
    {
        /// <summary>
        /// Runs the parameterless constructor first so Initialiser sets every default, then
        /// replaces them; unlike the setters, a null directory or name is stored as given here.
        /// </summary>
        public ProduitInstalled(Produit produit, string cheminRepertoireInstallationProduit, string nomExe = "")
            : this()
        {
            Produit = produit;
            CheminRepertoireInstallationProduit = cheminRepertoireInstallationProduit;
            NomExe = nomExe;
        }

        /// <summary>
        /// The defaults come from Initialiser, so an instance made by CreerInstance has a Produit
        /// for Copy to fill.
        /// </summary>
        internal ProduitInstalled()
            : base()
        {
            // Initialiser is virtual, so for a subclass its override runs here, before the
            // subclass constructor body.
            Initialiser();
        }

        [ProprieteAutomatizedAttribute(Cle = "Produit", ValeurParDefaut = "$ new Produit()$", TypeDeCopie = EnumCasDeCopie.TypeDObjet)]
        public Produit Produit { get; private set; }

        /// <summary>
        /// Reads through Produit, which Initialiser and the constructors always assign.
        /// </summary>
        public EnumProduit EnumProduit => Produit.EnumProduit;

        /// <summary>
        /// Forwards to the held Produit, so the change is made on the object this instance
        /// references, which is the one passed in when the public constructor was used.
        /// </summary>
        public void SetVersion(MyVersion version)
        {
            Produit.SetVersion(version);
        }

        public void SetPlatform(EnumPlatform platform)
        {
            Produit.SetPlatform(platform);
        }

        [ProprieteAutomatizedAttribute(Cle = "DesktopIcon", ValeurParDefaut = false)]
        public bool IsIconeBureau { get; private set; }

        public void SetIsIconeBureau(bool isIconeBureau)
        {
            IsIconeBureau = isIconeBureau;
        }

        [ProprieteAutomatizedAttribute(Cle = "PathInstallProductDirectory", ValeurParDefaut = "")]
        public string CheminRepertoireInstallationProduit { get; private set; }

        /// <summary>
        /// Null becomes an empty string, so CheminExe and persistence always see a string.
        /// </summary>
        public void SetPrepertoireDInstallationProduit(string cheminRepertoireInstallationProduit)
        {
            CheminRepertoireInstallationProduit = cheminRepertoireInstallationProduit ?? string.Empty;
        }

        [ProprieteAutomatizedAttribute(Cle = "ExecutableName", ValeurParDefaut = "")]
        public string NomExe { get; private set; }

        public void SetNomExe(string nomExe)
        {
            NomExe = nomExe ?? string.Empty;
        }

        /// <summary>
        /// Empty when either the directory or the executable name is empty; otherwise Path.Combine,
        /// e.g. directory C:\Apps\BE and name BE.exe give C:\Apps\BE\BE.exe. If NomExe is itself a
        /// rooted path, Path.Combine returns NomExe alone.
        /// </summary>
        public string CheminExe
        {
            get
            {
                if (string.IsNullOrEmpty(CheminRepertoireInstallationProduit))
                {
                    return string.Empty;
                }

                if (string.IsNullOrEmpty(NomExe))
                {
                    return string.Empty;
                }

                return Path.Combine(CheminRepertoireInstallationProduit, NomExe);
            }
        }

        /// <summary>
        /// Subclasses call this first and then compare their own fields, so a
        /// ProduitInstalledCenter and a plain ProduitInstalled with the same base fields are
        /// unequal through the type check below.
        /// </summary>
        public virtual bool Equals(ProduitInstalled other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The exact type must match, and each subclass adds its own fields in its override.
            return other.GetType() == GetType() && Produit == other.Produit && IsIconeBureau == other.IsIconeBureau && CheminRepertoireInstallationProduit == other.CheminRepertoireInstallationProduit && NomExe == other.NomExe;
        }

        /// <summary>
        /// Rejects a different runtime type before the cast, then hands over to the virtual
        /// overload so a subclass's extra fields take part.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((ProduitInstalled)obj);
        }

        /// <summary>
        /// Uses only the base fields; subclasses only add conditions to Equals, so objects equal
        /// under any override still share this hash.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCode.Combine(Produit, IsIconeBureau, CheminRepertoireInstallationProduit, NomExe);
        }

        /// <summary>
        /// Static object.Equals handles null on either side and then calls the virtual
        /// Equals(object).
        /// </summary>
        public static bool operator ==(ProduitInstalled left, ProduitInstalled right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(ProduitInstalled left, ProduitInstalled right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// Gives copy code an empty target; each subclass overrides it so the new instance has the
        /// same runtime type as the source.
        /// </summary>
        public virtual ICopyable CreerInstance()
        {
            return new ProduitInstalled();
        }

        /// <summary>
        /// Initialiser runs first, so a key missing from the group leaves the default given as the
        /// last argument; each value is read and removed by its key, and Produit is loaded in place
        /// under "Product". No error is added to the returned list here, though subclasses still
        /// check it.
        /// </summary>
        public virtual RetourAvecListErreur Charger(GroupePersistantDico groupe, EnumEnregistrerArgs args, bool isChargerDepuisGray)
        {
            Initialiser();
            RetourAvecListErreur retour = new RetourAvecListErreur();

            groupe.ChargerIEnregistrable(isChargerDepuisGray, args, Produit, "Product", null);

            IsIconeBureau = groupe.GetProprieteAndRemove("DesktopIcon", null, false);
            CheminRepertoireInstallationProduit = groupe.GetProprieteAndRemove("PathInstallProductDirectory", null, string.Empty);
            NomExe = groupe.GetProprieteAndRemove("ExecutableName", null, string.Empty);
            return retour;
        }

        /// <summary>
        /// Writes the same four keys that Charger reads, each with the same default that Charger
        /// falls back to.
        /// </summary>
        public virtual void Enregistrer(GroupePersistantDico groupe, EnumEnregistrerArgs args)
        {
            groupe.AjouterIEnregistrable(args, Produit, false, "Product");
            groupe.AjouterValeur(IsIconeBureau, "DesktopIcon", false);
            groupe.AjouterValeur(CheminRepertoireInstallationProduit, "PathInstallProductDirectory", string.Empty);
            groupe.AjouterValeur(NomExe, "ExecutableName", string.Empty);
        }

        /// <summary>
        /// Accepts any ProduitInstalled, subclasses included, and copies into the existing Produit
        /// through Produit.Copy rather than replacing the reference.
        /// </summary>
        public virtual void Copy(ICopyable elementACopier, CopyArgs copyArgs)
        {
            if (elementACopier is not ProduitInstalled elementACopie)
            {
                throw new VallaRix.FW.Classe.InterneException("Impossible de copier une instance de " + elementACopier.GetType() + " dans une instance de " + GetType());
            }

            Produit.Copy(elementACopie.Produit, copyArgs);
            IsIconeBureau = elementACopie.IsIconeBureau;
            CheminRepertoireInstallationProduit = elementACopie.CheminRepertoireInstallationProduit;
            NomExe = elementACopie.NomExe;
        }

        /// <summary>
        /// Virtual so that Charger and the internal constructor also reset subclass fields; each
        /// override calls this first.
        /// </summary>
        protected virtual void Initialiser()
        {
            Produit = new Produit();
            IsIconeBureau = false;
            CheminRepertoireInstallationProduit = string.Empty;
            NomExe = string.Empty;
        }

        /// <summary>
        /// Must equal the attribute key and the case in ProduitInstalledListe.PreCharger that
        /// builds this type.
        /// </summary>
        public virtual string Cle => "InstalledProduct";
    }

    /// <summary>
    /// Installed product created with EnumProduit.BusinessEvolutionCenter, adding a site port and
    /// the IsSansInstallerDansIIS flag.
    /// </summary>
    [ClasseAutomatizedAttribute(Cle = "CenterBE")]
    public sealed class ProduitInstalledCenter : ProduitInstalled, ICopyable, IEnregistrable
    {
        /// <summary>
        /// Leaves the defaults set by the overridden Initialiser that the base constructor calls:
        /// port 0 and flag false.
        /// </summary>
        internal ProduitInstalledCenter()
            : base()
        {
        }

        /// <summary>
        /// The base constructor runs Initialiser, which zeroes the port and flag, before these
        /// assignments; NomExe is left empty, so CheminExe stays empty until SetNomExe is called.
        /// </summary>
        public ProduitInstalledCenter(MyVersion version, EnumPlatform platform, string cheminRepertoireInstallationProduit, int portSiteCenter, bool isSansInstallerDansIIS)
            : base(new Produit(EnumProduit.BusinessEvolutionCenter, version, platform), cheminRepertoireInstallationProduit)
        {
            PortDuSite = portSiteCenter;
            IsSansInstallerDansIIS = isSansInstallerDansIIS;
        }

        [ProprieteAutomatizedAttribute(Cle = "PortSiteCenter", ValeurParDefaut = 0)]
        public int PortDuSite { get; private set; }

        [ProprieteAutomatizedAttribute(Cle = "WithoutInstallCenterInIIS", ValeurParDefaut = false)]
        public bool IsSansInstallerDansIIS { get; private set; }

        /// <summary>
        /// base.Equals has already required the same runtime type, so the pattern match here only
        /// gives access to the Center fields.
        /// </summary>
        public override bool Equals(ProduitInstalled other)
        {
            return base.Equals(other) && other is ProduitInstalledCenter center && PortDuSite == center.PortDuSite && IsSansInstallerDansIIS == center.IsSansInstallerDansIIS;
        }

        public override ICopyable CreerInstance()
        {
            return new ProduitInstalledCenter();
        }

        /// <summary>
        /// base.Charger calls the overridden Initialiser, resetting the port and flag too; the two
        /// Center keys are read after the base keys and only if the base load succeeded.
        /// </summary>
        public override RetourAvecListErreur Charger(GroupePersistantDico groupe, EnumEnregistrerArgs args, bool isChargerDepuisGray)
        {
            RetourAvecListErreur retour = new RetourAvecListErreur();
            RetourAvecListErreur retourBase = base.Charger(groupe, args, isChargerDepuisGray);
            if (!retourBase.IsOperationReussie)
            {
                return retourBase;
            }

            PortDuSite = groupe.GetProprieteAndRemove("PortSiteCenter", null, 0);
            IsSansInstallerDansIIS = groupe.GetProprieteAndRemove("WithoutInstallCenterInIIS", null, false);
            return retour;
        }

        /// <summary>
        /// Base keys first, then the Center keys, each with the default Charger uses.
        /// </summary>
        public override void Enregistrer(GroupePersistantDico groupe, EnumEnregistrerArgs args)
        {
            base.Enregistrer(groupe, args);
            groupe.AjouterValeur(PortDuSite, "PortSiteCenter", 0);
            groupe.AjouterValeur(IsSansInstallerDansIIS, "WithoutInstallCenterInIIS", false);
        }

        /// <summary>
        /// The base copy runs before this type check, so when the source is a plain
        /// ProduitInstalled the base fields are already overwritten by the time the exception is
        /// raised.
        /// </summary>
        public override void Copy(ICopyable elementACopier, CopyArgs copyArgs)
        {
            base.Copy(elementACopier, copyArgs);
            if (elementACopier is not ProduitInstalledCenter elementACopie)
            {
                throw new VallaRix.FW.Classe.InterneException("Impossible de copier une instance de " + elementACopier.GetType() + " dans une instance de " + GetType());
            }

            PortDuSite = elementACopie.PortDuSite;
            IsSansInstallerDansIIS = elementACopie.IsSansInstallerDansIIS;
        }

        protected override void Initialiser()
        {
            base.Initialiser();
            PortDuSite = 0;
            IsSansInstallerDansIIS = false;
        }

        public override string Cle => "CenterBE";
    }

    /// <summary>
    /// Root object for the installed products; the HasPreCharger and HasPostEnregistrer flags go
    /// with the private PreCharger and PostEnregistrer steps that Charger and Enregistrer call.
    /// </summary>
    [ClasseAutomatizedAttribute(Cle = CLE, HasPreCharger = true, HasPostEnregistrer = true)]
    public sealed class ProduitInstalledListe : IEquatable<ProduitInstalledListe>, ICopyable, IEnregistrable
    {
        public const string CLE = "ProductsInstalled";

        public ProduitInstalledListe()
        {
            Initialiser();
        }

        /// <summary>
        /// Written and read only when args is ExecutionTCPIP, as Enregistrer and Charger check;
        /// Copy copies it in every case.
        /// </summary>
        [ProprieteAutomatizedAttribute(Cle = "HasOldSetup", Condition = "args == EnumEnregistrerArgs.ExecutionTCPIP", ValeurParDefaut = false, ConditionCopy = "true")]
        public bool HasOldSetup { get; set; }

        /// <summary>
        /// Holds mixed subtypes; PreCharger rebuilds it from each item's key instead of through the
        /// generic loader.
        /// </summary>
        [ProprieteAutomatizedAttribute(Cle = "ProductInstalledList", TypeDeCopie = EnumCasDeCopie.ListeDObjet, ConditionCharger = "false")]
        public List<ProduitInstalled> Produits { get; private set; }

        /// <summary>
        /// True when at least one product has the desktop icon; false for an empty list.
        /// </summary>
        public bool IsIconesBureauBE => Produits.Any(x => x.IsIconeBureau);

        /// <summary>
        /// Copy leaves it untouched; it is read in PreCharger and written in PostEnregistrer as a
        /// group mapping edition name to directory.
        /// </summary>
        [ProprieteAutomatizedAttribute(Cle = "DirectoryByEdition", IsCopyable = false, ConditionCharger = "false", ConditionEnregistrer = "false", ValeurParDefaut = "$new Dictionary<EnumEdition, string>()$")]
        public Dictionary<EnumEdition, string> RepertoireDInstallationParEdition { get; private set; }

        /// <summary>
        /// Path under the machine AppData root in a BE folder, e.g.
        /// &lt;root&gt;\BE\ProductsInstalled.bin.
        /// </summary>
        public static string GetCheminFichier()
        {
            return Path.Combine(MyGlobal.FW.Helper.AppDataHelper.GetCheminAppDataMachineRacine(), "BE", "ProductsInstalled.bin");
        }

        /// <summary>
        /// Compares the products without regard to order and the edition dictionary by content;
        /// HasOldSetup is not part of the comparison.
        /// </summary>
        public bool Equals(ProduitInstalledListe other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // For the dictionaries, equal counts plus no pair of this one missing from the other
            // means the same content; {A:"x"} and {A:"y"} differ because Except compares key and
            // value together.
            return Equals(Produits, other.Produits) && RepertoireDInstallationParEdition.Count == other.RepertoireDInstallationParEdition.Count && !RepertoireDInstallationParEdition.Except(other.RepertoireDInstallationParEdition).Any();
        }

        /// <summary>
        /// Chosen by the call above because both arguments are lists; it uses the virtual
        /// ProduitInstalled.Equals, so subtype fields count. For example, [A, A, B] against [A, B,
        /// B] has the same length, but A is counted 2 then 1, so the result is false.
        /// </summary>
        static bool Equals(List<ProduitInstalled> list1, List<ProduitInstalled> otherProduits)
        {
            if (list1.Count != otherProduits.Count)
            {
                return false;
            }

            // Each item of the first list must be found as many times in both lists, so duplicates
            // count.
            return list1.All(produit => list1.Count(x => x.Equals(produit)) == otherProduits.Count(x => x.Equals(produit)));
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((ProduitInstalledListe)obj);
        }

        public override int GetHashCode()
        {
            // Counts only, as Equals ignores the order of both collections.
            return HashCode.Combine(Produits.Count, RepertoireDInstallationParEdition.Count);
        }

        /// <summary>
        /// Resolves to object.Equals(object, object), not the list overload, so nulls are handled
        /// before the virtual Equals runs.
        /// </summary>
        public static bool operator ==(ProduitInstalledListe left, ProduitInstalledListe right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(ProduitInstalledListe left, ProduitInstalledListe right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// Replaces both collections before reading and removes the two groups it reads from the
        /// saved data.
        /// </summary>
        RetourAvecErreur PreCharger(GroupePersistantDico groupe, EnumEnregistrerArgs args, bool isChargerDepuisGray)
        {
            var groupeProduitParEdition = groupe.GetGroupeListAndRemove("ProductInstalledByEdition");
            this.RepertoireDInstallationParEdition = new Dictionary<EnumEdition, string>();
            if (groupeProduitParEdition != null)
            {
                foreach (ProprieteString propriete in groupeProduitParEdition.OfType<ProprieteString>())
                {
                    // Enum.Parse throws for a name that is not an EnumEdition member, and Add
                    // throws when two entries name the same edition.
                    this.RepertoireDInstallationParEdition.Add(Enum.Parse<EnumEdition>(propriete.Cle), propriete.Valeur);
                }
            }

            this.Produits = new List<ProduitInstalled>();
            var groupeProduit = groupe.GetGroupeListAndRemove("ProductsInstalledList");
            if (groupeProduit != null)
            {
                foreach (var groupeProduitItem in groupeProduit.OfType<GroupePersistantDico>())
                {
                    ProduitInstalled produitChargement;
                    // The key saved with each item selects the subtype; an unknown key throws
                    // instead of being skipped.
                    switch (groupeProduitItem.GetKey())
                    {
                        case "CenterBE":
                            produitChargement = new ProduitInstalledCenter();
                            break;
                        case "ServerBE":
                            produitChargement = new ProduitInstalledServeurBE();
                            break;
                        case "InstalledProduct":
                            produitChargement = new ProduitInstalled();
                            break;
                        default:
                            throw new VallaRix.FW.Classe.InterneException("Produit installé non implémenté: " + groupeProduitItem.GetKey());
                    }

                    // Each item is loaded with Execution and false, whatever args and
                    // isChargerDepuisGray this method received.
                    var chargement = produitChargement.Charger(groupeProduitItem, EnumEnregistrerArgs.Execution, false);
                    // Stops at the first failed item; products already added stay in Produits.
                    if (!chargement.IsOperationReussie)
                    {
                        return chargement.ToRetourAvecErreur();
                    }

                    Produits.Add(produitChargement);
                }
            }

            return RetourAvecErreur.OperationReussie;
        }

        /// <summary>
        /// Runs after the products are written; each edition becomes one string value keyed by the
        /// enum name, which PreCharger parses back.
        /// </summary>
        void PostEnregistrer(GroupePersistantDico groupe, EnumEnregistrerArgs args)
        {

            var groupeProduitParEdition = new GroupePersistantList("ProductInstalledByEdition", this.RepertoireDInstallationParEdition.Count);
            foreach (var produitParEdition in this.RepertoireDInstallationParEdition)
            {
                groupeProduitParEdition.AjouterValeur(produitParEdition.Key.ToString(), produitParEdition.Value);
            }
            groupe.Add(groupeProduitParEdition);
        }

        public ICopyable CreerInstance()
        {
            return new ProduitInstalledListe();
        }

        /// <summary>
        /// Initialiser runs before PreCharger, which replaces the collections again; a failed
        /// PreCharger is wrapped into the returned list, and HasOldSetup then keeps its default of
        /// false.
        /// </summary>
        public RetourAvecListErreur Charger(GroupePersistantDico groupe, EnumEnregistrerArgs args, bool isChargerDepuisGray)
        {
            Initialiser();
            var retour = new RetourAvecListErreur();

            var retourCharger = this.PreCharger(groupe, args, isChargerDepuisGray);
            if (!retourCharger.IsOperationReussie)
            {
                retour.Add(retourCharger);
                return retour;
            }

            if (args == EnumEnregistrerArgs.ExecutionTCPIP)
            {
                this.HasOldSetup = groupe.GetProprieteAndRemove("HasOldSetup", null, false);
            }

            return retour;
        }

        /// <summary>
        /// Writes HasOldSetup only for ExecutionTCPIP, then the products under the key PreCharger
        /// reads, then the edition group through PostEnregistrer.
        /// </summary>
        public void Enregistrer(GroupePersistantDico groupe, EnumEnregistrerArgs args)
        {
            if (args == EnumEnregistrerArgs.ExecutionTCPIP)
            {
                groupe.AjouterValeur(this.HasOldSetup, "HasOldSetup", false);
            }

            groupe.AjouterFromList(args, this.Produits, "ProductsInstalledList");
            PostEnregistrer(groupe, args);
        }

        /// <summary>
        /// Copies HasOldSetup and the products through Cloneur.CopyList; the edition dictionary on
        /// this instance is left as it is.
        /// </summary>
        public void Copy(ICopyable elementACopier, CopyArgs copyArgs)
        {
            if (elementACopier is not ProduitInstalledListe elementACopie)
            {
                throw new VallaRix.FW.Classe.InterneException("Impossible de copier une instance de " + elementACopier.GetType() + " dans une instance de " + GetType());
            }

            this.HasOldSetup = elementACopie.HasOldSetup;
            Cloneur.CopyList(this.Produits, elementACopie.Produits, copyArgs);
        }

        /// <summary>
        /// Gives empty, non-null collections so Equals, GetHashCode and IsIconesBureauBE work on a
        /// new instance.
        /// </summary>
        void Initialiser()
        {
            this.HasOldSetup = false;
            this.Produits = new List<ProduitInstalled>();
            this.RepertoireDInstallationParEdition = new Dictionary<EnumEdition, string>();
        }

        public string Cle => CLE;
    }

    /// <summary>
    /// Installed product created with EnumProduit.BusinessEvolutionServer, adding a login and two
    /// password strings persisted with the base fields.
    /// </summary>
    [ClasseAutomatizedAttribute(Cle = "ServerBE")]
    public sealed class ProduitInstalledServeurBE : ProduitInstalled, IEnregistrable, ICopyable
    {
        /// <summary>
        /// The overridden Initialiser has already set these three to empty during the base
        /// constructor, so these lines assign the same values again.
        /// </summary>
        internal ProduitInstalledServeurBE()
            : base()
        {
            Login = string.Empty;
            ServiceMotDePasse = string.Empty;
            ServerMotDePasse = string.Empty;
        }

        /// <summary>
        /// Stores the login and passwords as given, null included; NomExe stays empty.
        /// </summary>
        public ProduitInstalledServeurBE(MyVersion version, EnumPlatform platform, string cheminRepertoireInstallationProduit, string login, string serviceMotDePasse, string serverMotDePasse)
            : base(new Produit(EnumProduit.BusinessEvolutionServer, version, platform), cheminRepertoireInstallationProduit)
        {
            Login = login;
            ServiceMotDePasse = serviceMotDePasse;
            ServerMotDePasse = serverMotDePasse;
        }

        [ProprieteAutomatizedAttribute(Cle = "Login", ValeurParDefaut = "", IsToujoursEnregistrer = true)]
        public string Login { get; private set; }

        [ProprieteAutomatizedAttribute(Cle = "PasswordService", ValeurParDefaut = "", IsToujoursEnregistrer = true)]
        public string ServiceMotDePasse { get; private set; }

        [ProprieteAutomatizedAttribute(Cle = "PasswordServer", ValeurParDefaut = "", IsToujoursEnregistrer = true)]
        public string ServerMotDePasse { get; private set; }

        public override bool Equals(ProduitInstalled other)
        {
            return base.Equals(other) && other is ProduitInstalledServeurBE serveur && Login == serveur.Login && ServiceMotDePasse == serveur.ServiceMotDePasse && ServerMotDePasse == serveur.ServerMotDePasse;
        }

        public override ICopyable CreerInstance()
        {
            return new ProduitInstalledServeurBE();
        }

        /// <summary>
        /// Same order as the Center subclass: base keys first, then Login and the two password
        /// keys, each falling back to an empty string.
        /// </summary>
        public override RetourAvecListErreur Charger(GroupePersistantDico groupe, EnumEnregistrerArgs args, bool isChargerDepuisGray)
        {
            RetourAvecListErreur retour = new RetourAvecListErreur();
            RetourAvecListErreur retourBase = base.Charger(groupe, args, isChargerDepuisGray);
            if (!retourBase.IsOperationReussie)
            {
                return retourBase;
            }

            Login = groupe.GetProprieteAndRemove("Login", null, string.Empty);
            ServiceMotDePasse = groupe.GetProprieteAndRemove("PasswordService", null, string.Empty);
            ServerMotDePasse = groupe.GetProprieteAndRemove("PasswordServer", null, string.Empty);
            return retour;
        }

        /// <summary>
        /// Unlike the base fields, these three are passed without a default value; their attributes
        /// carry IsToujoursEnregistrer.
        /// </summary>
        public override void Enregistrer(GroupePersistantDico groupe, EnumEnregistrerArgs args)
        {
            base.Enregistrer(groupe, args);
            groupe.AjouterValeur(Login, "Login");
            groupe.AjouterValeur(ServiceMotDePasse, "PasswordService");
            groupe.AjouterValeur(ServerMotDePasse, "PasswordServer");
        }

        /// <summary>
        /// As in the Center subclass, the base fields are copied before this type check can throw.
        /// </summary>
        public override void Copy(ICopyable elementACopier, CopyArgs copyArgs)
        {
            base.Copy(elementACopier, copyArgs);
            if (elementACopier is not ProduitInstalledServeurBE elementACopie)
            {
                throw new VallaRix.FW.Classe.InterneException("Impossible de copier une instance de " + elementACopier.GetType() + " dans une instance de " + GetType());
            }

            Login = elementACopie.Login;
            ServiceMotDePasse = elementACopie.ServiceMotDePasse;
            ServerMotDePasse = elementACopie.ServerMotDePasse;
        }

        protected override void Initialiser()
        {
            base.Initialiser();
            Login = string.Empty;
            ServiceMotDePasse = string.Empty;
            ServerMotDePasse = string.Empty;
        }

        public override string Cle => "ServerBE";
    }

    /// <summary>
    /// Record of a downloaded product, holding its Produit and a path persisted under the keys
    /// Product and Path.
    /// </summary>
    [ClasseAutomatizedAttribute(Cle = "DownloadedProduct")]
    public sealed class ProduitTelecharged : ICopyable, IEnregistrable
    {
        /// <summary>
        /// Produit is stored as passed, replacing the one Initialiser created.
        /// </summary>
        public ProduitTelecharged(Produit produit, string chemin)
            : this()
        {
            Produit = produit;
            Chemin = chemin;
        }

        public ProduitTelecharged()
        {
            Initialiser();
        }

        [ProprieteAutomatizedAttribute(Cle = "Product", ValeurParDefaut = "$new Produit()$", TypeDeCopie = EnumCasDeCopie.TypeDObjet)]
        public Produit Produit { get; private set; }

        [ProprieteAutomatizedAttribute(Cle = "Path", ValeurParDefaut = "")]
        public string Chemin { get; private set; }

        public ICopyable CreerInstance()
        {
            return new ProduitTelecharged();
        }

        /// <summary>
        /// Resets to defaults, loads Produit in place, then reads Path with an empty default; no
        /// error is added to the returned list.
        /// </summary>
        public RetourAvecListErreur Charger(GroupePersistantDico groupe, EnumEnregistrerArgs args, bool isChargerDepuisGray)
        {
            Initialiser();
            RetourAvecListErreur retour = new RetourAvecListErreur();

            groupe.ChargerIEnregistrable(isChargerDepuisGray, args, Produit, "Product", null);

            Chemin = groupe.GetProprieteAndRemove("Path", null, string.Empty);
            return retour;
        }

        public void Enregistrer(GroupePersistantDico groupe, EnumEnregistrerArgs args)
        {
            groupe.AjouterIEnregistrable(args, Produit, false, "Product");
            groupe.AjouterValeur(Chemin, "Path", string.Empty);
        }

        /// <summary>
        /// Copies into this instance's own Produit through Produit.Copy, so that reference is kept.
        /// </summary>
        public void Copy(ICopyable elementACopier, CopyArgs copyArgs)
        {
            if (elementACopier is not ProduitTelecharged elementACopie)
            {
                throw new VallaRix.FW.Classe.InterneException("Impossible de copier une instance de " + elementACopier.GetType() + " dans une instance de " + GetType());
            }

            Produit.Copy(elementACopie.Produit, copyArgs);
            Chemin = elementACopie.Chemin;
        }

        void Initialiser()
        {
            Produit = new Produit();
            Chemin = string.Empty;
        }

        public string Cle => "DownloadedProduct";
    }
}
