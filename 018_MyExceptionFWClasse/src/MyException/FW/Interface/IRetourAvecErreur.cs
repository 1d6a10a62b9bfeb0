namespace MyException.FW.Interface
{
    /// <summary>
    /// Result of an operation: success, cancellation and the error to show.
    /// </summary>
    public interface IRetourAvecErreur
    {
        bool IsOperationReussie { get; }

        bool IsAnnuled { get; }

        string MessageErreur { get; }

        string DetailErreur { get; }

        bool IsException { get; }

        string PileAppel { get; }
    }

    /// <summary>
    /// Result carrying a value.
    /// </summary>
    public interface IRetourAvecErreur<out T> : IRetourAvecErreur
    {
        T Retour { get; }
    }

    /// <summary>
    /// The three states of RetourAvecErreurEtWarning.
    /// </summary>
    public enum EnumRetour
    {
        OperationReussie,
        Warning,
        Erreur
    }
}
