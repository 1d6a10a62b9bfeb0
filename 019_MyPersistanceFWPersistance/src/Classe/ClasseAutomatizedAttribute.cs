using System;

namespace MyPersistance.FW.Persistance.Classe
{
    /// <summary>
    /// How the class is saved; nothing reads it at run time.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ClasseAutomatizedAttribute : Attribute
    {
        public string Cle { get; set; }

        public bool HasPreCharger { get; set; }

        public bool HasPostCharger { get; set; }

        public bool HasPreEnregistrer { get; set; }

        public bool HasPostEnregistrer { get; set; }
    }
}
