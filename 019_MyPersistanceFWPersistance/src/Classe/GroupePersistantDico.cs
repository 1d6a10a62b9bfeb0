using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using MyException.FW.Classe;

using MyPersistance.FW.Persistance.Helper;
using MyPersistance.FW.Persistance.Interface;

namespace MyPersistance.FW.Persistance.Classe
{
    /// <summary>
    /// Children by key in insertion order; adding a key already there replaces its value in place. Every read removes
    /// the key. ancienneCle is the key read when cle is absent (callers pass null).
    /// </summary>
    public sealed class GroupePersistantDico(string cle) : DonneePersistanteBase(cle), IGroupePersistance
    {
        private readonly OrderedDictionary<string, DonneePersistanteBase> _Donnees = new();

        public int Count => _Donnees.Count;

        public override bool IsProprieteAttribut => false;

        public void Add(DonneePersistanteBase donnee) => _Donnees[donnee.Cle] = donnee;

        public bool Contains(string cle) => _Donnees.ContainsKey(cle);

        public IEnumerator<DonneePersistanteBase> GetEnumerator() => _Donnees.Values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override DonneePersistanteBase Clone()
        {
            var clone = new GroupePersistantDico(Cle);
            foreach (var donnee in this)
            {
                clone.Add(donnee.Clone());
            }
            return clone;
        }

        public string GetPropriete(string cle) => (_Donnees.GetValueOrDefault(cle) as ProprietePersistanteBase)?.GetValeurString();

        public string GetProprieteAndRemove(string cle, string ancienneCle) => (Retirer(cle, ancienneCle) as ProprietePersistanteBase)?.GetValeurString();

        /// <summary>
        /// A missing key gives valeurParDefaut. XML gives only text, which is parsed here (an enum by name or number).
        /// </summary>
        public T GetProprieteAndRemove<T>(string cle, string ancienneCle, T valeurParDefaut)
        {
            switch (Retirer(cle, ancienneCle))
            {
                case ProprietePersistante<T> propriete:
                    return propriete.Valeur;
                case ProprieteEnum propriete when typeof(T).IsEnum:
                    return (T)Enum.ToObject(typeof(T), propriete.Valeur);
                case ProprietePersistanteBase propriete:
                    var texte = propriete.GetValeurString();
                    return (T)(typeof(T).IsEnum ? Enum.Parse(typeof(T), texte) : Convert.ChangeType(texte, typeof(T), CultureInfo.InvariantCulture));
                default:
                    return valeurParDefaut;
            }
        }

        /// <summary>
        /// A value equal to its default is not saved.
        /// </summary>
        public void AjouterValeur(string valeur, string cle, string valeurParDefaut)
        {
            if (!ProprietePersistanteHelper.IsValeurEgalAValeurParDefaut(valeur, valeurParDefaut))
            {
                AjouterValeur(valeur, cle);
            }
        }

        /// <summary>
        /// null is saved as "", since BinaryWriter cannot write null.
        /// </summary>
        public void AjouterValeur(string valeur, string cle) => Add(new ProprieteString(cle, valeur ?? string.Empty));

        public void AjouterValeur<T>(T valeur, string cle, T valeurParDefaut) where T : struct
        {
            var propriete = ProprietePersistanteHelper.From(cle, valeur, valeurParDefaut);
            if (propriete != null)
            {
                Add(propriete);
            }
        }

        public void AjouterValeur<T>(T valeur, string cle) where T : struct => Add(ProprietePersistanteHelper.From(cle, valeur));

        /// <summary>
        /// The object goes into a nested group keyed cleGroupe; a null object adds an empty one only with ajouterCleSiNull.
        /// </summary>
        public void AjouterIEnregistrable(EnumEnregistrerArgs args, IEnregistrable objet, bool ajouterCleSiNull, string cleGroupe)
        {
            if (objet == null && !ajouterCleSiNull)
            {
                return;
            }
            var groupe = new GroupePersistantDico(cleGroupe);
            objet?.Enregistrer(groupe, args);
            Add(groupe);
        }

        public RetourAvecListErreur ChargerIEnregistrable(bool isChargerDepuisGray, EnumEnregistrerArgs args, IEnregistrable objet, string cle, string ancienneCle = null) =>
            Retirer(cle, ancienneCle) is GroupePersistantDico groupe ? objet.Charger(groupe, args, isChargerDepuisGray) : new RetourAvecListErreur();

        /// <summary>
        /// Each item is a nested group keyed by its Cle.
        /// </summary>
        public void AjouterFromList<T>(EnumEnregistrerArgs args, IEnumerable<T> liste, string cle) where T : IEnregistrable
        {
            var groupe = new GroupePersistantList(cle);
            foreach (var element in liste)
            {
                var groupeElement = new GroupePersistantDico(element.Cle);
                element.Enregistrer(groupeElement, args);
                groupe.Add(groupeElement);
            }
            Add(groupe);
        }

        /// <summary>
        /// XML turns a list whose items have distinct keys into a keyed group: its children are then returned as a list.
        /// </summary>
        public GroupePersistantList GetGroupeListAndRemove(string cle, string ancienneCle = null)
        {
            switch (Retirer(cle, ancienneCle))
            {
                case GroupePersistantList liste:
                    return liste;
                case GroupePersistantDico dico:
                    var resultat = new GroupePersistantList(cle, dico.Count);
                    foreach (var donnee in dico)
                    {
                        resultat.Add(donnee);
                    }
                    return resultat;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Items that load are added to liste; the errors of the others are returned.
        /// </summary>
        public RetourAvecListErreur GetListAndRemove<T>(ICollection<T> liste, bool isChargerDepuisGray, EnumEnregistrerArgs args, string cle, string ancienneCle, Func<GroupePersistantDico, T> constructeur)
            where T : IEnregistrable
        {
            var retour = new RetourAvecListErreur();
            foreach (var groupe in GetGroupeListAndRemove(cle, ancienneCle)?.OfType<GroupePersistantDico>() ?? Enumerable.Empty<GroupePersistantDico>())
            {
                var element = constructeur(groupe);
                var chargement = element.Charger(groupe, args, isChargerDepuisGray);
                if (chargement.IsOperationReussie)
                {
                    liste.Add(element);
                }
                else
                {
                    retour.AddRange(chargement);
                }
            }
            return retour;
        }

        private DonneePersistanteBase Retirer(string cle, string ancienneCle)
        {
            if (!_Donnees.Remove(cle, out var donnee) && ancienneCle != null)
            {
                _Donnees.Remove(ancienneCle, out donnee);
            }
            return donnee;
        }
    }
}
