/*
 * Stores one process-wide IPersistance factory delegate; Initialiser must run before Fabriquer,
 * which invokes that delegate on each call.
 */
namespace MyPersistance.Interface
{
    using System;

    public static class FabriquePersistance
    {
        private static Func<IPersistance> _constructeur;

        public static void Initialiser(Func<IPersistance> constructeur)
        {
            _constructeur = constructeur;
        }

        public static IPersistance Fabriquer()
        {
            return _constructeur();
        }
    }
}
