/*
 * Pairs an edition with the version downloaded for it and moves both values in and out of a
 * GroupePersistantDico. Charger first resets both properties to their defaults. It then reads the
 * Edition key and hands the Version key to ChargerInternal, which parses it from its string form.
 * Enregistrer writes Version as a string and then Edition. Copy takes both values from another
 * instance of the same class. Version's attribute sets its load and save conditions to "false", so
 * the string conversion happens only in the private Internal methods.
 */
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
/// Version telechargee d'une edition complete<br/>
/// </summary>
[ClasseAutomatized (Cle = "CompleteEditionDownloadedVersion", HasPreEnregistrer = true, HasPostCharger = true)] 
public sealed class CompleteEditionTelechargedVersion : ICopyable, IEnregistrable
{
    /// <summary>
    /// Used by CreerInstance; it sets nothing, so the properties are filled only when Charger or
    /// Copy runs afterwards.
    /// </summary>
    internal CompleteEditionTelechargedVersion()
    {
    }
    public CompleteEditionTelechargedVersion(EnumEdition edition, MyVersion version)
    {
        EnumEdition = edition;
        Version = version;
    }
    [ProprieteAutomatized(Cle = "Edition", ValeurParDefaut = EnumEdition.NonRenseigned)]
    public EnumEdition EnumEdition
    {
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        get;
        private set;
    }
    [ProprieteAutomatized(Cle = "Version", ConditionCharger = "false", ConditionEnregistrer = "false", ValeurParDefaut = "$MyVersion.Empty$")]
    public MyVersion Version
    {
        [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
        get;
        private set;
    }
    private void EnregistrerInternal(GroupePersistantDico groupe, EnumEnregistrerArgs args)
    {
        // The stored text is the ToString form, which ChargerInternal turns back into a value with
        // the MyVersion string constructor.
        groupe.AjouterValeur(Version.ToString(), "Version");
    }
    private RetourAvecListErreur ChargerInternal(GroupePersistantDico groupe, EnumEnregistrerArgs args, bool isChargerDepuisGray)
    {
        RetourAvecListErreur retour = new RetourAvecListErreur();

        // The key is removed as it is read. A missing or empty value leaves Version at the
        // MyVersion.Empty that Charger set through InitParDefaut.
        string version = groupe.GetProprieteAndRemove("Version", null);
        if (!string.IsNullOrEmpty(version))
        {
            Version = new MyVersion(version);
        }

        return retour;
    }
    public ICopyable CreerInstance()
    {
        return new CompleteEditionTelechargedVersion();
    }
    public RetourAvecListErreur Charger(GroupePersistantDico groupe, EnumEnregistrerArgs args, bool isChargerDepuisGray)
    {
        // Resetting first means that a key missing from the group never leaves behind a value from
        // an earlier load or copy.
        InitParDefaut();
        RetourAvecListErreur retour = new RetourAvecListErreur();

        // The third argument is the fallback used when the Edition key is absent.
        EnumEdition = groupe.GetProprieteAndRemove("Edition", null, EnumEdition.NonRenseigned);

        RetourAvecListErreur retourLocal = ChargerInternal(groupe, args, isChargerDepuisGray);
        // Errors from ChargerInternal are merged only when it reports failure.
        if (!retourLocal.IsOperationReussie)
        {
            retour.AddRange(retourLocal);
        }

        return retour;
    }
    public void Enregistrer(GroupePersistantDico groupe, EnumEnregistrerArgs args)
    {
        EnregistrerInternal(groupe, args);
        groupe.AjouterValeur(EnumEdition, "Edition", EnumEdition.NonRenseigned);
    }
    public void Copy(ICopyable elementACopier, CopyArgs copyArgs)
    {
        if (elementACopier is not CompleteEditionTelechargedVersion original)
        {
            // Copy accepts only another CompleteEditionTelechargedVersion; any other type throws
            // InterneException.
            throw new InterneException("le parametre ElementACopier doit etre du meme type que: elementACopier:" + elementACopier.GetType() + ", this:" + GetType());
        }
        
        EnumEdition = original.EnumEdition;
        Version = original.Version;
    }
    [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
    private void InitParDefaut()
    {
        EnumEdition = EnumEdition.NonRenseigned;
        Version = MyVersion.Empty;
    }
    /// <summary>
    /// Retourne la cle de cet Element
    /// </summary>
    public string Cle => "CompleteEditionDownloadedVersion";
}
