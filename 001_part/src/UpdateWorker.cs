/*
 * Runs a background loop that, every six hours until the host stops it, starts an update pass
 * without awaiting it. Each pass pings the updater service with retries, then updates the updater
 * itself. Only on the first successful update since startup does it compare product versions
 * against the reference. A failure at any step is written to the journal.
 */
using MyException.FW.Classe;
using MyException.FW.Helper;
using MyException.FW.Interface;
using MyGlobal.FW.Helper;
using MyTranslation.FW;
using MyUpdaterService.Engine;
using System;
using System.Threading;
using System.Threading.Tasks;

public sealed partial class UpdateWorker : Microsoft.Extensions.Hosting.BackgroundService
{
    #region Constructeurs - Destructeurs - Clone

    /// <summary>
    /// The injected logger is discarded; errors go through Journal instead.
    /// </summary>
    public UpdateWorker(Microsoft.Extensions.Logging.ILogger<UpdateWorker> _)
        : base()
    { }

    #endregion

    #region Méthodes publiques

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        while (!stoppingToken.IsCancellationRequested)
        {
            // The pass is not awaited, so a pass longer than six hours can overlap the next one.
            _ = System.Threading.Tasks.Task.Run(MiseAJourUpdaterWPF, stoppingToken);
            await System.Threading.Tasks.Task.Delay(21600000, stoppingToken); //21600000 == 6H
        }
    }

    #endregion

    #region Méthodes privées

    private async Task MiseAJourUpdaterWPF()
    {
        RetourAvecErreur<string> retourPing = RetryRetourAvecErreurHelper.RetryRetourAvecErreur(UpdaterServiceEngine.Ping, 4000, 5);
        if (retourPing.IsOperationReussie)
        {
            IRetourAvecErreur retourUpdaterUpdate = (await UpdaterServiceEngine.UpdateUpdater(string.Empty, string.Empty));
            if (retourUpdaterUpdate.IsOperationReussie)
            {
                // The flag stays true until an update succeeds, so if the first pass fails, the
                // version comparison is tried again on a later pass.
                if (m_IsDemarrage)
                {
                    m_IsDemarrage = false;
                    var retourAStarter = (await UpdaterServiceEngine.RecupererProduitsComparerVersionsUpdaterReferent());
                    if (!retourAStarter.IsOperationReussie)
                        Journal.EcrireErreur(string.Format(Traduction.rs_ErreurProduiteLorsDeLaMiseAJourTelbeZa, retourAStarter.MessageErreur));
                }
            }
            else
                Journal.EcrireErreur(string.Format(Traduction.rs_ErreurProduiteLorsDeLaMiseAJourUpdater, retourUpdaterUpdate.MessageErreur));
        }
        else
            Journal.EcrireErreur(string.Format(Traduction.rs_ImpossibleJoindreServiceMajTelbeZaPlusieursTentativesAvecErreur, retourPing.MessageErreur));
    }

    #endregion

    #region Attributs privés

    private bool m_IsDemarrage = true;

    #endregion
}
