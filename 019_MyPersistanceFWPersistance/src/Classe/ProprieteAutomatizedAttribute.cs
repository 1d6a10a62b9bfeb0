/*
 * Marks a property with the settings its persistence uses: Cle, a default value, a copy case,
 * condition strings for loading, saving and copying, and flags for copying, initialising and
 * always saving.
 */
using System;

using MyGlobal.FW.Persistance.Classe;

namespace MyPersistance.FW.Persistance.Classe
{
    /// <summary>
    /// How the property is saved and copied; nothing reads it at run time.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ProprieteAutomatizedAttribute : Attribute
    {
        public string Cle { get; set; }

        public object ValeurParDefaut { get; set; }

        public EnumCasDeCopie TypeDeCopie { get; set; }

        public string Condition { get; set; }

        public string ConditionCharger { get; set; }

        public string ConditionEnregistrer { get; set; }

        public string ConditionCopy { get; set; }

        public bool IsCopyable { get; set; }

        public bool IsInitialiser { get; set; }

        public bool IsToujoursEnregistrer { get; set; }
    }
}
