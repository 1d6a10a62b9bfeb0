using MyGlobal.FW.Helper;
using System;
using System.Diagnostics;

namespace MyInstaller.Interface.Helpers;

/// <summary>
/// Cette classe permet de gérer les process liés au produit
/// </summary>
public static class ProcessTelbeZaHelper
{
    /// <summary>
    /// Permet de savoir si le process est un process du produit, sans le system : : Probablement le résultant d'un bug dans le system
    /// </summary>
    public static bool IsNonProcessSystem32(this Process process)
    {
        // Returns null when the main module name cannot be read; the 1024 is passed as the name
        // buffer size.
        var mainModuleFileName = ProcessHelper.GetMainModuleFileName(process, 1024);
        // A null name counts as not a product process. The system identifier is matched anywhere
        // in the path, ignoring case.
        return mainModuleFileName != null && !mainModuleFileName.Contains(ProcessConst.SystemIdentifier, StringComparison.OrdinalIgnoreCase);
    }
}
