namespace MyGlobal.FW;

public static class Editeur
{
    /// <summary>
    /// Version du programme : celle de son assembly.
    /// </summary>
    public static Version Version { get; } = typeof(Editeur).Assembly.GetName().Version;
}
