/*
 * Holds the referential settings: host, port, mode and channel code, plus a service instance id.
 * It loads and saves them through a GroupePersistantDico. Construction creates a new GUID id and
 * then applies the defaults. Charger resets everything except the id and first runs
 * ChargerInternalLocalDebut, which makes sure a Mode entry exists. Only after that does it read
 * each key with a fallback. Enregistrer writes the same keys back. GetCheminFichier builds the
 * file location under the machine-wide application data root.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using VallaRix.FW.Classe;
using VallaRix.FW.Helper;
using MyException.FW.Classe;
using MyGlobal.FW.Helper;
using MyGlobal.FW.Persistance.Classe;
using MyPersistance.FW.Persistance.Classe;
using MyPersistance.FW.Persistance.Interface;
using MyUpdater.BI.MyEnum;

namespace MyUpdater.BI.Classes;
/// <summary>
/// Configuration du referentiel (hote, port, mode et canal)<br/>
/// </summary>
[ClasseAutomatized (Cle = "ConfigReferent", HasPreCharger = true)]
public sealed class ConfigReferent : ICopyable, IEnregistrable
{
    /// <summary>
    /// Cle de la section
    /// </summary>
    public const string CLE = "ConfigReferent";

    /// <summary>
    /// Proprite de l'id d'instance du service Updater
    /// </summary>
    public const string ID_SERVICE_UPDATER = "IdServiceUpdater";

    /// <summary>
    /// Proprite du mode
    /// </summary>
    public const string MODE = "Mode";
    public ConfigReferent()
    {
        // Each new instance gets a new GUID. Charger replaces it only when the group holds the
        // IdServiceUpdater key, so loading a group without that key keeps this generated id.
        IdServiceUpdater = Guid.NewGuid().ToString();
        InitParDefaut();
    }

    /// <summary>
    /// Chaining to this() means the id and the ChannelCode default are set before host, port and
    /// mode are assigned.
    /// </summary>
    public ConfigReferent(string host, int port, EnumModeReferent mode) : this()
    {
        Host = host;
        Port = port;
        Mode = mode;
    }

    [ProprieteAutomatized(Cle = "IdServiceUpdater", IsInitialiser = false, ConditionCharger = "groupe.Contains(ID_SERVICE_UPDATER)")]
    public string IdServiceUpdater { [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")] get; [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Local")] set; }
    [ProprieteAutomatized(Cle = "Host", ValeurParDefaut = "")]
    public string Host { get; set; }
    [ProprieteAutomatized(Cle = "Port", ValeurParDefaut = 9095)]
    public int Port { get; set; }

    [ProprieteAutomatized(Cle = MODE, ValeurParDefaut = EnumModeReferent.UnManaged, IsToujoursEnregistrer = true)]
    public EnumModeReferent Mode { get; set; }

    [ProprieteAutomatized(Cle = "ChannelCode", ValeurParDefaut = "")]
    public string ChannelCode { get; set; }

    /// <summary>
    /// Retourne le chemin du fichier
    /// </summary>
    /// <returns></returns>
    public static string GetCheminFichier()
    {
        // Gives the machine application data root followed by Updater\Referentiel.xml.
        return Path.Combine(AppDataHelper.GetCheminAppDataMachineRacine(), "Updater", "Referentiel.xml");
    }

    [SuppressMessage("ReSharper", "RedundantIfElseBlock")]
    private RetourAvecErreur ChargerInternalLocalDebut(GroupePersistantDico groupe)
    {
        // When Mode is absent, it is derived from the boolean keys, which are then removed.
        // IsUseManaged defaults to true, so a group with none of these keys becomes
        // Managed, not UnManaged. IsUseSandBox and IsUseStagging have no mode of their own. When
        // Mode is present, the boolean keys stay in the group.
        if (!groupe.GetPropriete("Mode").IsStringNullOrEmpty())
        {
            return RetourAvecErreur.OperationReussie;
        }

        bool isUseManaged = groupe.GetProprieteAndRemove("IsUseManaged", null, true);
        bool isUseSandBox = groupe.GetProprieteAndRemove("IsUseSandBox", null, false);
        bool isUseStagging = groupe.GetProprieteAndRemove("IsUseStagging", null, false);

        if (isUseManaged)
        {
            // The Mode value written here is the one Charger reads back with its MODE key. This is
            // why the conversion has to run before the other fields are loaded.
            groupe.AjouterValeur(EnumModeReferent.Managed, "Mode");
        }
        else
        {
            groupe.AjouterValeur(EnumModeReferent.UnManaged, "Mode");
        }
        return RetourAvecErreur.OperationReussie;
    }

    public ICopyable CreerInstance()
    {
        return new ConfigReferent();
    }
    public RetourAvecListErreur Charger(GroupePersistantDico groupe, EnumEnregistrerArgs args, bool isChargerDepuisGray)
    {
        // InitParDefaut does not touch IdServiceUpdater, so the id survives the reset.
        InitParDefaut();
        RetourAvecListErreur retour = new RetourAvecListErreur();

        RetourAvecErreur retourLocalDebut = ChargerInternalLocalDebut(groupe);
        // If the conversion step fails, loading stops and the fields keep their InitParDefaut
        // values.
        if (!retourLocalDebut.IsOperationReussie)
        {
            retour.Add(retourLocalDebut);
            return retour;
        }

        // The Contains check keeps the existing id when the key is absent instead of replacing it
        // with the null fallback.
        if (groupe.Contains(ID_SERVICE_UPDATER))
        {
            IdServiceUpdater = groupe.GetProprieteAndRemove(ID_SERVICE_UPDATER, null);
        }
        Host = groupe.GetProprieteAndRemove("Host", null, string.Empty);
        // The fallback 9095 matches InitParDefaut and the default passed by Enregistrer, so every
        // path gives the same value for a missing port.
        Port = groupe.GetProprieteAndRemove("Port", null, 9095);

        // The preceding step has normally put a Mode entry into the group. The UnManaged fallback
        // covers the case where there is still none.
        Mode = groupe.GetProprieteAndRemove(MODE, null, EnumModeReferent.UnManaged);
        ChannelCode = groupe.GetProprieteAndRemove("ChannelCode", null, string.Empty);
        return retour;
    }
    public void Enregistrer(GroupePersistantDico groupe, EnumEnregistrerArgs args)
    {
        // The id and Mode are passed without a default argument, which matches Mode's
        // IsToujoursEnregistrer flag. Host, Port and ChannelCode pass the same defaults that
        // Charger falls back to.
        groupe.AjouterValeur(IdServiceUpdater, ID_SERVICE_UPDATER);
        groupe.AjouterValeur(Host, "Host", string.Empty);
        groupe.AjouterValeur(Port, "Port", 9095);
        groupe.AjouterValeur(Mode, MODE);
        groupe.AjouterValeur(ChannelCode, "ChannelCode", string.Empty);
    }
    public void Copy(ICopyable elementACopier, CopyArgs copyArgs)
    {
        if (elementACopier is not ConfigReferent original)
        {
            // Copy accepts only another ConfigReferent; any other type throws InterneException.
            throw new InterneException("le parametre ElementACopier doit etre du meme type que: elementACopier:" + elementACopier.GetType() + ", this:" + GetType());
        }
        // The id is copied as well, so a copy carries the same service instance id as its source.
        IdServiceUpdater = original.IdServiceUpdater;
        Host = original.Host;
        Port = original.Port;
        Mode = original.Mode;
        ChannelCode = original.ChannelCode;
    }
    [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
    private void InitParDefaut()
    {
        // These defaults match the fallbacks used in Charger, and the id is left unchanged.
        Host = string.Empty;
        Port = 9095;
        Mode = EnumModeReferent.UnManaged;
        ChannelCode = string.Empty;
    }
    /// <summary>
    /// Retourne la cle de cet Element
    /// </summary>
    public string Cle => "Updater";
}
