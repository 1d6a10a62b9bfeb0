/*
 * Holds two process-wide callbacks that the result types read. One is a hook that runs with the
 * message and detail of each failed RetourAvecErreurBase when it is built. The other supplies the
 * fallback message used when an exception arrives without one.
 */
using System;

namespace MyException.FW.Classe
{
    public static class InjecteurDependance
    {
        private static Action<string> _ActionSupplementaire;
        private static Func<string> _MessageParDefaut;

        /// <summary>
        /// Replaces both callbacks. Either may be null: a null hook is then skipped, and a null
        /// supplier makes the default message empty.
        /// </summary>
        public static void Initialiser(Action<string> actionSupplementaire, Func<string> messageParDefaut)
        {
            _ActionSupplementaire = actionSupplementaire;
            _MessageParDefaut = messageParDefaut;
        }

        internal static void ActionSupplementaire(string message)
        {
            _ActionSupplementaire?.Invoke(message);
        }

        internal static string MessageParDefaut()
        {
            if (_MessageParDefaut != null)
            {
                return _MessageParDefaut.Invoke();
            }

            return string.Empty;
        }
    }
}
