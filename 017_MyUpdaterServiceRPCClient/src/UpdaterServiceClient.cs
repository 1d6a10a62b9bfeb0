/*
 * Wraps a gRPC UpdateService stub so that every remote call returns a RetourAvecErreur instead of
 * throwing. Both constructors share one setup: an HttpClient with no timeout and a 1 GB receive
 * limit, and a Lazy that holds the stub so the same channel serves every call from the first one
 * on. The unary calls send enums as ints and map the reply's oneof, turning the error branch into
 * a failed result and converting the data branch to local types. GetFile instead reads a server
 * stream of chunks into a file and reports progress roughly once per percent. Dispose releases the
 * HttpClient that the channel sends through.
 */
using MyException.FW.Classe;
using TelbeZa.Package.MyVersion;
using MyUpdater.BI.MyEnum;
using MySharedProduct.Interface;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using Grpc.Net.Client;

using MyException.FW.Interface;
using MyUpdater.BI.Classes;
using MyUpdater.BI.Struct;
using UpdaterServiceInterface.V1;

namespace MyUpdaterService.RPC.Client
{
    public sealed class UpdaterServiceClient : IPartageProduitClient, IDisposable
    {
        /// <summary>
        /// The Lazy uses its default thread-safe mode, so concurrent first calls build a single
        /// stub. With the first constructor, the config delegate is therefore read once, and later
        /// changes to the configuration are not picked up.
        /// </summary>
        private readonly Lazy<UpdateService.UpdateServiceClient> _clientUpdateService;
        /// <summary>
        /// Kept as a field so Dispose can release it; the channel options hand it to gRPC, so all
        /// traffic goes through it.
        /// </summary>
        private readonly HttpClient _httpClient;

        public UpdaterServiceClient(Func<(string server, int port, bool desactiveSSL)> config)
        {
            _httpClient = new HttpClient();
            // Without this, HttpClient's default 100-second timeout would cut long file streams.
            // No call here passes a gRPC deadline either, so a stalled call waits indefinitely.
            _httpClient.Timeout = Timeout.InfiniteTimeSpan;
            var optionGrpc = new GrpcChannelOptions()
            {
                HttpClient = _httpClient,
                MaxReceiveMessageSize = 1024 * 1024 * 1024 // Définit la taille maximale à 1 Go
            };
            // desactiveSSL dials plain http instead of https. The channel is built at the first call, so an
            // address that does not parse (no host configured) is that call's error, not the constructor's.
            _clientUpdateService = new(() =>
            {
                var (host, port, desactiveSSL) = config();
                return new UpdateService.UpdateServiceClient(GrpcChannel.ForAddress($"{(desactiveSSL ? "http" : "https")}://{host}:{port}", optionGrpc));
            });
        }

        /// <summary>
        /// This overload always uses https and builds the channel right away, so an address that
        /// does not parse throws here rather than at the first call.
        /// </summary>
        public UpdaterServiceClient(string host, int port)
        {
            _httpClient = new HttpClient();
            _httpClient.Timeout = Timeout.InfiniteTimeSpan;
            var optionGrpc = new GrpcChannelOptions()
            {
                HttpClient = _httpClient,
                MaxReceiveMessageSize = 1024 * 1024 * 1024 // Définit la taille maximale à 1 Go
            };
            var channel = GrpcChannel.ForAddress($"https://{host}:{port}", optionGrpc);
            // Wraps the ready-made channel in a Lazy so that CreerClient behaves the same for both
            // constructors.
            _clientUpdateService = new(() => new UpdateService.UpdateServiceClient(channel));
        }

        /// <summary>
        /// Every call goes through the same client and channel, built at the first call.
        /// </summary>
        private UpdateService.UpdateServiceClient CreerClient() => _clientUpdateService.Value;

        public RetourAvecErreur<string> Ping()
        {
            try
            {
                var reply = CreerClient().Ping(new Empty());
                // A reply with neither branch set hits the default arm. Its exception is caught
                // below and returned as a communication error like any transport failure.
                return reply.ReplyCase switch
                {
                    PingReply.ReplyOneofCase.Erreur => new RetourAvecErreur<string>((RetourAvecErreur)reply.Erreur),
                    PingReply.ReplyOneofCase.Message => (RetourAvecErreur<string>)reply.Message,
                    _ => throw new VallaRix.FW.Classe.InterneException("La propriéte Erreur du PingReply n'est pas valide")
                };
            }
            catch (Exception ex)
            {
                // Ping does not write to the journal, unlike GetFile and VerifierReferent.
                return new RetourAvecErreur<string>(ex, false, MyTranslation.FW.Traduction.rs_ErreurCommunicationServeur);
            }
        }

        public RetourAvecErreur<List<Produit>> LastVersion(EnumEdition edition, IEnumerable<(EnumProduit product, EnumPlatform platform)> produitsList, bool isLastPublished)
        {
            try
            {
                // The collection initializer adds every pair from produitsList to the repeated
                // Products field, enumerating it once. An empty sequence sends an empty list.
                var reply = CreerClient().LastVersion(new LastVersionRequest
                {
                    Edition = (int)edition,
                    Products = { produitsList.Select(p =>
                    new ProductPlatform()
                    {
                        Product = (int)p.product, 
                        Platform = (int)p.platform
                    }
                     ) },
                    IsLastPublished = isLastPublished
                });
                // Each ProductPlatform result is converted to Produit before the list is wrapped
                // as a successful result.
                return reply.ReplyCase switch
                {
                    LastVersionReply.ReplyOneofCase.Erreur => new RetourAvecErreur<List<Produit>>((RetourAvecErreur)reply.Erreur),
                    LastVersionReply.ReplyOneofCase.Items => (RetourAvecErreur<List<Produit>>)reply.Items.Products.Select(p => (Produit)p).ToList(),
                    _ => throw new VallaRix.FW.Classe.InterneException("La propriéte Erreur du PingReply n'est pas valide")
                };
            }
            catch (Exception ex)
            {
                return new RetourAvecErreur<List<Produit>>(ex, false, MyTranslation.FW.Traduction.rs_ErreurCommunicationServeur);
            }
        }

        public RetourAvecErreur<List<ProduitInformation>> ProductsInformations(EnumEdition edition, IEnumerable<Produit> produits)
        {
            try
            {
                // Each Produit is converted to LastVersionProduct through an explicit conversion,
                // and the list is nested inside a LastVersionProducts message.
                var reply = CreerClient().ProductsInformations(new ProductsInformationsRequest()
                {
                    Edition = (int)edition,
                    Products = new LastVersionProducts() { Products = { produits.Select(p => (LastVersionProduct)p) } }
                });
                return reply.ReplyCase switch
                {
                    ProductsInformationsReply.ReplyOneofCase.Erreur => new RetourAvecErreur<List<ProduitInformation>>((RetourAvecErreur)reply.Erreur),
                    ProductsInformationsReply.ReplyOneofCase.Items => (RetourAvecErreur<List<ProduitInformation>>)reply.Items.Items.Select(p => (ProduitInformation)p).ToList(),
                    _ => throw new VallaRix.FW.Classe.InterneException("La propriéte Erreur du PingReply n'est pas valide")
                };
            }
            catch (Exception ex)
            {
                return new RetourAvecErreur<List<ProduitInformation>>(ex, false, MyTranslation.FW.Traduction.rs_ErreurCommunicationServeur);
            }
        }

        public RetourAvecErreur<List<ProduitInformation>> ProductsInformationsParCode(string code, IEnumerable<(EnumProduit product, EnumPlatform platform)> produits)
        {
            try
            {
                // Identifies the caller by a code instead of an edition. Its reply uses the same
                // ProductsInformationsReply shape as ProductsInformations, so the mapping below is
                // identical.
                var reply = CreerClient().ProductsInformationsByCode(new ProductsInformationsByCodeRequest()
                {
                    Code = code,
                    Products = new LastVersionProducts() { Products = { produits.Select(p => (LastVersionProduct)p) } }
                });
                return reply.ReplyCase switch
                {
                    ProductsInformationsReply.ReplyOneofCase.Erreur => new RetourAvecErreur<List<ProduitInformation>>((RetourAvecErreur)reply.Erreur),
                    ProductsInformationsReply.ReplyOneofCase.Items => (RetourAvecErreur<List<ProduitInformation>>)reply.Items.Items.Select(p => (ProduitInformation)p).ToList(),
                    _ => throw new VallaRix.FW.Classe.InterneException("La propriéte Erreur du PingReply n'est pas valide")
                };
            }
            catch (Exception ex)
            {
                return new RetourAvecErreur<List<ProduitInformation>>(ex, false, MyTranslation.FW.Traduction.rs_ErreurCommunicationServeur);
            }
        }

        public async Task<IRetourAvecErreur> GetFile(Produit produit, long tailleTotale, string detailEtape, string nomComplet, string cheminFichierTelecharge, Func<UpdaterProgressionCallbackStruct, Task>? callbackProgressionTelechargement)
        {
            try
            {
                // The using disposes the streaming call on every exit, including the early return
                // when the server sends an error.
                using var reply = CreerClient().GetFile(new GetFilesRequest()
                {
                    Product = (int)produit.EnumProduit,
                    CompleteName = nomComplet
                });

                long etapeActuel = 0;
                long octetsLus = 0;
                // Bytes per progress step. For example, with tailleTotale 250000 a step is 2500
                // bytes, so after 7600 bytes etape is 3. Math.Max keeps the divisor at least 1
                // when tailleTotale is below 100: for 50 bytes, each byte is a step.
                var poucentage = Math.Max(1L, tailleTotale / 100);

                // FileMode.Create truncates any existing file. The file is opened before the first
                // message arrives, so an error reply or exception still leaves a created, possibly
                // partial file behind.
                await using var fs = new FileStream(cheminFichierTelecharge, FileMode.Create, FileAccess.Write);

                while (await reply.ResponseStream.MoveNext())
                {
                    var data = reply.ResponseStream.Current;
                    switch (data.ReplyCase)
                    {
                        case GetFilesReply.ReplyOneofCase.Erreur:
                            // An error mid-stream ends the download at once, and bytes already
                            // written stay in the file.
                            return (RetourAvecErreur)data.Erreur;

                        case GetFilesReply.ReplyOneofCase.FileWithMetadata:
                            // Messages with any other oneof case match no branch and are skipped.
                            var chunk = data.FileWithMetadata.File.ToByteArray();

                            await fs.WriteAsync(chunk);
                            octetsLus += chunk.Length;

                            if (callbackProgressionTelechargement != null)
                            {
                                if (tailleTotale > 0)
                                {
                                    // The callback fires only when a new step is reached. A chunk
                                    // spanning several steps produces one callback, and etape can
                                    // exceed 100 if more bytes arrive than tailleTotale announced.
                                    var etape = octetsLus / poucentage;
                                    if (etape > etapeActuel)
                                    {
                                        etapeActuel = etape;
                                        var FileMetadataStruct = new FileMetadataStruct(tailleTotale, octetsLus);
                                        // The callback is awaited inside the read loop, so a slow
                                        // callback delays reading the next chunk.
                                        await callbackProgressionTelechargement(new UpdaterProgressionCallbackStruct(detailEtape, 0, 0, FileMetadataStruct));

                                    }
                                }
                            }
                            break;
                    }
                }
                // Success depends only on the stream ending without an error message; octetsLus is
                // used for progress alone.
                return RetourAvecErreur.OperationReussie;
            }
            catch (Exception ex)
            {
                MyGlobal.FW.Helper.Journal.EcrireException(ex);
                // Unlike the unary calls, this logs the exception and passes true as the second
                // argument.
                return new RetourAvecErreur(ex, true, MyTranslation.FW.Traduction.rs_ErreurCommunicationServeur);
            }
        }

        public RetourAvecErreur VerifierReferent(string identifiantService, string hote)
        {
            try
            {
                var reply = CreerClient().VerifierReferent(new VerifierReferentRequest() { IdentifiantService = identifiantService, Hote = hote });
                // The reply is converted by its ToRetourAvecErreur method rather than by a oneof
                // switch.
                return reply.ToRetourAvecErreur();
            }
            catch (Exception ex)
            {
                MyGlobal.FW.Helper.Journal.EcrireException(ex);
                // Uses the referent-specific translated message and passes the exception's text
                // instead of the exception object.
                return new RetourAvecErreur(false, MyTranslation.FW.Traduction.rs_ErreurPingReferent, ex.Message);
            }
        }

        public void Dispose()
        {
            // Only the HttpClient is released; the channel and stub are left as they are, and
            // later calls go through the disposed HttpClient.
            _httpClient.Dispose();
        }
    }
}
