// Stand-in for the maker's remote update API (service update.v1.Update, Protos/update_v1.proto), which can't be had:
// a small gRPC server that answers only from a catalogue folder of real package files, and serves those files over HTTP.
// Start: dotnet run --project stubs/UpdateApi -- <port> <catalogue folder> (absolute, or relative to stubs/UpdateApi where
// dotnet run starts it; e.g. "catalogue" for the sample beside this file). The service's update API setting: http://127.0.0.1:<port>
// Two listeners on 127.0.0.1: <port> speaks gRPC (HTTP/2 without TLS, prior knowledge); <port>+1 serves the packages
// over HTTP/1.1 at /files/<name>, the form the service's downloader uses (a plain HttpClient GET), since Kestrel
// can't tell HTTP/1.1 from HTTP/2 on a port without TLS.
// The catalogue is <folder>/catalogue.txt, read again at every call; '#' starts a comment line:
//   channel;<Code>;<Name>;<Rank>;<IsVisible>
//   fichier;<Edition>;<Product>;<Platform>;<Version>;<Channel>;<File>;<RelativeAppFolder>;<ExecutableFileName>;<Dependances>;<Code>
// <Edition> and <Product> are the strings the service sends (EnumEdition.GetEdition(), EnumProduit.GetProduit()); <Platform> is
// AnyCPU, x86 or x64; <Dependances> are file names separated by ','; <Code> (may be empty) selects the line in a DetailsCode request.
// An empty ChannelCode means the first channel listed. Type is ThirdParty for the edition "ThirdParty". Size and HashContent
// (Base64 of the MD5, as 009 ControleurCache checks) are computed from the file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Grpc.Core;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.DependencyInjection;
using UpdaterClientInterface.V1;

namespace UpdateApiStub;

public static class Program
{
	public static void Main(string[] args)
	{
		int port = int.Parse(args[0]);
		Catalogue.Dossier = Path.GetFullPath(args[1]);
		Catalogue.UrlFichiers = $"http://127.0.0.1:{port + 1}/files/";

		WebApplicationBuilder builder = WebApplication.CreateBuilder();
		builder.WebHost.ConfigureKestrel(k =>
		{
			k.Listen(System.Net.IPAddress.Loopback, port, l => l.Protocols = HttpProtocols.Http2);
			k.Listen(System.Net.IPAddress.Loopback, port + 1, l => l.Protocols = HttpProtocols.Http1);
		});
		builder.Services.AddGrpc();
		WebApplication app = builder.Build();
		app.MapGrpcService<UpdateApi>();
		app.MapGet("/files/{nom}", (string nom) => Catalogue.Lire().Any(f => f.Fichier == nom) && File.Exists(Catalogue.Chemin(nom))
				                                         ? Results.File(Catalogue.Chemin(nom), "application/octet-stream")
				                                         : Results.NotFound());
		app.Run();
	}
}

/// <summary>One line of the catalogue: a channel (Edition null) or a product file.</summary>
public sealed record LigneCatalogue(string Edition, string Produit, Platform Platform, string Version, string Channel, string Fichier,
	string DossierRelatif, string Executable, string[] Dependances, string Code, string Nom, int Rang, bool IsVisible);

public static class Catalogue
{
	public static string Dossier;
	public static string UrlFichiers;

	public static string Chemin(string fichier) => Path.Combine(Dossier, fichier);

	public static List<LigneCatalogue> Lire()
	{
		var lignes = new List<LigneCatalogue>();
		foreach (string ligne in File.ReadAllLines(Chemin("catalogue.txt")).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith('#')))
		{
			string[] c = ligne.Split(';').Select(x => x.Trim()).Concat(Enumerable.Repeat(string.Empty, 11)).ToArray();
			if (c[0] == "channel")
				lignes.Add(new LigneCatalogue(null, null, Platform.AnyCpu, null, c[1], null, null, null, null, null, c[2], int.Parse(c[3]), bool.Parse(c[4])));
			else if (c[0] == "fichier")
				lignes.Add(new LigneCatalogue(c[1], c[2], Enum.Parse<Platform>(c[3], true), c[4], c[5], c[6], c[7], c[8],
				                              c[9].Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries), c[10], null, 0, false));
			else
				throw new FormatException("Ligne de catalogue inconnue : " + ligne);
		}
		return lignes;
	}

	public static ProductInformation Information(LigneCatalogue f)
	{
		using FileStream flux = File.OpenRead(Chemin(f.Fichier));
		var information = new ProductInformation
		{
				Type				= f.Edition == "ThirdParty" ? FileType.ThirdParty : FileType.Product,
				Name				= f.Produit,
				Platform			= f.Platform,
				Extension			= Path.GetExtension(f.Fichier),
				CompleteName		= f.Fichier,
				Version				= f.Version,
				RelativeAppFolder	= f.DossierRelatif,
				ExecutableFileName	= f.Executable,
				Dependances			= new Dependances(),
				Size				= flux.Length,
				HashContent			= Convert.ToBase64String(MD5.HashData(flux))
		};
		information.Dependances.Items.Add(f.Dependances.Select(d => new Dependance { CompleteName = d }));
		return information;
	}
}

public sealed class UpdateApi : Update.UpdateBase
{
	public override Task<PingReply> Ping(Empty request, ServerCallContext context)
		=> Task.FromResult(new PingReply { Message = DateTime.Now.ToString("O") });

	/// <summary>Lines of the edition in the channel (empty: the first channel listed), or the ReturnCode that stops the request.</summary>
	private static ReturnCode Selectionner(List<LigneCatalogue> catalogue, string edition, string channelCode, out List<LigneCatalogue> fichiers)
	{
		fichiers = null;
		List<LigneCatalogue> channels = catalogue.Where(l => l.Edition == null).ToList();
		string channel = string.IsNullOrEmpty(channelCode) ? channels.FirstOrDefault()?.Channel : channelCode;
		if (channels.All(c => c.Channel != channel))
			return ReturnCode.ParamsError;
		if (catalogue.All(l => l.Edition != edition))
			return ReturnCode.EditionNotFound;
		fichiers = catalogue.Where(l => l.Edition == edition && l.Channel == channel).ToList();
		return ReturnCode.Ok;
	}

	private static Version VersionTriable(string version) => System.Version.TryParse(version, out Version v) ? v : new Version();

	public override Task<LastVersionReply> LastVersion(LastVersionRequest request, ServerCallContext context)
	{
		ReturnCode retour = Selectionner(Catalogue.Lire(), request.Edition, request.ChannelCode, out List<LigneCatalogue> fichiers);
		if (retour != ReturnCode.Ok)
			return Task.FromResult(new LastVersionReply { Retour = retour });
		// No product asked: the last version of every product of the edition.
		IEnumerable<(string Product, Platform Platform)> demandes = request.Products.Count > 0
				? request.Products.Select(p => (p.Product, p.Platform))
				: fichiers.Select(f => (f.Produit, f.Platform)).Distinct();
		var items = new LastVersionProducts();
		foreach (var (produit, platform) in demandes)
		{
			LigneCatalogue derniere = fichiers.Where(f => f.Produit == produit && f.Platform == platform).MaxBy(f => VersionTriable(f.Version));
			if (derniere != null)
				items.Products.Add(new ProductProto { Product = produit, Platform = platform, Version = derniere.Version });
		}
		return Task.FromResult(new LastVersionReply { Items = items });
	}

	public override Task<ProductsInformationsReply> ProductsInformations(ProductsInformationsRequest request, ServerCallContext context)
	{
		List<LigneCatalogue> catalogue = Catalogue.Lire();
		List<LigneCatalogue> trouves;
		if (request.ParametersCase == ProductsInformationsRequest.ParametersOneofCase.Details)
		{
			ReturnCode retour = Selectionner(catalogue, request.Details.Edition, request.Details.ChannelCode, out List<LigneCatalogue> fichiers);
			if (retour != ReturnCode.Ok)
				return Task.FromResult(new ProductsInformationsReply { Retour = retour });
			trouves = request.Details.Products.Select(p => fichiers.FirstOrDefault(f => f.Produit == p.Product && f.Platform == p.Platform && f.Version == p.Version)).ToList();
			if (trouves.Contains(null))
				return Task.FromResult(new ProductsInformationsReply { Retour = ReturnCode.FileNotFound });
		}
		else if (request.ParametersCase == ProductsInformationsRequest.ParametersOneofCase.DetailsCode && request.DetailsCode.Code != string.Empty)
		{
			trouves = catalogue.Where(f => f.Edition != null && f.Code == request.DetailsCode.Code
			                               && (request.DetailsCode.Products.Count == 0 || request.DetailsCode.Products.Any(p => p.Product == f.Produit && p.Platform == f.Platform))).ToList();
			if (trouves.Count == 0)
				return Task.FromResult(new ProductsInformationsReply { Retour = ReturnCode.FileNotFound });
		}
		else
			return Task.FromResult(new ProductsInformationsReply { Retour = ReturnCode.ParamsError });

		// The dependances named by the products come in the same list: the engine looks them up there.
		foreach (string dependance in trouves.SelectMany(f => f.Dependances).Distinct().ToList())
		{
			LigneCatalogue fichier = catalogue.FirstOrDefault(f => f.Fichier == dependance);
			if (fichier == null)
				return Task.FromResult(new ProductsInformationsReply { Retour = ReturnCode.FileNotFound });
			if (!trouves.Contains(fichier))
				trouves.Add(fichier);
		}
		if (trouves.Any(f => !File.Exists(Catalogue.Chemin(f.Fichier))))
			return Task.FromResult(new ProductsInformationsReply { Retour = ReturnCode.FileNotFound });
		var items = new UpdaterClientInterface.V1.ProductsInformations();
		items.Items.Add(trouves.Select(Catalogue.Information));
		return Task.FromResult(new ProductsInformationsReply { Items = items });
	}

	public override Task<GetProductURLReply> GetProductURL(GetProductURLRequest request, ServerCallContext context)
	{
		List<LigneCatalogue> catalogue = Catalogue.Lire();
		if (catalogue.All(l => l.Edition != request.Edition))
			return Task.FromResult(new GetProductURLReply { Retour = ReturnCode.EditionNotFound });
		if (!catalogue.Any(f => f.Edition == request.Edition && f.Fichier == request.CompleteName) || !File.Exists(Catalogue.Chemin(request.CompleteName)))
			return Task.FromResult(new GetProductURLReply { Retour = ReturnCode.FileNotFound });
		return Task.FromResult(new GetProductURLReply { URL = Catalogue.UrlFichiers + Uri.EscapeDataString(request.CompleteName) });
	}

	public override Task<IsChannelExisteReply> IsChannelExiste(IsChannelExisteRequest request, ServerCallContext context)
		=> Task.FromResult(new IsChannelExisteReply { IsExiste = Catalogue.Lire().Any(l => l.Edition == null && l.Channel == request.ChannelCode) });

	public override Task<AllChannelsReply> AllChannels(Empty request, ServerCallContext context)
	{
		var items = new ChannelsInfo();
		items.Items.Add(Catalogue.Lire().Where(l => l.Edition == null)
		                         .Select(c => new ChannelInfo { Code = c.Channel, Name = c.Nom, Rank = c.Rang, IsVisible = c.IsVisible }));
		return Task.FromResult(new AllChannelsReply { Items = items });
	}
}
