using System;
using System.Collections.Generic;
using MyUpdater.BI.MyEnum;

namespace MyInstaller.Engine.Helper;

/// <summary>
/// This record is designed to initialize global variable.
/// </summary>
/// <param name="ProduitsInstalled">List of MyProduits availables.</param>
/// <param name="Platform">32 or 64 bits</param>
/// <param name="OfficePlatform">32 or 64 bits</param>
/// <param name="CheminRepertoireInstallationProduit">Path to directory Demat</param>
/// <param name="PathCenter">Path to folder Center Data</param>
/// <param name="ServiceLogin">Login read in MyServices</param>
/// <param name="ServerPlatform">Platform MyServer</param>
public sealed record RetourPrimoInstall(List<(bool, EnumProduitManager, string, string, Version)> ProduitsInstalled, EnumPlatform Platform, EnumPlatform OfficePlatform, string CheminRepertoireInstallationProduit, string PathCenter, string ServiceLogin, EnumPlatform ServerPlatform);
