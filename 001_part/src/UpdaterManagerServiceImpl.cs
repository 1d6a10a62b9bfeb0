/*
 * Exposes the updater's operations as a gRPC service. Each override turns the protobuf request
 * into engine types and calls UpdaterServiceEngine, IISHelper, RegistryHelper or an updater API
 * client, then converts the result back into a protobuf response. Most handlers report failure the
 * same way: a RetourAvecErreur with no usable result goes into the response's Erreur field, and a
 * thrown exception is logged with EcrireException and also returned as Erreur, so the RPC itself
 * completes normally. Abonner is long-lived: it hands the caller's stream to UpdaterCallbackHelper
 * and keeps it open until the client cancels, so callbacks can be pushed while other calls run.
 */
using Grpc.Core;
using MyException.FW.Classe;
using MyInstaller.Engine.Helper;
using TelbeZa.RPC;
using MyUpdater.BI.Classes;
using MyUpdater.BI.MyEnum;
using MyUpdaterManager.Interface.Converters;
using MyUpdaterService.Engine;
using MyUpdaterService.Engine.Helpers;
using MyUpdaterService.Engine.Managers;
using VallaRix.FW.Classe;
using System.Threading;
using Microsoft.Win32;
using MyUpdaterAPI.Interface;
using MyGlobal.FW.Helper;
using Google.Protobuf.Collections;

/// <summary>
/// Holds no fields, so every handler is stateless here; any shared state lives in the static engine
/// and helper classes it calls.
/// </summary>
internal sealed class UpdaterManagerServiceImpl(
    ) : UpdaterManagerService.UpdaterManagerServiceBase
{
    /// <summary>
    /// Server-streaming subscription that never writes by itself. The stream is handed to
    /// UpdaterCallbackHelper, which can write to it only while this method has not yet returned.
    /// </summary>
    public override async Task Abonner(Empty request, IServerStreamWriter<CallbackResponse> responseStream, ServerCallContext context)
    {
        try
        {

            // Registers this client's stream so that later engine events can be sent to it as
            // CallbackResponse messages.
            UpdaterCallbackHelper.Callback_Initialisation(responseStream);

            // Keeps the RPC open. The stream stays usable only until the handler returns, so
            // waiting on the call's token ties the callback lifetime to the client's connection.
            await TaskHelpers.WaitUntilCancelled(context.CancellationToken);

            // Runs after the client cancels, so the helper stops writing to a stream whose call
            // has ended.
            UpdaterCallbackHelper.Callback_Desinitialisation();
        }
        catch (Exception ex)
        {
            Journal.EcrireException(ex);
        }
    }

    public override Task<ProduitsInstalledResponse> GetProduitsInstalled(Empty request, ServerCallContext context)
    {
        try
        {
            RetourAvecErreur<ProduitInstalledListe?> produitInstalledListe = UpdaterServiceEngine.InterneGetProduitInstalled(null);

            // If the engine returned an error, only that error is sent back; otherwise the whole
            // installed list is converted by its own ToProto.
            if (!produitInstalledListe.TryGetRetour(out ProduitInstalledListe? prods))
            {
                return Task.FromResult(new ProduitsInstalledResponse
                {
                    Erreur = produitInstalledListe.ToProto()
                });
            }

            return Task.FromResult(prods.ToProto());
        }
        catch (Exception ex)
        {
            ex.EcrireException();
            return Task.FromResult(new ProduitsInstalledResponse { Erreur = new RetourAvecErreur(ex).ToProto() });
        }
    }

    public override async Task<RetourInstallationResponse> Add(AddRequest request, ServerCallContext context)
    {
        try
        {
            var products = new List<ProduitDemanded>();
            // Platform and PinIconToDesktop are request-level values, so every requested product
            // gets the same two settings; only the product identifier differs between entries.
            products.AddRange(request.Products.Select(x => new ProduitDemanded(x.IdentifiantProduitToEnum(), request.Platform.ToEnum(), request.PinIconToDesktop)));


            // An empty or non-numeric CenterSitePort becomes 0, and the steps below treat 0 as "no
            // port requested"; for example "8080" gives 8080 and "" gives 0.
            if (!int.TryParse(request.CenterSitePort, out int port))
                port = 0;

            // Port resolution. If an IIS site already exists at CenterLocation, its current port
            // replaces any requested port. Otherwise, when no port was requested, the first free
            // port is used. Example: port "" with no existing site and free ports [8081, 8082]
            // gives 8081. If a lookup fails, the port keeps its earlier value, which may still be
            // 0.
            RetourAvecErreur<bool> ret1 = IISHelper.IsWebsiteExistsByPhysicalPath(request.CenterLocation);

            // A failed existence check counts the same as "no site" and falls through to the
            // free-port branch.
            if (ret1.TryGetRetour(out bool isCenter) && isCenter)
            {
                RetourAvecErreur<int> port2 = IISHelper.GetPortCenter(request.CenterLocation);
                if (port2.IsOperationReussie)
                    port = port2.Retour;
            }
            else if (port == 0)
            {
                RetourAvecErreur<List<int>> port2 = IISHelper.GetPortsCenterDisponible(request.CenterLocation);
                if (port2.TryGetRetour(out List<int>? ports) && ports.Count > 0)
                    port = ports.First();
            }

            //Recuperation ports dispo site center


            ProduitDemandedList ProduitDemandedListe = new ProduitDemandedList(products, request.Code, request.Edition.ToEdition(), new MyVersion(request.Version), request.InstallLocation, request.OnlyLocalFile, request.Force, request.CenterLocation, port, request.NoInstallIIS, request.ServerPlatform.ToEnum(), request.ServerSessionLogin, request.ServerSessionPassword, request.ServerPassword, request.BuilderPlatform.ToEnum());
            // The engine receives one ProduitDemandedList that combines the products with every
            // installation option from the request, including the resolved port.
            RetourAvecErreur<EnumRetourInstallation> ret = await UpdaterServiceEngine.Update(ProduitDemandedListe);
            if (!ret.TryGetRetour(out EnumRetourInstallation retour))
            {
                return new RetourInstallationResponse() { Erreur = ret.ToProto() };
            }

            // Only OK and NeedRestart have a protobuf equivalent. Any other value throws
            // InterneException, which the catch below logs and returns as Erreur.
            EnumRetourInstallationProto retourInstallation = retour switch
            {
                EnumRetourInstallation.OK => EnumRetourInstallationProto.Ok,
                EnumRetourInstallation.NeedRestart => EnumRetourInstallationProto.NeedRestart,
                _ => throw new InterneException("Retour installation non pris en charge")
            };

            return new RetourInstallationResponse() { ActionPostInstall = retourInstallation };
        }
        catch (Exception ex)
        {
            ex.EcrireException();

            return new RetourInstallationResponse() { Erreur = new RetourAvecErreur(ex).ToProto() };
        }
    }

    public override async Task<RetourInstallationResponse> Update(UpdateRequest request, ServerCallContext context)
    {
        try
        {
            // Updates the products that are already installed to the requested edition and
            // version, instead of taking an explicit product list; the result is mapped the same
            // way as in Add.
            RetourAvecErreur<EnumRetourInstallation> ret = await UpdaterServiceEngine.MettreAJourProductsInstalled(request.Edition.ToEdition(), new MyVersion(request.Version), request.Code, request.IsForce, request.IsOnlyLocalFile, false);
            if (!ret.TryGetRetour(out EnumRetourInstallation retour))
            {
                return new RetourInstallationResponse() { Erreur = ret.ToProto() };
            }

            EnumRetourInstallationProto retourInstallation = retour switch
            {
                EnumRetourInstallation.OK => EnumRetourInstallationProto.Ok,
                EnumRetourInstallation.NeedRestart => EnumRetourInstallationProto.NeedRestart,
                _ => throw new InterneException("Retour installation non pris en charge")
            };

            return new RetourInstallationResponse() { ActionPostInstall = retourInstallation };
        }
        catch (Exception ex)
        {
            ex.EcrireException();

            return new RetourInstallationResponse() { Erreur = new RetourAvecErreur(ex).ToProto() };
        }
    }

    public override async Task<RetourAvecErreurProto> Remove(RemoveRequest request, ServerCallContext context)
    {
        try
        {
            ProduitInstalledListe produitInstalledListe = UpdaterServiceEngine.GetProduitInstalledListe();

            // Each requested code is matched against the installed products by identifier. Codes
            // that are not installed are dropped by the Where, so a request naming no installed
            // product still calls Remove, with an empty list.
            List<ProduitInstalled> ret = request.Products
                .Select(code => produitInstalledListe.Produits.FirstOrDefault(x => x.EnumProduit.ToIdentifiantProduit() == code))
                .Where(x => x != null).ToList();

            return (await UpdaterServiceEngine.Remove(ret)).ToProto();
        }
        catch (Exception ex)
        {
            ex.EcrireException();

            return new RetourAvecErreur(ex).ToProto();
        }
    }

    public override Task<RetourBoolProto> IsUpdaterToUpdate(Empty request, ServerCallContext context)
    {
        try
        {
            return Task.FromResult(UpdaterServiceEngine.IsUpdaterToUpdate().ToProto());
        }
        catch (Exception ex)
        {
            ex.EcrireException();
            return Task.FromResult(new RetourAvecErreur<bool>(ex).ToProto());
        }
    }

    public override Task<Empty> CheckUpdater(CheckUpdaterRequest request, ServerCallContext context)
    {
        // Fire-and-forget: the updater update runs on the thread pool, and Empty is returned at
        // once. The client never sees the outcome, and an exception inside the task is only
        // logged, because nothing awaits it.
        _ = Task.Run(async () =>
        {
            try
            {
                _ = await UpdaterServiceEngine.UpdateUpdater(request.CodeManager, request.CodeService);
            }
            catch (Exception ex)
            {
                ex.EcrireException();
            }

        });


        return Task.FromResult(new Empty());
    }

    public override Task<PathExecutableProductResponse> GetPathExecutableProduct(PathExecutableProductRequest request, ServerCallContext context)
    {
        try
        {
            // The product code is converted to its enum; on success only the path is set,
            // otherwise only Erreur.
            RetourAvecErreur<string?> retour = UpdaterServiceEngine.GetPathExecutableProduct(request.Produit.IdentifiantProduitToEnum());

            if (retour.TryGetRetour(out string? path))
            {
                return Task.FromResult(new PathExecutableProductResponse() { PathExecutable = path });
            }

            return Task.FromResult(new PathExecutableProductResponse() { Erreur = retour.ToProto() });
        }
        catch (Exception ex)
        {
            ex.EcrireException();
            return Task.FromResult(new PathExecutableProductResponse() { Erreur = new RetourAvecErreur(ex).ToProto() });
        }
    }

    public override Task<RetourAvecErreurProto> RemoveInstall(Empty request, ServerCallContext context)
    {
        try
        {
            return Task.FromResult(UpdaterServiceEngine.RemoveInstall(false, true).ToProto());
        }
        catch (Exception ex)
        {
            ex.EcrireException();
            return Task.FromResult(new RetourAvecErreur(ex).ToProto());
        }
    }

    public override Task<RetourGetConfigReferentResponse> GetConfigReferent(Empty request, ServerCallContext context)
    {
        try
        {
            // Reads the current referent configuration; a failed read is sent back as Erreur, with
            // no ConfigReferent.
            RetourAvecErreur<ConfigReferent?> configReferent = UpdaterServiceEngine.GetConfigReferent();
            if (!configReferent.TryGetRetour(out ConfigReferent? config))
            {
                return Task.FromResult(new RetourGetConfigReferentResponse() { Erreur = configReferent.ToProto() });
            }

            return Task.FromResult(new RetourGetConfigReferentResponse() { ConfigReferent = config.ToProto() });
        }
        catch (Exception ex)
        {
            ex.EcrireException();
            return Task.FromResult(new RetourGetConfigReferentResponse() { Erreur = new RetourAvecErreur(ex).ToProto() });
        }
    }

    public override Task<UpdateConfigReferentResponse> UpdateConfigReferent(UpdateConfigReferentRequest request, ServerCallContext context)
    {
        try
        {
            // All values come from the nested ConfigReferent message, with Mode converted through
            // ToObject. If the client omits that message, the resulting exception ends in the
            // catch and comes back as Erreur.
            RetourAvecErreur<ConfigReferent?> configReferent = UpdaterServiceEngine.UpdateConfigReferent(request.ConfigReferent.Host, request.ConfigReferent.Port, request.ConfigReferent.Mode.ToObject(), request.ConfigReferent.ChannelCode, true);

            if (!configReferent.TryGetRetour(out ConfigReferent? newConfig))
            {
                return Task.FromResult(new UpdateConfigReferentResponse() { Erreur = configReferent.ToProto() });
            }

            // Returns the configuration as the engine stored it, not the values the client sent.
            return Task.FromResult(new UpdateConfigReferentResponse() { ConfigReferentUpdated = newConfig.ToProto() });
        }
        catch (Exception ex)
        {
            ex.EcrireException();
            return Task.FromResult(new UpdateConfigReferentResponse() { Erreur = new RetourAvecErreur(ex).ToProto() });
        }
    }

    public override Task<GetLastVersionResponse> GetLastVersion(GetLastVersionRequest request, ServerCallContext context)
    {
        try
        {
            // IsLastPublished is passed through, so the caller chooses which kind of latest
            // version the engine looks up for this product and edition.
            RetourAvecErreur<LastVersion> lastVersion = UpdaterServiceEngine.GetLastVersion(request.Produit.IdentifiantProduitToEnum(), request.Edition.ToEdition(), request.IsLastPublished);

            if (!lastVersion.TryGetRetour(out LastVersion version))
            {
                return Task.FromResult(new GetLastVersionResponse() { Erreur = lastVersion.ToProto() });
            }

            return Task.FromResult(new GetLastVersionResponse() { LastVersion = new LastVersionProto() { Version = version.Version } });
        }
        catch (Exception ex)
        {
            ex.EcrireException();
            return Task.FromResult(new GetLastVersionResponse() { Erreur = new RetourAvecErreur(ex).ToProto() });
        }
    }

    public override Task<GetCodeVersionResponse> GetCodeVersion(GetCodeVersionRequest request, ServerCallContext context)
    {
        try
        {
            // Each requested product becomes a Produit, with its version text parsed by MyVersion.
            // The engine's answer is a product list for the given Code, which is sent back below.
            RetourAvecErreur<List<Produit>?> produitListe = UpdaterServiceEngine.GetCodeVersion(request.Code, request.Products.Select(x => new Produit(x.Name.IdentifiantProduitToEnum(), new MyVersion(x.Version), x.Platform.ToEnum())).ToList());

            if (!produitListe.TryGetRetour(out List<Produit>? produits))
            {
                return Task.FromResult(new GetCodeVersionResponse() { Erreur = produitListe.ToProto() });
            }

            // The collection initializer adds every converted product into the repeated Products
            // field, so an empty engine list gives an empty but present Items message.
            return Task.FromResult(new GetCodeVersionResponse() { Items = new CodeVersionProducts() { Products = { produits.Select(x => new ProductProto() { Name = x.EnumProduit.ToIdentifiantProduit(), Platform = x.Platform.ToProto(), Version = x.Version }) } } });
        }
        catch (Exception ex)
        {
            ex.EcrireException();
            return Task.FromResult(new GetCodeVersionResponse() { Erreur = new RetourAvecErreur(ex).ToProto() });
        }
    }

    public override Task<GetPortCenterReponse> GetPortCenter(GetPortCenterRequest request, ServerCallContext context)
    {
        try
        {
            RetourAvecErreur<int> ret = IISHelper.GetPortCenter(request.CheminCenter);
            // Failure is checked with IsOperationReussie before Retour is read, so Retour is never
            // used when it holds no result.
            if (!ret.IsOperationReussie)
            {
                return Task.FromResult(new GetPortCenterReponse() { Erreur = ret.ToProto() });
            }


            // The protobuf field is a string, so the integer port is sent as text;
            // GetPortsCenterDisponible below does the same for each port.
            return Task.FromResult(new GetPortCenterReponse() { Port = ret.Retour.ToString() });
        }
        catch (Exception ex)
        {
            ex.EcrireException();
            return Task.FromResult(new GetPortCenterReponse() { Erreur = new RetourAvecErreur(ex).ToProto() }); ;
        }
    }

    public override Task<GetPortsCenterDisponibleReponse> GetPortsCenterDisponible(GetPortsCenterDisponibleRequest request, ServerCallContext context)
    {
        try
        {
            RetourAvecErreur<List<int>> ports = IISHelper.GetPortsCenterDisponible(request.CheminCenter);

            if (!ports.IsOperationReussie)
            {
                return Task.FromResult(new GetPortsCenterDisponibleReponse() { Erreur = ports.ToProto() });
            }

            PortDispoProto retour = new();

            // Each free port is sent as text, in the order IISHelper returned them.
            retour.Port.AddRange(ports.Retour.Select(x => x.ToString()));

            return Task.FromResult(new GetPortsCenterDisponibleReponse() { Ports = retour });

        }
        catch (Exception ex)
        {
            ex.EcrireException();
            return Task.FromResult(new GetPortsCenterDisponibleReponse() { Erreur = new RetourAvecErreur(ex).ToProto() });
        }
    }

    public override Task<HasSiteCenterReponse> HasSiteCenter(HasSiteCenterRequest request, ServerCallContext context)
    {
        try
        {
            // Two-step check. A site at the given physical path sets both flags to true. Otherwise
            // a site named "center" anywhere in IIS sets only HasSiteCenter. Example: no site at
            // the path but a "center" site elsewhere gives HasSiteCenterDansChemin false and
            // HasSiteCenter true.
            RetourAvecErreur<bool> ret1 = IISHelper.IsWebsiteExistsByPhysicalPath(request.CheminCenter);


            if (!ret1.IsOperationReussie)
            {
                // ToRetourAvecErreur drops the typed bool and keeps the error, so it can be
                // converted to the plain error message.
                return Task.FromResult(new HasSiteCenterReponse() { Erreur = ret1.ToRetourAvecErreur().ToProto() });
            }

            if (ret1.Retour)
            {
                return Task.FromResult(new HasSiteCenterReponse() { Result = new HasSiteCenterRetour() { HasSiteCenterDansChemin = true, HasSiteCenter = true } });
            }


            RetourAvecErreur<bool> ret2 = IISHelper.IsWebsiteExistsName("center");


            if (!ret2.IsOperationReussie)
            {
                return Task.FromResult(new HasSiteCenterReponse() { Erreur = ret2.ToRetourAvecErreur().ToProto() });
            }

            return Task.FromResult(new HasSiteCenterReponse() { Result = new HasSiteCenterRetour() { HasSiteCenterDansChemin = false, HasSiteCenter = ret2.Retour } });

        }
        catch (Exception ex)
        {
            ex.EcrireException();
            return Task.FromResult(new HasSiteCenterReponse() { Erreur = new RetourAvecErreur(ex).ToProto() });
        }
    }

    public override Task<GetUpdaterServiceVersionResponse> GetUpdaterServiceVersion(Empty request, ServerCallContext context)
    {
        try
        {
            MyVersion version = UpdaterServiceEngine.GetServiceUpdaterVersion();

            // Relies on MyVersion's explicit conversion to string for the wire format.
            return Task.FromResult(new GetUpdaterServiceVersionResponse() { Version = (string)version });
        }
        catch (Exception ex)
        {
            ex.EcrireException();
            // This response has no error field set here, so on failure the client gets an empty
            // version string instead of an Erreur.
            return Task.FromResult(new GetUpdaterServiceVersionResponse() { Version = string.Empty });
        }
    }

    public override Task<RetourAvecErreurProto> VerifierReferent(VerifierReferentRequest request, ServerCallContext context)
    {
        // No try/catch: an exception here reaches gRPC and ends the call with an error status, not
        // with an Erreur payload like most other handlers.
        return Task.FromResult(ReferentVerifier.ValidateConnexionReferrent(request.Hote, request.Port).ToProto());
    }

    public override async Task<RetourAvecErreurProto> TelechargerProduits(TelechargerProduitsRequest request, ServerCallContext context)
    {
        // Also without a catch, so an exception from the download surfaces as an RPC failure; an
        // error returned normally is still sent as the proto result.
        RetourAvecErreur retour = await UpdaterServiceEngine.TelechargerPourReferent(new MyVersion(request.Version), request.Code);

        return retour.ToProto();
    }

    public override Task<GetPlateformAddinsResponse> GetPlateformAddins(Empty request, ServerCallContext context)
    {
        try
        {
            // Reads from the registry which platform the add-ins use; an exception is logged and
            // returned as Erreur.
            EnumPlatform ep = RegistryHelper.GetPlateformAddins();

            return Task.FromResult(new GetPlateformAddinsResponse() { Platform = ep.ToProto() });
        }
        catch (Exception ex)
        {
            ex.EcrireException();

            return Task.FromResult(new GetPlateformAddinsResponse() { Erreur = new RetourAvecErreur(ex).ToProto() });
        }
    }

    public override Task<RetourBoolProto> IsChannelExiste(IsChannelExisteRequest request, ServerCallContext context)
    {
        try
        {
            using IUpdaterAPIClient client = Fabrique<IUpdaterAPIClient>.Fabriquer();
            // A new API client is built for each call and disposed when the method exits. The
            // result is computed synchronously before that, so disposal cannot affect the value
            // returned.
            return Task.FromResult(client.IsChannelExiste(request.ChannelCode).ToProto());
        }
        catch (Exception ex)
        {
            ex.EcrireException();
            return Task.FromResult(new RetourBoolProto() { Erreur = new RetourAvecErreur(ex).ToProto() });
        }
    }

    public override Task<AllChannelsReply> AllChannels(Empty request, ServerCallContext context)
    {
        try
        {
            using IUpdaterAPIClient client = Fabrique<IUpdaterAPIClient>.Fabriquer();
            var all = client.AllChannels();
            if (!all.TryGetRetour(out var all2))
            {
                return Task.FromResult(new AllChannelsReply() { Erreur = all.ToProto() });
            }
            // Each channel is converted one by one into the repeated Items field; a failed lookup
            // returns only Erreur.
            return Task.FromResult(new AllChannelsReply() { Items = new ChannelsInfo() { Items = { all2.Select(x => x.ToProto()) } } });
        }
        catch (Exception ex)
        {

            ex.EcrireException();
            return Task.FromResult(new AllChannelsReply() { Erreur = new RetourAvecErreur(ex).ToProto() });
        }
    }

    public override Task<RetourStringProto> GetURLServiceDiscoveryAdmin(Empty request, ServerCallContext context)
    {
        // Also without a catch: exactly one of Valeur or Erreur is set, depending on
        // IsOperationReussie, and any exception reaches gRPC directly.
        RetourAvecErreur<string> retour = IISHelper.GetURLServiceDiscoveryAdmin();
        return Task.FromResult(retour.IsOperationReussie ? new RetourStringProto() { Valeur = retour.Retour } : new RetourStringProto() { Erreur = retour.ToProto() });
    }
}
