/*
 * Wraps one version string, which is set by the constructor and cannot change afterward.
 */
namespace MyUpdater.BI.Classes;

public struct LastVersion
{
	public readonly string Version { get; }

	public LastVersion(string version) => Version = version;
}
