/*
 * Maps business values to and from the UpdaterManagerService messages. Editions and products go
 * through their helpers. Platforms, referent modes and the mode inside ConfigReferent convert by
 * member name, so a name present on one side only throws at Enum.Parse. A converted result carries
 * either its value or its error.
 */
using MyException.FW.Classe;
using MyException.FW.Interface;
using MyPersistance.FW.Persistance.Interface;
using MyUpdater.BI.Classes;
using MyUpdater.BI.MyEnum;
using TelbeZa.RPC;

namespace MyUpdaterManager.Interface.Converters;

/// <summary>
/// Conversions between the UpdaterManagerService messages and the business objects; enums map by name.
/// </summary>
public static class UpdaterManagerConverter
{
	public static EnumEdition ToEdition(this string edition) => EnumEditionHelper.ToEdition(edition);

	public static EnumProduit IdentifiantProduitToEnum(this string produit) => EnumProduitHelper.IdentifiantProduitToEnum(produit);

	public static EnumPlatform ToEnum(this EnumPlatformProto platform) => System.Enum.Parse<EnumPlatform>(platform.ToString());

	public static EnumPlatformProto ToProto(this EnumPlatform platform) => System.Enum.Parse<EnumPlatformProto>(platform.ToString());

	public static EnumModeReferent ToObject(this EnumModeReferentProto mode) => System.Enum.Parse<EnumModeReferent>(mode.ToString());

	/// <summary>
	/// A null service id or channel code becomes the empty string.
	/// </summary>
	public static ConfigReferentProto ToProto(this ConfigReferent config) => new()
	{
		Host = config.Host, Port = config.Port, Mode = System.Enum.Parse<EnumModeReferentProto>(config.Mode.ToString()),
		IdentifiantService = config.IdServiceUpdater ?? string.Empty, ChannelCode = config.ChannelCode ?? string.Empty
	};

	/// <summary>The list goes in the persistence binary format, as the manager loads it.</summary>
	public static ProduitsInstalledResponse ToProto(this ProduitInstalledListe produits) =>
		new() { Valeur = new() { Message = produits.Enregistrer(EnumEnregistrerArgs.ExecutionTCPIP).GetMessagePourProto() } };

	/// <summary>
	/// On success only the bool is sent, and on failure only the error, so the value of a failed
	/// result is lost.
	/// </summary>
	public static RetourBoolProto ToProto(this RetourAvecErreur<bool> retour) =>
		retour.IsOperationReussie ? new() { Valeur = retour.Retour } : new() { Erreur = ((IRetourAvecErreur)retour).ToProto() };

	/// <summary>
	/// IsAnnuled is not copied, so a cancellation arrives as a plain result with its other fields.
	/// </summary>
	public static RetourAvecErreurProto ToProto(this IRetourAvecErreur retour) => new()
	{
		IsOperationReussie = retour.IsOperationReussie, MessageErreur = retour.MessageErreur, DetailErreur = retour.DetailErreur, IsException = retour.IsException, PileAppel = retour.PileAppel
	};

	public static ChannelInfo ToProto(this Channel channel) => new() { Name = channel.Name, Code = channel.Code, Rank = channel.Rank, IsVisible = channel.IsVisible };
}
