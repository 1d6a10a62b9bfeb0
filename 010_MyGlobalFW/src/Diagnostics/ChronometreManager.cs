using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;
using MyGlobal.FW.Helper;
using VallaRix.FW.Helper;

namespace MyGlobal.FW.Diagnostics;

/// <summary>
/// Counts calls and adds up elapsed milliseconds per type and method name, and times each running
/// call per instance and method. All recording is skipped while diagnostics are inactive.
/// </summary>
public static class ChronometreManager
{
    private static readonly object _LockDurees = new object();
    private static readonly object _LockChronometres = new object();
    private static readonly object _LockAppelMethode = new object();
    private static readonly Dictionary<ClasseMethode, long> _Durees = new(new ClasseMethodeEqualityComparer());
    /// <summary>
    /// No comparer is given, so keys compare by reference. Arreter therefore looks up its entry
    /// with a linear search on the instance and the name.
    /// </summary>
    private static readonly Dictionary<InstanceMethode, Stopwatch> _Chronometres = new Dictionary<InstanceMethode, Stopwatch>();
    private static readonly Dictionary<ClasseMethode, int> _AppelMethodeCompteur = new(new ClasseMethodeEqualityComparer());
    private sealed class ClasseMethode
    {
        public ClasseMethode(Type type, string nomMethode)
        {
            Type = type;
            NomMethode = nomMethode;
        }

        public Type Type { get; }
        public string NomMethode { get; }
        public override string? ToString() { return Type?.ToString() + " - " + NomMethode; }
    }
    private sealed class InstanceMethode
    {
        public InstanceMethode(object instance, string nomMethode)
        {
            Instance = instance;
            NomMethode = nomMethode;
        }
        public object Instance { get; }
        public string NomMethode { get; }
    }
    private static void AjouterDuree(Type type, string nomMethode, long duree)
    {
        lock (_LockDurees)
        {
            // This linear scan over the keys matches the comparer's equality; an indexed lookup
            // would give the same key.
            var key = _Durees.Keys.FirstOrDefault(key => key.Type == type && key.NomMethode == nomMethode);
            if (key != null)
            {
                _Durees[key] += duree; // Ajoute la nouvelle durée à la valeur existante
            }
            else
            {
                _Durees.Add(new ClasseMethode(type, nomMethode), duree);
            }
        }
    }
    private sealed class ClasseMethodeEqualityComparer : IEqualityComparer<ClasseMethode>
    {
        public bool Equals(ClasseMethode x, ClasseMethode y)
        {
            return x.Type == y.Type && x.NomMethode == y.NomMethode;
        }

        public int GetHashCode(ClasseMethode obj)
        {
            return HashCodeHelper.GetHashCode(new object[] { obj.Type, obj.NomMethode });
        }
    }

    /// <summary>
    ///     Nouvel appel à une méthode
    /// </summary>
    /// <param name="instance">L'instance en cours de fonctionnement</param>
    /// <param name="nomMethode">Le nom de la méthode</param>
    public static void NouvelAppel(object instance, string nomMethode)
    {
        if (!Diagnostics.IsActif) { return; }

        var type = instance.GetType();

        lock (_LockAppelMethode)
        {
            var key = _AppelMethodeCompteur.Keys.FirstOrDefault(key => key.Type == type && key.NomMethode == nomMethode);
            if (key != null)
                _AppelMethodeCompteur[key]++;
            else
                _AppelMethodeCompteur.Add(new ClasseMethode(type, nomMethode), 1);
        }
        
    }

    /// <summary>
    ///     Débuter la prise de temps sur une méthode
    /// </summary>
    /// <param name="instance">L'instance en cours de fonctionnement</param>
    /// <param name="nomMethode">Le nom de la méthode</param>
    public static void Lancer(object instance, string nomMethode)
    {
        if (!Diagnostics.IsActif) { return; }
        NouvelAppel(instance, nomMethode);
        lock (_LockChronometres)
        {
            InstanceMethode key = new InstanceMethode(instance, nomMethode);
            // Add throws if the same instance and method is already being timed, so nested or
            // re-entrant Lancer calls on one instance must be stopped before starting again.
            _Chronometres.Add(key, new Stopwatch());
            _Chronometres[key].Start();
        }
    }

    /// <summary>
    ///     Terminer la mesure de temps et enregistrer la durée cumulée
    /// </summary>
    /// <param name="instance">L'instance en cours de fonctionnement</param>
    /// <param name="nomMethode">Le nom de la méthode</param>
    public static void Arreter(object instance, string nomMethode)
    {
        if (!Diagnostics.IsActif) { return; }

        lock (_LockChronometres)
        {
            // First throws when there is no matching Lancer, or when diagnostics were switched on
            // between the Lancer and Arreter calls.
            var key = _Chronometres.Keys.First(key => key.Instance == instance && key.NomMethode == nomMethode);
            _Chronometres[key].Stop();
            // AjouterDuree takes its own lock while this one is held, so the locks are always
            // taken in the order chronometers then durations.
            AjouterDuree(instance.GetType(), nomMethode, _Chronometres[key].ElapsedMilliseconds);
            _Chronometres.Remove(key);
        }
    }

    public static string Export(object instance, string nomMethode)
    {
        lock (_LockDurees)
        {
            lock (_LockAppelMethode)
            {
                ClasseMethode key = new ClasseMethode(instance.GetType(), nomMethode);
                // The indexer throws KeyNotFoundException if that method was never timed. A call
                // begun before ReInitialiser has its duration but no count: 0 calls.
                return key + " : (" + _AppelMethodeCompteur.GetValueOrDefault(key) + " appels)" + _Durees[key] + " ms";
            }
        }
    }

    /// <summary>
    ///     Permet d'exporter les mesures (du plus long au plus court)
    /// </summary>
    /// <returns>Les mesures, triés du plus long au plus court</returns>
    public static string Export()
    {
        lock (_LockDurees)
        {
            lock (_LockAppelMethode)
            {
                StringBuilder builder = new();
                // Lancer records a call before timing, but a call begun before ReInitialiser has its
                // duration and no count: it shows 0 calls.
                foreach (var keyValuePair in _Durees.OrderByDescending(p => p.Value))
                {
                    builder.AppendLine(keyValuePair.Key + " : (" + _AppelMethodeCompteur.GetValueOrDefault(keyValuePair.Key) + " appels)" + keyValuePair.Value + " ms");
                }

                return builder.ToString();
            }
        }
    }

    /// <summary>
    ///     Permet d'exporter les appels des méthodes
    /// </summary>
    /// <returns>Les appels</returns>
    public static string ExportAppelMethode()
    {
        lock (_LockAppelMethode)
        {
            StringBuilder builder = new();
            foreach (var keyValuePair in _AppelMethodeCompteur.OrderByDescending(p => p.Value))
            {
                builder.AppendLine(keyValuePair.Key + " : " + keyValuePair.Value);
            }

            return builder.ToString();
        }
    }

    /// <summary>
    ///     Réinitialiser les prises de temps
    /// </summary>
    public static void ReInitialiser()
    {
        // Running chronometers are left in place, so an Arreter after this still records its
        // duration.
        lock (_LockDurees) { _Durees.Clear(); }

        lock (_LockAppelMethode) { _AppelMethodeCompteur.Clear(); }
    }
}
