// Stand-in for IIS configuration (Microsoft.Web.Administration: ServerManager, sites, applications,
// bindings, application pools), which Linux lacks and NuGet does not serve: the sites and pools are
// kept in the file iis.json of the stand-in folder (WindowsStandIn). A ServerManager reads the file
// when made and writes it on CommitChanges; Start and Stop of a site or pool write their state at
// once, as IIS does. Called members only.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Microsoft.Web.Administration;

public enum ObjectState { Starting = 0, Started = 1, Stopping = 2, Stopped = 3, Unknown = 4 }

public enum ManagedPipelineMode { Integrated = 0, Classic = 1 }

public enum ProcessModelIdentityType { LocalSystem = 0, LocalService = 1, NetworkService = 2, SpecificUser = 3, ApplicationPoolIdentity = 4 }

public sealed class ServerManager : System.IDisposable
{
    private static string Fichier => Stubs.Windows.WindowsStandIn.Chemin("iis.json");

    public ServerManager()
    {
        if (File.Exists(Fichier))
        {
            Configuration lue = JsonSerializer.Deserialize<Configuration>(File.ReadAllText(Fichier));
            Sites = lue.Sites;
            ApplicationPools = lue.ApplicationPools;
        }

        Sites.Gestionnaire = ApplicationPools.Gestionnaire = this;
        ApplicationPools.ForEach(p => p.Gestionnaire = this);
        Sites.ForEach(s => s.Gestionnaire = this);
    }

    public SiteCollection Sites { get; set; } = [];

    public ApplicationPoolCollection ApplicationPools { get; set; } = [];

    public void CommitChanges() => File.WriteAllText(Fichier, JsonSerializer.Serialize(new Configuration { Sites = Sites, ApplicationPools = ApplicationPools }));

    public void Dispose()
    {
    }

    private sealed class Configuration
    {
        public SiteCollection Sites { get; set; }

        public ApplicationPoolCollection ApplicationPools { get; set; }
    }
}

public sealed class SiteCollection : List<Site>
{
    internal ServerManager Gestionnaire;

    public Site Add(string name, string bindingProtocol, string bindingInformation, string physicalPath)
    {
        Site site = new() { Name = name, Gestionnaire = Gestionnaire, Bindings = [new Binding { Protocol = bindingProtocol, BindingInformation = bindingInformation }] };
        site.Applications.Add("/", physicalPath);
        Add(site);
        return site;
    }
}

public sealed class Site
{
    internal ServerManager Gestionnaire;

    public string Name { get; set; }

    public ObjectState State { get; set; } = ObjectState.Started;

    public BindingCollection Bindings { get; set; } = [];

    public ApplicationCollection Applications { get; set; } = [];

    public ApplicationDefaults ApplicationDefaults { get; set; } = new();

    public ObjectState Start() => Etat(ObjectState.Started);

    public ObjectState Stop() => Etat(ObjectState.Stopped);

    /// <summary>
    /// Calling CommitChanges here also saves every other pending change of the ServerManager, which
    /// the real Start and Stop of a site do not do.
    /// </summary>
    private ObjectState Etat(ObjectState etat)
    {
        State = etat;
        Gestionnaire.CommitChanges();
        return etat;
    }
}

public sealed class ApplicationDefaults
{
    public string ApplicationPoolName { get; set; }
}

public sealed class ApplicationCollection : List<Application>
{
    public Application Add(string path, string physicalPath)
    {
        Application application = new() { Path = path, VirtualDirectories = [new VirtualDirectory { Path = "/", PhysicalPath = physicalPath }] };
        Add(application);
        return application;
    }
}

public sealed class Application
{
    public string Path { get; set; }

    public string ApplicationPoolName { get; set; }

    public List<VirtualDirectory> VirtualDirectories { get; set; } = [];
}

public sealed class VirtualDirectory
{
    public string Path { get; set; }

    public string PhysicalPath { get; set; }
}

public sealed class BindingCollection : List<Binding>
{
}

/// <summary>
/// BindingInformation is "address:port:host", "*" standing for any address.
/// </summary>
public sealed class Binding
{
    public string Protocol { get; set; }

    public string BindingInformation { get; set; }

    [JsonIgnore]
    public string Host => BindingInformation.Split(':')[2];

    [JsonIgnore]
    public IPEndPoint EndPoint
        => new(BindingInformation.Split(':')[0] is "*" or "" ? IPAddress.Any : IPAddress.Parse(BindingInformation.Split(':')[0]), int.Parse(BindingInformation.Split(':')[1]));
}

public sealed class ApplicationPoolCollection : List<ApplicationPool>
{
    internal ServerManager Gestionnaire;

    /// <summary>
    /// A new pool here has ManagedRuntimeVersion null and IdentityType LocalSystem, the enum's
    /// zero, whereas IIS fills new pools from its defaults, ApplicationPoolIdentity among them.
    /// </summary>
    public ApplicationPool Add(string name)
    {
        ApplicationPool pool = new() { Name = name, Gestionnaire = Gestionnaire };
        Add(pool);
        return pool;
    }
}

public sealed class ApplicationPool
{
    internal ServerManager Gestionnaire;

    public string Name { get; set; }

    public ObjectState State { get; set; } = ObjectState.Started;

    public string ManagedRuntimeVersion { get; set; }

    public bool Enable32BitAppOnWin64 { get; set; }

    public ManagedPipelineMode ManagedPipelineMode { get; set; }

    public ProcessModel ProcessModel { get; set; } = new();

    public ObjectState Start() => Etat(ObjectState.Started);

    public ObjectState Stop() => Etat(ObjectState.Stopped);

    private ObjectState Etat(ObjectState etat)
    {
        State = etat;
        Gestionnaire.CommitChanges();
        return etat;
    }
}

public sealed class ProcessModel
{
    public ProcessModelIdentityType IdentityType { get; set; }
}
