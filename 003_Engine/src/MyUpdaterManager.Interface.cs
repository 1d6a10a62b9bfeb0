using Grpc.Core;
using MyGlobal.FW.Classe;

namespace MyUpdaterManager.Interface.Helper
{
    /// <summary>
    /// Écrit les messages de progression sur le flux du client abonné, un à la fois et dans l'ordre d'arrivée : gRPC interdit deux écritures simultanées sur un flux.
    /// </summary>
    public sealed class CallBackWriter<T>(IServerStreamWriter<T> flux)
    {
        private readonly SemaphoreQueue _verrou = new(1, 1);

        public async Task WriteCallback(T message)
        {
            await _verrou.WaitAsync();
            try
            {
                await flux.WriteAsync(message);
            }
            finally
            {
                _verrou.Release();
            }
        }
    }
}

namespace MyUpdaterManager.Interface.Enum
{
    /// <summary>
    /// Étape envoyée au manager par son nom (ToString).
    /// </summary>
    public enum EnumEtapeInstallation
    {
        Installation,
        Called,
        Telechargement,
        Desinstallation
    }
}
