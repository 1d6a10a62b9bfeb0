/*
 * Holds a dictionary keyed by EnumEdition, a list of ProductInstaller objects and a per-edition
 * grouping of such lists; the constructor starts each collection empty.
 */
using VallaRix.FW.Helper;
using MyUpdater.BI.MyEnum;
using System;
using System.Collections.Generic;

internal sealed partial class EditionCatalog
{
    private readonly Dictionary<EnumEdition, string> ds;
    private readonly List<ProductInstaller> dt;
    private readonly Dictionary<EnumEdition, List<ProductInstaller>> du = new Dictionary<EnumEdition, List<ProductInstaller>>();

    public EditionCatalog(Dictionary<EnumEdition, string> repertoireInstallationParEdtion)
    {
        ds = new Dictionary<EnumEdition, string>();
        // Each key/value pair of the argument is passed to dv in turn, and the argument dictionary
        // itself is never stored.
        EnumerableHelper.ForEach(repertoireInstallationParEdtion, new Action<KeyValuePair<EnumEdition, string>>(dv));
        dt = new List<ProductInstaller>();
    }
}
