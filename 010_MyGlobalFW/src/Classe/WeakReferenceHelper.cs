namespace MyGlobal.FW.Classe;

/// <summary>
/// Class qui permet construire, d'extraire l'objet cible et de supprimer des weakreferences des objets encore référencés
/// </summary>
/// <remarks>
/// Exemple d'utilisation :
///
/// Lister<WeakReference<MyClasse>> _Liste = new();
///
/// _Liste.Where(wr => wr.GetTarget() == cible);
///
/// _Liste.Nettoyer();
///
/// </remarks>
public static class WeakReferenceHelper
{
    /// <summary>
    /// Returns null both for a null reference and for a collected target, so callers need only a
    /// null check.
    /// </summary>
    public static T? GetTarget<T>(this WeakReference<T> weak) where T : class
    {
        if (weak == null)
        {
            return null;
        }

        return weak.TryGetTarget(out T? item) ? item : null;
    }

    public static IEnumerable<T> GetTargets<T>(this IEnumerable<WeakReference<T>> enumerable) where T : class
    {
        // Collected targets are dropped; the "!" only tells the compiler that the filtered items
        // are not null.
        return enumerable.Select(weak => GetTarget(weak)).Where(t => t != null)!;
    }

    public static int Nettoyer<T>(this List<WeakReference<T>> liste) where T : class
    {
        return liste.Nettoyer<T>(null);
    }

    /// <summary>
    /// Removes entries whose target was collected, plus those whose target is eltASupprimer. With a
    /// null eltASupprimer, only dead entries go. Returns the number removed.
    /// </summary>
    public static int Nettoyer<T>(this List<WeakReference<T>> liste, T? eltASupprimer) where T : class
    {
        return liste.RemoveAll(wr =>
        {
            T? t = GetTarget(wr);

            return t == null || eltASupprimer == t;
        });
    }
}
