/*
 * Wraps one full-name string in a value type that cannot be reassigned.
 */
namespace MyUpdater.BI.Classes;

public struct Dependance
{
    public readonly string NomComplet;
    public Dependance(string nomComplet)
    {
        NomComplet = nomComplet;
    }
}
