// Stand-in helper (not Windows code): the one folder holding the state of the Windows stand-ins of
// this folder (registry.txt, iis.json, wmi.json, services/). It is <AppData root>/Windows, the AppData
// root being MYUPDATER_APPDATA when set (MyGlobal.FW.Helper.AppDataHelper), so tests isolate it by
// that variable. The programs in stubs/Windows/programs (sc.exe, msiexec.exe, dism.exe) use the same
// folder; they are found when that folder is on PATH.
using System.IO;
using MyGlobal.FW.Helper;

namespace Stubs.Windows;

internal static class WindowsStandIn
{
    internal static string Chemin(string nom)
    {
        string racine = Path.Combine(AppDataHelper.GetCheminAppDataMachineRacine(), "Windows");
        Directory.CreateDirectory(racine);
        return Path.Combine(racine, nom);
    }
}
