using System;
using System.Diagnostics.CodeAnalysis;
using VallaRix.FW.Classe;
using MyException.FW.Classe;
using MyGlobal.FW.Persistance.Classe;
using MyPersistance.FW.Persistance.Classe;
using MyPersistance.FW.Persistance.Interface;
using TelbeZa.Package.MyVersion;
using MyUpdater.BI.MyEnum;

namespace MyUpdater.BI.Classes;
    /// <summary>
    /// Un Produit (Center ou ContentServer)
    /// </summary>
[ClasseAutomatized (Cle = "Product", HasPreEnregistrer = true, HasPostCharger = true)]
public sealed class Produit : IEquatable<Produit>, ICopyable, IEnregistrable
    {
    /// <summary>
    /// Constructeur
    /// </summary>
    /// <param name="enumProduit"></param>
    /// <param name="version"></param>
    /// <param name="platform"></param>
    public Produit(EnumProduit enumProduit, MyVersion version, EnumPlatform platform) : this()
    {
        EnumProduit = enumProduit;
        Version = version;
        Platform = platform;
    }
    /// <summary>
    /// Used by CreerInstance and by the public constructor through this(). It sets nothing, so
    /// properties stay unset until a constructor body, Charger or Copy assigns them.
    /// </summary>
    internal Produit()
    {
    }
    /// <summary>
    /// Le produit
    /// </summary>
    [ProprieteAutomatized(Cle = "Name", ValeurParDefaut = EnumProduit.NonRenseigned)]
    public EnumProduit EnumProduit
    {
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        get;
        private set;
    }
    /// <summary>
    /// La platform
    /// </summary>
    [ProprieteAutomatized(Cle = "Platform", ValeurParDefaut = "$EnumPlatformHelper.GetSystemPlateform()$")]
    public EnumPlatform Platform
    {
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        get;
        private set;
    }
    /// <summary>
    /// La version
    /// </summary>
    [ProprieteAutomatized(Cle = "Version", ConditionCharger = "false", ConditionEnregistrer = "false", ValeurParDefaut = "$MyVersion.Empty$")]
    public MyVersion Version
    {
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        get;
        private set;
    }
    /// <summary>
    /// Fonction permettant de definir la nouvelle valeur
    /// </summary>
    /// <param name="version">La nouvelle valeur</param>
    public void SetVersion(MyVersion version)
    {
        Version = version;
    }

    internal void SetPlatform(EnumPlatform platform)
    {
        Platform = platform;
    }

    /// <summary>
    ///Teste si egalite.
    /// </summary>
    /// <param name="other">Element a tester.</param>
    /// <returns>True si egalite.</returns>
    public bool Equals(Produit? other)
    {
        // Identity is product, platform and version together. The same product in another version,
        // or on another platform, is not equal.
        if (other is null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        if (EnumProduit == other.EnumProduit && Platform == other.Platform)
        {
            return Version.Equals(other.Version);
        }

        return false;
    }

    /// <summary>
    /// Equales
    /// </summary>
    /// <param name="obj">Element a teste</param>
    /// <returns>True si egalite, false sinon.</returns>
    public override bool Equals(object? obj)
    {
        if (obj is null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // Exact type match. Since the class is sealed, this amounts to a Produit check.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return Equals((Produit)obj);

    }

    /// <summary>
    /// GetHashCode
    /// </summary>
    /// <returns></returns>
    public override int GetHashCode()
    {
        // unchecked stops the multiply by 397 from throwing in a checked context when it wraps.
        // The hash uses the same three fields as Equals. SetVersion and SetPlatform change two of
        // them, so a Produit must not be changed while it is a dictionary key or in a set.
        unchecked
        {
            int hashCode = (int)EnumProduit;
            hashCode = (hashCode * 397) ^ (int)Platform;
            hashCode = (hashCode * 397) ^ Version.GetHashCode();
            return hashCode;
        }
    }

    /// <summary>
    /// Operateur d'égalité.
    /// </summary>
    /// <param name="left">Première référence à comparer.</param>
    /// <param name="right">Seconde référence à comparer.</param>
    /// <returns><see langword="true"/>, si les références sont égales. Sinon <see langword="false"/>.</returns>
    public static bool operator ==(Produit left, Produit right)
    {
        // Static object.Equals: two nulls are equal, one null is not, and otherwise the override
        // above decides.
        return Equals(left, right);
    }

    /// <summary>
    /// Operateur de différence.
    /// </summary>
    /// <param name="left">Première référence à comparer.</param>
    /// <param name="right">Seconde référence à comparer.</param>
    /// <returns><see langword="true"/>, si les références sont diffèrentes. Sinon <see langword="false"/>.</returns>
    public static bool operator !=(Produit left, Produit right)
    {
        return !Equals(left, right);
    }

    private void EnregistrerInternal(GroupePersistantDico groupe, EnumEnregistrerArgs args)
    {
        groupe.AjouterValeur(Version.ToString(), "Version");
    }
    private RetourAvecListErreur ChargerInternal(GroupePersistantDico groupe, EnumEnregistrerArgs args, bool isChargerDepuisGray)
    {
        RetourAvecListErreur retour = new RetourAvecListErreur();

        string version = groupe.GetProprieteAndRemove("Version", null);
        if (!string.IsNullOrEmpty(version))
        {
            Version = new MyVersion(version);
        }

        return retour;
    }
    public ICopyable CreerInstance()
    {
        return new Produit();
    }
    public RetourAvecListErreur Charger(GroupePersistantDico groupe, EnumEnregistrerArgs args, bool isChargerDepuisGray)
    {
        // Reset first so that keys missing from the group take defaults rather than earlier
        // values.
        InitParDefaut();
        RetourAvecListErreur retour = new RetourAvecListErreur();

        EnumProduit = groupe.GetProprieteAndRemove("Name", null, EnumProduit.NonRenseigned);
        // The load default must match the default passed in Enregistrer, or values equal to it may
        // not round-trip.
        Platform = groupe.GetProprieteAndRemove("Platform", null, EnumPlatformHelper.GetSystemPlateform());

        RetourAvecListErreur retourLocal = ChargerInternal(groupe, args, isChargerDepuisGray);
        if (!retourLocal.IsOperationReussie)
        {
            retour.AddRange(retourLocal);
        }

        return retour;
    }
    public void Enregistrer(GroupePersistantDico groupe, EnumEnregistrerArgs args)
    {
        EnregistrerInternal(groupe, args);
        groupe.AjouterValeur(EnumProduit, "Name", EnumProduit.NonRenseigned);
        groupe.AjouterValeur(Platform, "Platform", EnumPlatformHelper.GetSystemPlateform());
    }
    public void Copy(ICopyable elementACopier, CopyArgs copyArgs)
    {
        if (elementACopier is not Produit original)
        {
            throw new InterneException("le parametre ElementACopier doit etre du meme type que: elementACopier:" + elementACopier.GetType() + ", this:" + GetType());
        }

        EnumProduit = original.EnumProduit;
        Platform = original.Platform;
        Version = original.Version;
    }

    [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
    private void InitParDefaut()
    {
        EnumProduit = EnumProduit.NonRenseigned;
        Platform = EnumPlatformHelper.GetSystemPlateform();
        Version = MyVersion.Empty;
    }
    /// <summary>
    /// Retourne la cle de cet Element
    /// </summary>
    public string Cle => "Product";
}
