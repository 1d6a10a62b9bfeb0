// Stand-in for WMI queries (System.Management: ManagementObjectSearcher, SelectQuery,
// ManagementBaseObject), which Linux lacks: the instances of a WMI class are read from the file
// wmi.json of the stand-in folder (WindowsStandIn), {"<class>": [{"<property>": "<value>"}]}; a class
// absent from the file has no instance. Called members only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace System.Management;

public sealed class SelectQuery
{
    public SelectQuery(string queryString) => QueryString = queryString;

    public string QueryString { get; }
}

public sealed class ManagementObjectSearcher : IDisposable
{
    private readonly SelectQuery m_Requete;

    public ManagementObjectSearcher(SelectQuery query) => m_Requete = query;

    /// <summary>
    /// The class is the word after FROM in the query.
    /// </summary>
    public IEnumerable<ManagementBaseObject> Get()
    {
        string fichier = Stubs.Windows.WindowsStandIn.Chemin("wmi.json");
        string classe = m_Requete.QueryString.Split(' ', StringSplitOptions.RemoveEmptyEntries).SkipWhile(m => !m.Equals("FROM", StringComparison.OrdinalIgnoreCase)).Skip(1).FirstOrDefault() ?? string.Empty;
        Dictionary<string, List<Dictionary<string, string>>> instances = File.Exists(fichier)
            ? JsonSerializer.Deserialize<Dictionary<string, List<Dictionary<string, string>>>>(File.ReadAllText(fichier))
            : [];
        return instances.TryGetValue(classe, out List<Dictionary<string, string>> liste) ? liste.Select(p => new ManagementBaseObject(p)).ToList() : [];
    }

    public void Dispose()
    {
    }
}

public sealed class ManagementBaseObject
{
    private readonly Dictionary<string, string> m_Proprietes;

    internal ManagementBaseObject(Dictionary<string, string> proprietes) => m_Proprietes = proprietes;

    public object this[string propertyName] => m_Proprietes.GetValueOrDefault(propertyName);
}
