/*
 * Keeps per-type counts of object lifetimes for diagnostics. EspionGC is created only while
 * diagnostics are active. It adds one to its owner's type count when built and one to the
 * destruction count when finalised, so an owner that keeps it in a field has both counted.
 * InstanceCompteurDisposable holds the same pair of tables with public methods that callers feed
 * directly. Both export sorted text reports and can be reset.
 */
using MyGlobal.FW.Helper;
using System.Text;

// ReSharper disable PrivateFieldCanBeConvertedToLocalVariable
namespace MyGlobal.FW.Diagnostics;

// Défini pour chaque type une classe de diagnostic qui se contentera d'incrémenter deux compteurs lors
// de la construction et dela destruction du type associé
public sealed class EspionGC
{
    /// <summary>
    /// Captured at construction so the finaliser can still report the type after the owner is gone.
    /// </summary>
    private readonly Type _Type;

    /// <summary>
    /// Private, so every instance comes from Creer, which checks the diagnostic switch first.
    /// </summary>
    private EspionGC(object owner)
    {
        _Type = owner.GetType();
        InstanceCompteurGC.AjouterConstruction(_Type);
    }

    /// <summary>
    /// Runs on the finaliser thread when the garbage collector chooses. Destruction counts
    /// therefore lag until a collection and finalisation pass has happened.
    /// </summary>
    ~EspionGC() => InstanceCompteurGC.AjouterDestruction(_Type);

    /// <summary>
    /// Returns null when diagnostics are off, so nothing is counted and callers must accept a null
    /// spy.
    /// </summary>
    public static EspionGC? Creer(object owner) => Diagnostics.IsActif ? new(owner) : null;
}

public sealed class EspionDisposable<T> : IDisposable where T : IDisposable
{
    private readonly string _Tag;

    /// <summary>
    /// Dispose forwards straight to this object and records nothing.
    /// </summary>
    public T Disposable { get; }

    public EspionDisposable(T owner, string tag)
    {
        _Tag = tag;

        Disposable = owner;
    }

    public void Dispose() => Disposable.Dispose();
}

public static class InstanceCompteurGC
{
    /// <summary>
    /// Separate locks let constructions and destructions be counted concurrently. Methods that need
    /// both take the construction lock first, then the destruction lock.
    /// </summary>
    private static readonly object _LockConstruction = new();
    private static readonly object _LockDestruction = new();

    private static readonly Dictionary<Type, int> _ConstructionCompteur = new();
    private static readonly Dictionary<Type, int> _DestructionCompteur = new();

    internal static void AjouterConstruction(Type type)
    {
        lock (_LockConstruction)
        {
            // The first sighting of a type stores 1; later sightings increment in place.
            if (_ConstructionCompteur.ContainsKey(type))
            {
                _ConstructionCompteur[type]++;
                return;
            }

            _ConstructionCompteur.Add(type, 1);
        }
    }

    internal static void AjouterDestruction(Type type)
    {
        lock (_LockDestruction)
        {
            if (_DestructionCompteur.ContainsKey(type))
            {
                _DestructionCompteur[type]++;
                return;
            }

            _DestructionCompteur.Add(type, 1);
        }
    }

    /// <summary>
    /// Called with the matching lock already held. Writes one "type : count" line per type, from
    /// highest to lowest count.
    /// </summary>
    private static string Export(Dictionary<Type, int> dictionnaire)
    {
        var b = new StringBuilder();

        foreach (var item in dictionnaire.OrderByDescending(p => p.Value))
        {
            b.AppendLine(item.Key + " : " + item.Value);
        }

        return b.ToString();
    }

    public static string ExportConstruction()
    {
        lock (_LockConstruction)
        {
            return Export(_ConstructionCompteur);
        }
    }

    public static string ExportDestruction()
    {
        lock (_LockDestruction)
        {
            return Export(_DestructionCompteur);
        }
    }

    /// <summary>
    /// Subtracts destructions from constructions per type: 10 built and 7 finalised reports 3. Only
    /// types constructed since the last reset appear.
    /// </summary>
    public static string ExportInstanceEnCours()
    {
        lock (_LockConstruction)
        {
            lock (_LockDestruction)
            {
                var dictionnaire = new Dictionary<Type, int>();

                foreach (var kvp in _ConstructionCompteur)
                {
                    if (_DestructionCompteur.TryGetValue(kvp.Key, out var value))
                    {
                        dictionnaire.Add(kvp.Key, kvp.Value - value);
                    }
                    else
                    {
                        dictionnaire.Add(kvp.Key, kvp.Value);
                    }
                }

                return Export(dictionnaire);
            }
        }
    }

    /// <summary>
    /// Clears each table under its own lock. Example: if 1 object is built after a reset and 3
    /// older ones of that type are finalised, ExportInstanceEnCours reports -2.
    /// </summary>
    public static void ReInitialiser()
    {
        lock (_LockConstruction)
        {
            _ConstructionCompteur.Clear();
        }

        lock (_LockDestruction)
        {
            _DestructionCompteur.Clear();
        }
    }
}

/// <summary>
/// Same counters and reports as InstanceCompteurGC, kept in separate tables, with public recording
/// methods.
/// </summary>
public static class InstanceCompteurDisposable
{
    private static readonly object _LockConstruction = new();
    private static readonly object _LockDestruction = new();

    private static readonly Dictionary<Type, int> _ConstructionCompteur = new();
    private static readonly Dictionary<Type, int> _DestructionCompteur = new();

    public static void AjouterConstruction(Type type)
    {
        lock (_LockConstruction)
        {
            if (_ConstructionCompteur.ContainsKey(type))
            {
                _ConstructionCompteur[type]++;
                return;
            }

            _ConstructionCompteur.Add(type, 1);
        }
    }

    public static void AjouterDestruction(Type type)
    {
        lock (_LockDestruction)
        {
            if (_DestructionCompteur.ContainsKey(type))
            {
                _DestructionCompteur[type]++;
                return;
            }

            _DestructionCompteur.Add(type, 1);
        }
    }

    private static string Export(Dictionary<Type, int> dictionnaire)
    {
        var b = new StringBuilder();

        foreach (var item in dictionnaire.OrderByDescending(p => p.Value))
        {
            b.AppendLine(item.Key + " : " + item.Value);
        }

        return b.ToString();
    }

    public static string ExportConstruction()
    {
        lock (_LockConstruction)
        {
            return Export(_ConstructionCompteur);
        }
    }

    public static string ExportDestruction()
    {
        lock (_LockDestruction)
        {
            return Export(_DestructionCompteur);
        }
    }

    public static string ExportInstanceEnCours()
    {
        lock (_LockConstruction)
        {
            lock (_LockDestruction)
            {
                var dictionnaire = new Dictionary<Type, int>();

                foreach (var kvp in _ConstructionCompteur)
                {
                    if (_DestructionCompteur.TryGetValue(kvp.Key, out var value))
                    {
                        dictionnaire.Add(kvp.Key, kvp.Value - value);
                    }
                    else
                    {
                        dictionnaire.Add(kvp.Key, kvp.Value);
                    }
                }

                return Export(dictionnaire);
            }
        }
    }

    public static void ReInitialiser()
    {
        lock (_LockConstruction)
        {
            _ConstructionCompteur.Clear();
        }

        lock (_LockDestruction)
        {
            _DestructionCompteur.Clear();
        }
    }
}
