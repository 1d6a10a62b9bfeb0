using MyException.FW.Classe;
using MyException.FW.Interface;
using MyUpdaterService.RPC.Client;

namespace MyUpdaterService.Engine.Managers;

public static class ReferentVerifier
{
    /// <summary>
    /// Demande à l'updater hote:port s'il accepte ce service comme client (identifiant du service et hôte vérifié).
    /// </summary>
    public static RetourAvecErreur ValidateConnexionReferrent(string hote, int port)
    {
        var configReferent = UpdaterServiceEngine.GetConfigReferent();
        if (!configReferent.TryGetRetour(out var configReferentSuccess))
        {
            return configReferent.ToRetourAvecErreur();
        }

        using var client = new UpdaterServiceClient(() => (hote, port, true));
        return client.VerifierReferent(configReferentSuccess.IdServiceUpdater, hote);
    }
}
