/*
 * Maps business enums and objects to the update API messages and back. Platforms, and the platform
 * and file type inside messages, convert by member name, so Enum.Parse throws when a name exists
 * on one side only. Products travel as identifier strings through EnumProduitHelper, editions as
 * labels and versions as text.
 */
using MyException.FW.Classe;
using MyUpdater.BI.Classes;
using MyUpdater.BI.MyEnum;
using UpdaterClientInterface.V1;
using Dependance = MyUpdater.BI.Classes.Dependance;

namespace MyUpdater.BI.Helper;

/// <summary>
/// Conversions between the update API messages (update.v1) and the business objects.
/// </summary>
public static class UpdaterAPIConverter
{
	public static string GetEdition(this EnumEdition edition) => edition.GetLibelle();

	public static string GetProduit(this EnumProduit produit) => produit.ToIdentifiantProduit();

	/// <summary>
	/// For example, a member named X maps to Platform.X, and a name absent from Platform throws
	/// ArgumentException.
	/// </summary>
	public static Platform GetPlatform(this EnumPlatform platform) => Enum.Parse<Platform>(platform.ToString());

	/// <summary>
	/// A null version text is sent as the empty string.
	/// </summary>
	public static ProductProto GetProduit(this Produit produit) => new() { Product = produit.EnumProduit.GetProduit(), Platform = produit.Platform.GetPlatform(), Version = produit.Version.ToString() ?? string.Empty };

	public static Produit GetProduit(this ProductProto produit) => new(EnumProduitHelper.IdentifiantProduitToEnum(produit.Product), new MyVersion(produit.Version), Enum.Parse<EnumPlatform>(produit.Platform.ToString()));

	/// <summary>A return code in place of the awaited value: a failed result named after the code.</summary>
	public static RetourAvecErreur GetEnum(this ReturnCode code) => new(false, code.ToString());

	/// <summary>
	/// A missing dependency list gives an empty list, so the result's dependencies are never null.
	/// </summary>
	public static ProduitInformation GetProduitInformation(this ProductInformation information) =>
		new(new Produit(EnumProduitHelper.IdentifiantProduitToEnum(information.Name), new MyVersion(information.Version), Enum.Parse<EnumPlatform>(information.Platform.ToString())),
			information.CompleteName, Enum.Parse<EnumFileType>(information.Type.ToString()), information.RelativeAppFolder, information.ExecutableFileName, information.Size, information.HashContent,
			information.Dependances?.Items.Select(d => new Dependance(d.CompleteName)).ToList() ?? []);

	public static Channel GetChannel(this ChannelInfo channel) => new(channel.Name, channel.Code, channel.Rank, channel.IsVisible);
}
