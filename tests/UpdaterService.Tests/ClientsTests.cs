/*
 * Tests the two gRPC client wrappers against servers running inside the test process. Demarrer
 * hosts a fake service on a loopback Kestrel listener and returns the port the system picked. The
 * test builds the client on that port, calls it, and checks two things: the converted results, and
 * the request the fake recorded. FauxApi answers with fixed products, or with only a return code
 * once Erreur is set. FauxReferent streams one file in three chunks. Each server is stopped by its
 * `await using` when the test ends.
 */
using System.Net;
using Google.Protobuf;
using Grpc.Core;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.DependencyInjection;
using MyException.FW.Interface;
using MyUpdater.BI.Classes;
using MyUpdater.BI.MyEnum;
using MyUpdater.BI.Struct;
using MyUpdaterAPI.RPC.Client;
using MyUpdaterService.RPC.Client;
using Xunit;
using Api = UpdaterClientInterface.V1;
using Referent = UpdaterServiceInterface.V1;

namespace UpdaterService.Tests;

/// <summary>Each client against a gRPC server on 127.0.0.1 (free port, HTTP/2) built on the generated service base.</summary>
public class ClientsTests
{
	/// <summary>
	/// Port 0 lets the system choose a free port, so the real port is read back from Urls only
	/// after StartAsync. The instance is registered as a singleton, so the gRPC calls reach the
	/// same object the test holds and later inspects.
	/// </summary>
	private static async Task<(WebApplication serveur, int port)> Demarrer<T>(T service) where T : class
	{
		var builder = WebApplication.CreateSlimBuilder();
		// Not the program's appsettings.json copied beside the tests: its endpoints (9095, 9096) are other tests' ports.
		builder.Configuration.Sources.Clear();
		// HTTP/2 only: gRPC over plain http cannot negotiate the protocol, so the listener must
		// not expect HTTP/1.1 first.
		builder.WebHost.ConfigureKestrel(o => o.Listen(IPAddress.Loopback, 0, l => l.Protocols = HttpProtocols.Http2));
		builder.Services.AddGrpc();
		builder.Services.AddSingleton(service);
		var serveur = builder.Build();
		serveur.MapGrpcService<T>();
		await serveur.StartAsync();
		return (serveur, new Uri(serveur.Urls.First()).Port);
	}

	private sealed class FauxApi : Api.Update.UpdateBase
	{
		/// <summary>
		/// While null, both methods return data. Once set, each reply carries only Retour, which
		/// the client must turn into a failed result.
		/// </summary>
		public Api.ReturnCode? Erreur;
		/// <summary>
		/// Records the proto request as received, so the test can check how the client mapped
		/// edition, products and channel.
		/// </summary>
		public Api.LastVersionRequest DerniereDemande;

		public override Task<Api.LastVersionReply> LastVersion(Api.LastVersionRequest request, ServerCallContext context)
		{
			DerniereDemande = request;
			// The products are in wire form. The test expects "BE_Server" to become
			// EnumProduit.BusinessEvolutionServer and "MyService" to become
			// EnumProduit.UpdaterService, each keeping its version and platform.
			return Task.FromResult(Erreur is { } code ? new Api.LastVersionReply { Retour = code } : new Api.LastVersionReply
			{
				Items = new() { Products = { new Api.ProductProto { Product = "BE_Server", Platform = Api.Platform.X64, Version = "2.1.0" }, new Api.ProductProto { Product = "MyService", Platform = Api.Platform.AnyCpu, Version = "1.4" } } }
			});
		}

		/// <summary>
		/// The first item has one dependency, which names the second item's file. The test checks
		/// that this name survives and that "dotnet" maps to ThirdPartyDotnet with size 99.
		/// </summary>
		public override Task<Api.ProductsInformationsReply> ProductsInformations(Api.ProductsInformationsRequest request, ServerCallContext context) =>
			Task.FromResult(Erreur is { } code ? new Api.ProductsInformationsReply { Retour = code } : new Api.ProductsInformationsReply
			{
				Items = new()
				{
					Items =
					{
						new Api.ProductInformation { Type = Api.FileType.Product, Name = "BE_Center", Platform = Api.Platform.X86, Version = "3.0", CompleteName = "BE_Center_x86_3.0.zip", RelativeAppFolder = "Center", ExecutableFileName = "Center.exe", Size = 1234, HashContent = "abc", Dependances = new() { Items = { new Api.Dependance { CompleteName = "dotnet_x64_8.0.zip" } } } },
						new Api.ProductInformation { Type = Api.FileType.ThirdParty, Name = "dotnet", Platform = Api.Platform.X64, Version = "8.0", CompleteName = "dotnet_x64_8.0.zip", Size = 99 }
					}
				}
			});
	}

	[Fact]
	public async Task LeClientAPIConvertitLesDeuxProduitsEtLesErreurs()
	{
		var api = new FauxApi();
		var (serveur, port) = await Demarrer(api);
		await using var _ = serveur;
		using var client = new UpdaterAPIClient($"http://127.0.0.1:{port}");

		// The single requested product must reach the server as one entry "BE_Server"/X64, with
		// the channel passed through unchanged.
		var versions = client.LastVersion(EnumEdition.BusinessEvolution, [(EnumProduit.BusinessEvolutionServer, EnumPlatform.X64)], "stable");
		Assert.True(versions.IsOperationReussie, versions.MessageErreur);
		Assert.Equal([new Produit(EnumProduit.BusinessEvolutionServer, new MyVersion("2.1.0"), EnumPlatform.X64), new Produit(EnumProduit.UpdaterService, new MyVersion("1.4"), EnumPlatform.AnyCpu)], versions.Retour);
		Assert.Equal("stable", api.DerniereDemande.ChannelCode);
		Assert.Equal("BE_Server", api.DerniereDemande.Products.Single().Product);
		Assert.Equal(Api.Platform.X64, api.DerniereDemande.Products.Single().Platform);

		// A null channel is accepted here. The server still returns both items, in their original
		// order.
		var informations = client.ProductsInformations(EnumEdition.BusinessEvolution, [new Produit(EnumProduit.BusinessEvolutionCenter, new MyVersion("3.0"), EnumPlatform.X86)], null);
		Assert.True(informations.IsOperationReussie, informations.MessageErreur);
		Assert.Equal(2, informations.Retour.Count);
		ProduitInformation center = informations.Retour[0];
		Assert.Equal(new Produit(EnumProduit.BusinessEvolutionCenter, new MyVersion("3.0"), EnumPlatform.X86), center.Produit);
		Assert.Equal(("BE_Center_x86_3.0.zip", EnumFileType.Product, "Center", "Center.exe", 1234L, "abc"), (center.NomComplet, center.FileType, center.ApplicationDossierRelatif, center.ApplicationNomFichier, center.TailleTotale, center.HashContent));
		Assert.Equal("dotnet_x64_8.0.zip", center.Dependances.Single().NomComplet);
		Assert.Equal((EnumProduit.ThirdPartyDotnet, EnumFileType.ThirdParty, 99L), (informations.Retour[1].Produit.EnumProduit, informations.Retour[1].FileType, informations.Retour[1].TailleTotale));

		// The error is set on the same running server after the successful calls. Both methods now
		// fail, and the message is the return code's name.
		api.Erreur = Api.ReturnCode.FileNotFound;
		var echec = client.ProductsInformations(EnumEdition.BusinessEvolution, [], "stable");
		Assert.False(echec.IsOperationReussie);
		Assert.Null(echec.Retour);
		Assert.Equal("FileNotFound", echec.MessageErreur);
		Assert.False(client.LastVersion(EnumEdition.BusinessEvolution, [], "stable").IsOperationReussie);
	}

	private sealed class FauxReferent : Referent.UpdateService.UpdateServiceBase
	{
		public Referent.GetFilesRequest Demande;

		/// <summary>
		/// Streams 250 bytes as chunks of 100, 100 and 50. Every byte of a chunk equals that
		/// chunk's size, FileSize stays 250, and SizeDownloaded grows as 100, 200, 250.
		/// </summary>
		public override async Task GetFile(Referent.GetFilesRequest request, IServerStreamWriter<Referent.GetFilesReply> responseStream, ServerCallContext context)
		{
			Demande = request;
			long envoye = 0;
			foreach (int taille in new[] { 100, 100, 50 })
			{
				envoye += taille;
				await responseStream.WriteAsync(new Referent.GetFilesReply { FileWithMetadata = new() { FileSize = 250, SizeDownloaded = envoye, File = ByteString.CopyFrom(Enumerable.Repeat((byte)taille, taille).ToArray()) } });
			}
		}
	}

	[Fact]
	public async Task LeClientReferentEcritLeFichierDePlusieursMorceauxEtDonneLaProgression()
	{
		var referent = new FauxReferent();
		var (serveur, port) = await Demarrer(referent);
		await using var _ = serveur;
		using var client = new UpdaterServiceClient(() => ("127.0.0.1", port, true));
		string chemin = Path.Combine(Directory.CreateTempSubdirectory().FullName, "BE_Server.zip");
		var progression = new List<UpdaterProgressionCallbackStruct>();

		// The 250 and "copie" must come back in every progression item, as TotalBytes and
		// DetailEtape.
		IRetourAvecErreur retour = await client.GetFile(new Produit(EnumProduit.BusinessEvolutionServer, new MyVersion("2.1.0"), EnumPlatform.X64), 250, "copie", "BE_Server_x64_2.1.0.zip", chemin,
			p => { progression.Add(p); return Task.CompletedTask; });

		Assert.True(retour.IsOperationReussie, retour.MessageErreur);
		Assert.Equal(((int)EnumProduit.BusinessEvolutionServer, "BE_Server_x64_2.1.0.zip"), (referent.Demande.Product, referent.Demande.CompleteName));
		byte[] contenu = File.ReadAllBytes(chemin);
		Assert.Equal(250, contenu.Length);
		// Bytes 0, 100 and 249 fall in the first, second and third chunk, so the values 100, 100,
		// 50 prove the chunks were written in order.
		Assert.Equal([100, 100, 50], new[] { contenu[0], contenu[100], contenu[249] }.Select(b => (int)b));
		// One progression callback per chunk, with the cumulative count taken from SizeDownloaded.
		Assert.Equal([100L, 200L, 250L], progression.Select(p => p.FileMetadata.Value.BytesTelecharged));
		Assert.All(progression, p => Assert.Equal(("copie", 250L), (p.DetailEtape, p.FileMetadata.Value.TotalBytes)));
	}
}
