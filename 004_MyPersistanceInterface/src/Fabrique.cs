namespace MyGlobal.FW.Helper
{
    using System;

    /// <summary>
    /// Fabrique générique sur le modèle de FabriquePersistance : chaque appel à Fabriquer construit une nouvelle instance.
    /// </summary>
    public static class Fabrique<T>
    {
        private static Func<T> _constructeur;

        public static void Initialiser(Func<T> constructeur)
        {
            _constructeur = constructeur;
        }

        public static T Fabriquer()
        {
            return _constructeur();
        }
    }
}
