/*
 * Adds explicit conversions to the UpdateService message classes, and extension helpers that use
 * them. Enums cross as their int values through plain casts, so an int with no matching member
 * still converts without error. A reply holds either the result's items, each converted through
 * the operators, or the error, which ToReply copies field by field. A GetFilesRequest is not
 * converted but looked up in the list of downloaded products.
 */
using MyException.FW.Classe;
using MyException.FW.Interface;
using MyUpdater.BI.Classes;
using MyUpdater.BI.MyEnum;

namespace UpdaterServiceInterface.V1;

// Conversions between the UpdateService messages and the business objects; enums travel as their int values.

public sealed partial class RetourAvecErreurProto
{
	/// <summary>
	/// Rebuilds the result from the five fields the message carries.
	/// </summary>
	public static explicit operator RetourAvecErreur(RetourAvecErreurProto retour) => new(retour.IsOperationReussie, retour.MessageErreur, retour.DetailErreur, retour.IsException, retour.PileAppel);
}

public sealed partial class LastVersionProduct
{
	/// <summary>
	/// MyVersion parses the version text, and the enum casts accept any int.
	/// </summary>
	public static explicit operator Produit(LastVersionProduct produit) => new((EnumProduit)produit.Product, new MyVersion(produit.Version), (EnumPlatform)produit.Platform);

	/// <summary>
	/// A null version becomes the empty string.
	/// </summary>
	public static explicit operator LastVersionProduct(Produit produit) => new() { Product = (int)produit.EnumProduit, Platform = (int)produit.Platform, Version = produit.Version.ToString() ?? string.Empty };

	/// <summary>
	/// Version is left unset, so the message carries only the product and the platform.
	/// </summary>
	public static explicit operator LastVersionProduct((EnumProduit produit, EnumPlatform platform) produit) => new() { Product = (int)produit.produit, Platform = (int)produit.platform };
}

public sealed partial class ProductInformation
{
	/// <summary>
	/// The inner Product message goes through the LastVersionProduct operator, so it must not be
	/// null. Each dependency name becomes a Dependance.
	/// </summary>
	public static explicit operator ProduitInformation(ProductInformation information) => new((Produit)information.Product, information.CompleteName, (EnumFileType)information.FileType,
		information.RelativeAppFolder, information.ExecutableFileName, information.Size, information.HashContent, information.Dependances.Select(d => new Dependance(d)).ToList());

	/// <summary>
	/// Null strings become empty, null dependencies an empty list, and FileType is sent as its int.
	/// </summary>
	public static explicit operator ProductInformation(ProduitInformation information) => new()
	{
		Product = (LastVersionProduct)information.Produit, CompleteName = information.NomComplet ?? string.Empty, FileType = (int)information.FileType,
		RelativeAppFolder = information.ApplicationDossierRelatif ?? string.Empty, ExecutableFileName = information.ApplicationNomFichier ?? string.Empty,
		Size = information.TailleTotale, HashContent = information.HashContent ?? string.Empty, Dependances = { information.Dependances?.Select(d => d.NomComplet) ?? [] }
	};
}

public static class UpdaterServiceConverter
{
	/// <summary>
	/// Plain casts: for example, 99 gives (EnumEdition)99 even when no member has that value.
	/// </summary>
	public static EnumEdition ToEdition(this int edition) => (EnumEdition)edition;

	public static EnumProduit ToEnumProduit(this int produit) => (EnumProduit)produit;

	public static EnumPlatform ToEnumPlatform(this int platform) => (EnumPlatform)platform;

	/// <summary>The product (with its version and platform) that the cache recorded for the file the request names; null when it recorded none.</summary>
	public static Produit? ToProduit(this GetFilesRequest request, ProduitTelechargedListe telecharges)
		=> telecharges.Produits.FirstOrDefault(t => (int)t.Produit.EnumProduit == request.Product && Path.GetFileName(t.Chemin) == request.CompleteName)?.Produit;

	/// <summary>
	/// Each product goes through the LastVersionProduct operator, so each version text is parsed.
	/// </summary>
	public static List<Produit> ToEnumProduits(this LastVersionProducts produits) => produits.Products.Select(p => (Produit)p).ToList();

	/// <summary>
	/// Versions are dropped; only the product and platform pairs are kept.
	/// </summary>
	public static List<(EnumProduit, EnumPlatform)> ToList(this LastVersionProducts produits) => produits.Products.Select(p => ((EnumProduit)p.Product, (EnumPlatform)p.Platform)).ToList();

	public static RetourAvecErreur ToRetourAvecErreur(this RetourAvecErreurProto retour) => (RetourAvecErreur)retour;

	public static RetourAvecErreurProto ToReply(this IRetourAvecErreur retour) => new()
	{
		IsOperationReussie = retour.IsOperationReussie, MessageErreur = retour.MessageErreur, DetailErreur = retour.DetailErreur, IsException = retour.IsException, PileAppel = retour.PileAppel
	};

	/// <summary>
	/// For example, a success with two products gives Items holding two messages, and a failure
	/// gives only Erreur.
	/// </summary>
	public static LastVersionReply ToReply(this RetourAvecErreur<List<Produit>> retour) => retour.IsOperationReussie
		? new() { Items = new() { Products = { retour.Retour.Select(p => (LastVersionProduct)p) } } }
		: new() { Erreur = ((IRetourAvecErreur)retour).ToReply() };

	/// <summary>
	/// The same either-or shape as the products reply, with each item converted through the
	/// ProductInformation operator.
	/// </summary>
	public static ProductsInformationsReply ToReply(this RetourAvecErreur<List<ProduitInformation>> retour) => retour.IsOperationReussie
		? new() { Items = new() { Items = { retour.Retour.Select(p => (ProductInformation)p) } } }
		: new() { Erreur = ((IRetourAvecErreur)retour).ToReply() };
}
