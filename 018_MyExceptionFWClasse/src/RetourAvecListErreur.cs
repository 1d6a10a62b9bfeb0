/*
 * Collects several RetourAvecErreur entries into one result. It counts as successful only when the
 * list is empty and the result is not cancelled. The message, detail and stack texts are rebuilt
 * from the entries on each read. Any entry counts as an error, even a successful one added through
 * Add or AddRange, while AddSiErreur keeps only failures. The class enumerates its entries and has
 * Add, so a collection initialiser can fill it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MyException.FW.Helper;
using MyException.FW.Interface;

namespace MyException.FW.Classe
{
    public class RetourAvecListErreur : IRetourAvecErreur, IEnumerable<RetourAvecErreur>
    {
        /// <summary>
        /// The stack flag and text of the exception given to the constructor, kept apart from the
        /// entries' own.
        /// </summary>
        private readonly bool _IsException;
        private readonly string _PileAppel;

        public RetourAvecListErreur()
        {
            Erreurs = new List<RetourAvecErreur>();
            IsAnnuled = false;
        }
        
        /// <summary>
        /// In this class only this constructor takes an entry's cancel flag, and IsAnnuled cannot
        /// change after construction.
        /// </summary>
        public RetourAvecListErreur(RetourAvecErreur erreur) : this()
        {
            Add(erreur);

            if (erreur.IsAnnuled)
            {
                IsAnnuled = true;
            }
        }

        public RetourAvecListErreur(IEnumerable<RetourAvecErreur> erreurs) : this()
        {
            foreach (var erreur in erreurs)
            {
                Add(erreur);
            }
        }

        /// <summary>
        /// The exception becomes one failed entry whose detail is the flattened exception text;
        /// creating that entry runs the failure hook.
        /// </summary>
        public RetourAvecListErreur(Exception ex, bool isAvecPileAppel, string message = null) : this()
        {
            Add(new RetourAvecErreur(false, message ?? InjecteurDependance.MessageParDefaut(), ExceptionHelper.GetMessage(ex, false),
                false));

            if (isAvecPileAppel)
            {
                _IsException = true;
                _PileAppel = ExceptionHelper.GetMessage(ex, true);
            }
        }

        public List<RetourAvecErreur> Erreurs { get; }

        /// <summary>
        /// Example: one added entry gives false even if that entry itself succeeded; an empty but
        /// cancelled result also gives false.
        /// </summary>
        public bool IsOperationReussie => Erreurs.Count == 0 && !IsAnnuled;

        public bool IsAnnuled { get; }

        public string MessageErreur => CreerMessage(true, false, false, Erreurs);

        public string DetailErreur => CreerMessage(false, true, false, Erreurs);

        public bool IsException => _IsException || Erreurs.Any(e => e.IsException);

        /// <summary>
        /// Starts from the constructor's stack text, which is null unless the exception constructor
        /// ran with isAvecPileAppel. When any entry has stack text, a newline and the entries'
        /// stack texts are appended.
        /// </summary>
        public string PileAppel
        {
            get
            {
                var builder = _PileAppel;
                if (Erreurs.Any(e => e.IsException))
                {
                    builder += Environment.NewLine +
                               CreerMessage(false, false, true, Erreurs);
                }

                return builder;
            }
        }

        /// <summary>
        /// Builds one line per entry from the requested parts and joins the lines with newlines.
        /// Example with message and detail on: entries ("M1", "D1") and ("M2", null) give "M1, D1",
        /// a newline, then "M2". An entry with none of the requested parts still adds an empty
        /// line, and an empty list gives the empty string.
        /// </summary>
        private static string CreerMessage(bool isAvecMessage, bool isAvecDetail, bool isAvecPileAppel, IEnumerable<RetourAvecErreur> liste)
        {
            var messages = new List<string>();
            foreach (var erreur in liste)
            {
                string message = "";
                bool isAvecMessageErreur = isAvecMessage && !string.IsNullOrEmpty(erreur.MessageErreur);
                bool isAvecDetailErreur = isAvecDetail && !string.IsNullOrEmpty(erreur.DetailErreur);
                // Stack text is taken only from entries flagged IsException.
                bool isAvecPileAppelErreur = isAvecPileAppel && erreur.IsException && !string.IsNullOrEmpty(erreur.PileAppel);
                
                if (isAvecMessageErreur)
                {
                    message += erreur.MessageErreur;
                }

                if (isAvecMessageErreur && isAvecDetailErreur)
                {
                    message += ", ";
                }

                if (isAvecDetailErreur)
                {
                    message += erreur.DetailErreur;
                }
                
                // Stack text is appended directly, with no separator.
                if (isAvecPileAppelErreur)
                {
                    message += erreur.PileAppel;
                }

                messages.Add(message);
            }

            if (!messages.Any())
                return string.Empty;

            return messages.Aggregate((a, b) => a + Environment.NewLine + b);
        }

        public IEnumerator<RetourAvecErreur> GetEnumerator()
        {
            return Erreurs.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Erreurs.GetEnumerator();
        }

        public void Add(RetourAvecErreur erreur)
        {
            Erreurs.Add(erreur);
        }

        /// <summary>
        /// Converts through ToRetourAvecErreur, which builds a new entry and so calls the failure
        /// hook again for a failure.
        /// </summary>
        public void Add<T>(RetourAvecErreur<T> erreur)
        {
            Erreurs.Add(erreur.ToRetourAvecErreur());
        }

        /// <summary>
        /// Skips successful entries, so adding one does not turn IsOperationReussie false.
        /// </summary>
        public void AddSiErreur(RetourAvecErreur erreur)
        {
            if (!erreur.IsOperationReussie)
                Erreurs.Add(erreur);
        }

        public void AddRange(IEnumerable<RetourAvecErreur> erreurs)
        {
            Erreurs.AddRange(erreurs);
        }


        /// <summary>
        /// Like MessageErreur, but each line also has the detail after a comma.
        /// </summary>
        public string MessageErreurAvecDetail => CreerMessage(true, true, false, Erreurs);
    }
}
