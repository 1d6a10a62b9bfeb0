/*
 * Small string helpers: a null-or-empty test usable as an extension, a replace with an explicit
 * comparison, and object text with a fallback for null.
 */
namespace VallaRix.FW.Helper
{
    public static class StringHelper
    {
        public static bool IsStringNullOrEmpty(this string? texte) => string.IsNullOrEmpty(texte);

        /// <summary>
        /// With StringComparison.OrdinalIgnoreCase, Remplacer("aBc", "b", "x", …) gives "axc".
        /// </summary>
        public static string Remplacer(string texte, string ancienneValeur, string nouvelleValeur, StringComparison comparaison)
            => texte.Replace(ancienneValeur, nouvelleValeur, comparaison);

        /// <summary>
        /// The object's text, or siNull for null.
        /// </summary>
        public static string ToSecureString(object? valeur, string siNull) => valeur?.ToString() ?? siNull;
    }
}
