using MyInstaller.Interface;

namespace MyInstaller.Engine.Helper;

/// <summary>
/// Fabrique du moteur d'installation
/// </summary>
public static class InterneFabrique
{
    public static IInstaller Fabriquer_Installeur() => new Installer();
}
