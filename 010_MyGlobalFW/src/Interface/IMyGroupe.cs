/*
 * Interfaces for a composite tree in which each item exposes its parent group and each group
 * exposes its children as a list. The generic forms tie the item type C, group type G and list
 * type L together so Parent and Liste are strongly typed. The non-generic bases give untyped
 * access through the same members.
 */
using VallaRix.FW.Interface;
using System.Collections;

namespace MyGlobal.FW.Interface;

public interface IMyIndex<out T> : IMyKeyedItem<T>
{
    T Element { get; }
    int Index{ get; }
}

public interface IMyComposite
{
    IMyGroupe? Parent { get; }
}


public interface IMyComposite<C, out G, L> : IMyComposite
        where C : class, IMyComposite<C, G, L>
        where G : class, IMyGroupe<C, G, L>
        where L : class, IReadOnlyList<C>
{
    new G? Parent { get; }
}

public interface IMyCompositeAvecSetParent<C, G, L> : IMyComposite<C, G, L>
    where C : class, IMyComposite<C, G, L>
    where G : class, IMyGroupe<C, G, L>
    where L : class, IReadOnlyList<C>
{
    void SetParent(G parent);
}

public interface IMyGroupe : IMyComposite
{
    IList Liste { get; }
}

public interface IMyGroupe<C, out G, L> : IMyComposite<C, G, L>, IMyGroupe, IReadOnlyCollection<C>
    where C : class, IMyComposite<C, G, L>
    where G : class, IMyGroupe<C, G, L>
    where L : class, IReadOnlyList<C>
{
    new L Liste { get; }

    IEnumerable<C> Enumerer();
}
