namespace VallaRix.FW.Classe
{
    /// <summary>
    /// Internal error: a state the code should never reach.
    /// </summary>
    public class InterneException : Exception
    {
        public InterneException(string message) : base(message)
        {
        }
    }
}
