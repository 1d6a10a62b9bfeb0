/*
 * A gRPC server for update requests that turns proto requests into domain values, queries
 * AccessProduit or the updater engine, and converts each RetourAvecErreur back into a proto reply.
 * GetFile resolves the requested product against the persisted list of downloaded products, gets
 * its local copy through AccessProduit.Telecharger, and streams that file in chunks. Failures
 * reach the client as one Erreur message, not as an RPC exception. VerifierReferent checks the
 * local referent configuration before it accepts a remote service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Google.Protobuf;

using Grpc.Core;

using MyException.FW.Classe;
using MyGlobal.FW.Helper;
using MyProductAccess.Facade;
using MyTranslation.FW;
using MyUpdater.BI.Classes;
using MyUpdater.BI.MyEnum;
using MyUpdaterService.Engine;
using System.IO;
using MyUpdaterAPI.Interface;
using MyPersistance.Interface;

using UpdaterServiceInterface.V1;

public sealed class UpdaterGrpcService: UpdateService.UpdateServiceBase
{
	public override Task<PingReply> Ping(Empty _, ServerCallContext __)
	{
		return Task.FromResult(new PingReply
		{
			Message = Traduction.rs_UpdaterEstPret,
		});
	}

	public override Task<LastVersionReply> LastVersion(LastVersionRequest request, ServerCallContext _)
	{
		RetourAvecErreur<List<Produit>> retour = AccessProduit.GetLastVersion(
			request.Edition.ToEdition(),
			request.Products.Select(u => (u.Product.ToEnumProduit(), u.Platform.ToEnumPlatform())).ToList(),
			true,
			request.IsLastPublished
		);

		return Task.FromResult(retour.ToReply());
	}

	public override Task<ProductsInformationsReply> ProductsInformations(ProductsInformationsRequest request, ServerCallContext _)
	{
		RetourAvecErreur<List<ProduitInformation>> retour = AccessProduit.GetProductsInformations(request.Edition.ToEdition(), request.Products.ToEnumProduits());
		return Task.FromResult(retour.ToReply());
	}

	public override Task<ProductsInformationsReply> ProductsInformationsByCode(ProductsInformationsByCodeRequest request, ServerCallContext _)
	{
		RetourAvecErreur<List<ProduitInformation>> retour = AccessProduit.GetProductsInformationsParCode(request.Code, request.Products.ToList());
		return Task.FromResult(retour.ToReply());
	}

	public override async Task GetFile(GetFilesRequest request, IServerStreamWriter<GetFilesReply> responseStream, ServerCallContext context)
	{
		try
		{
			// ToProduit matches the request against the persisted downloaded products and can
			// yield null, which is handled just below.
			Produit? produitDemande = request.ToProduit(Fabrique<IPersistance>.Fabriquer().GetProduitsTelecharged().Retour);
			List<(Produit, string, long, string)> lsProducts =
			[
				(produitDemande, request.CompleteName, request.Size, request.HashContent)
			];

			// A file the cache never recorded is not served (the cache's own message).
			RetourAvecErreur<List<ProduitTelecharged>> retourTelecharge = produitDemande is null
				? new(string.Format(Traduction.rs_ProduitIntrouvableReferent, request.CompleteName))
				: await AccessProduit.Telecharger(lsProducts, _ => Task.CompletedTask, true);

			// An empty result is treated like a failure, and the reply carries the status and
			// message of retourTelecharge.
			if (!retourTelecharge.TryGetRetour(out List<ProduitTelecharged> lsProduitsTelecharged) || !lsProduitsTelecharged.Any())
			{
				await responseStream.WriteAsync(new GetFilesReply
				{
					Erreur = retourTelecharge.ToReply(),
				});
				return;
			}

			ProduitTelecharged produit = lsProduitsTelecharged.First();

			// The returned entry can name a path that is no longer on disk.
			if (!File.Exists(produit.Chemin))
			{
				await responseStream.WriteAsync(new GetFilesReply
				{
					Erreur = new RetourAvecErreurProto
					{
						IsOperationReussie = false,
						MessageErreur = Traduction.rs_AucunFichierInstallationTrouveePourProduitDemande,
					},
				});
				return;
			}

			// FileShare.Read lets other readers open the same file while it streams.
			await using FileStream file = File.Open(produit.Chemin, FileMode.Open, FileAccess.Read, FileShare.Read);

			// Each chunk holds at most 131072 bytes.
			const int buffSize = 1024 * 128;
			byte[] buffer = new byte[buffSize];
			long currentUploaded = 0;
			int nBytesRead;

			// The loop stops on client cancellation or end of file. For example, a 300000-byte
			// file is sent as chunks of 131072, 131072 and 37856 bytes.
			while (!context.CancellationToken.IsCancellationRequested && (nBytesRead = await file.ReadAsync(buffer)) > 0)
			{
				// The copy is trimmed so the last, shorter chunk does not carry leftover bytes
				// from the previous read.
				byte[] bufferTrimmed = new byte[nBytesRead];
				Buffer.BlockCopy(buffer, 0, bufferTrimmed, 0, nBytesRead);

				currentUploaded += nBytesRead;

				// FileSize is the total length and SizeDownloaded is the running sum, which lets
				// the client compute progress.
				FileWithMetadata filesMetadata = new()
				{
					FileSize = file.Length,
					SizeDownloaded = currentUploaded,
					File = ByteString.CopyFrom(bufferTrimmed),
				};

				GetFilesReply reply = new()
				{
					FileWithMetadata = filesMetadata,
				};
				await responseStream.WriteAsync(reply);
			}
		}
		catch (Exception e)
		{
			// The exception is logged, then sent as an error message, so the stream still ends
			// normally.
			Journal.EcrireException(e);

			await responseStream.WriteAsync(new GetFilesReply
			{
				Erreur = new RetourAvecErreur(e).ToReply(),
			});
		}
	}

	public override Task<RetourAvecErreurProto> VerifierReferent(VerifierReferentRequest request, ServerCallContext _)
	{
		RetourAvecErreur<ConfigReferent> retourConfig = UpdaterServiceEngine.GetConfigReferent();

		if (!retourConfig.TryGetRetour(out ConfigReferent config))
			return Task.FromResult(new RetourAvecErreur(false, retourConfig.MessageErreur).ToReply());

		// Only a service in Referent mode can accept another service.
		if (config.Mode != EnumModeReferent.Referent)
			return Task.FromResult(new RetourAvecErreur(false, Traduction.rs_UpdaterNonConfigReferent).ToReply());

		// A request carrying this service's own IdServiceUpdater is refused, so a server cannot
		// act as its own referent. The message names request.Hote.
		return Task.FromResult
		(
			config.IdServiceUpdater == request.IdentifiantService
				? new RetourAvecErreur(false, string.Format(Traduction.rs_UpdaterServeur0NePeutPasEtreReferent, request.Hote)).ToReply()
				: RetourAvecErreur.OperationReussie.ToReply()
		);
	}
}
