// Stand-in for the Windows registry (Microsoft.Win32 Registry, RegistryKey and their enums), which
// Linux lacks: keys and values are kept in the file registry.txt of the stand-in folder
// (WindowsStandIn), one line per key ("<view>:<hive>\<path>") or per value (key, tab, value name,
// tab, kind, tab, data). Names compare ignoring case, the 32 and 64-bit views are apart. The file is
// read at each call, so the stand-in programs of programs/ may append to it. Called members only.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Microsoft.Win32;

public enum RegistryHive { ClassesRoot = int.MinValue, CurrentUser, LocalMachine, Users }

public enum RegistryView { Default = 0, Registry64 = 0x100, Registry32 = 0x200 }

public enum RegistryValueKind { Unknown = 0, String = 1, DWord = 4 }

public static class Registry
{
    public static readonly RegistryKey LocalMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default);
}

public sealed class RegistryKey : IDisposable
{
    private readonly string m_Chemin;

    private RegistryKey(string chemin) => m_Chemin = chemin;

    public string Name => m_Chemin[(m_Chemin.IndexOf(':') + 1)..];

    /// <summary>
    /// Only LocalMachine is named as Windows names it; other hives here drop the underscore, as in
    /// HKEY_CURRENTUSER, where Windows gives HKEY_CURRENT_USER.
    /// </summary>
    public static RegistryKey OpenBaseKey(RegistryHive hive, RegistryView view)
        => new((view == RegistryView.Registry32 || view == RegistryView.Default && !Environment.Is64BitProcess ? "32:" : "64:")
               + (hive == RegistryHive.LocalMachine ? "HKEY_LOCAL_MACHINE" : "HKEY_" + hive.ToString().ToUpperInvariant()));

    /// <summary>
    /// writable is ignored: every key returned here accepts SetValue and deletes, whereas Windows
    /// throws UnauthorizedAccessException on a key opened read-only.
    /// </summary>
    public RegistryKey OpenSubKey(string name, bool writable = false)
        => Lire().Any(l => EstDans(l[0], Sous(name))) ? new RegistryKey(Sous(name)) : null;

    public RegistryKey CreateSubKey(string name)
    {
        List<string[]> lignes = Lire();
        if (!lignes.Any(l => EstDans(l[0], Sous(name))))
        {
            lignes.Add([Sous(name)]);
            Ecrire(lignes);
        }

        return new RegistryKey(Sous(name));
    }

    public object GetValue(string name)
    {
        string[] ligne = Lire().LastOrDefault(l => EstValeur(l, name));
        return ligne == null ? null : ligne[2] == nameof(RegistryValueKind.DWord) ? int.Parse(ligne[3], CultureInfo.InvariantCulture) : ligne[3];
    }

    public void SetValue(string name, object value) => SetValue(name, value, value is int ? RegistryValueKind.DWord : RegistryValueKind.String);

    public void SetValue(string name, object value, RegistryValueKind valueKind)
    {
        List<string[]> lignes = Lire();
        lignes.RemoveAll(l => EstValeur(l, name));
        lignes.Add([m_Chemin, name ?? string.Empty, valueKind.ToString(), Convert.ToString(value, CultureInfo.InvariantCulture)]);
        Ecrire(lignes);
    }

    public void DeleteValue(string name, bool throwOnMissingValue)
    {
        List<string[]> lignes = Lire();
        if (lignes.RemoveAll(l => EstValeur(l, name)) == 0 && throwOnMissingValue) throw new ArgumentException("No value " + name);
        Ecrire(lignes);
    }

    public void DeleteSubKey(string subkey, bool throwOnMissingSubKey)
    {
        List<string[]> lignes = Lire();
        string chemin = Sous(subkey);
        if (lignes.Any(l => l[0].StartsWith(chemin + "\\", StringComparison.OrdinalIgnoreCase))) throw new InvalidOperationException("Registry key has subkeys: " + chemin);
        if (lignes.RemoveAll(l => EstDans(l[0], chemin)) == 0 && throwOnMissingSubKey) throw new ArgumentException("No key " + chemin);
        Ecrire(lignes);
    }

    /// <summary>
    /// A missing subkey is passed over silently here, whereas .NET throws an ArgumentException.
    /// </summary>
    public void DeleteSubKeyTree(string subkey)
    {
        List<string[]> lignes = Lire();
        lignes.RemoveAll(l => EstDans(l[0], Sous(subkey)));
        Ecrire(lignes);
    }

    /// <summary>
    /// Nothing is released, so the key stays usable after Dispose; .NET throws
    /// ObjectDisposedException instead.
    /// </summary>
    public void Dispose()
    {
    }

    private string Sous(string name) => m_Chemin + "\\" + name.Trim('\\');

    private bool EstValeur(string[] ligne, string name) => ligne.Length == 4 && string.Equals(ligne[0], m_Chemin, StringComparison.OrdinalIgnoreCase) && string.Equals(ligne[1], name ?? string.Empty, StringComparison.OrdinalIgnoreCase);

    private static bool EstDans(string cle, string chemin) => string.Equals(cle, chemin, StringComparison.OrdinalIgnoreCase) || cle.StartsWith(chemin + "\\", StringComparison.OrdinalIgnoreCase);

    private static string Fichier => Stubs.Windows.WindowsStandIn.Chemin("registry.txt");

    private static List<string[]> Lire() => File.Exists(Fichier) ? File.ReadAllLines(Fichier).Where(l => l.Length > 0).Select(l => l.Split('\t')).ToList() : [];

    private static void Ecrire(List<string[]> lignes) => File.WriteAllLines(Fichier, lignes.Select(l => string.Join('\t', l)));
}
