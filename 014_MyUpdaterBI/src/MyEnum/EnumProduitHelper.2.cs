/*
 * Gives fixed product groupings as lazy iterator properties, plus a per-edition filter over every
 * declared EnumProduit value. Each property builds a fresh sequence on every enumeration, so
 * callers get the same order each time. Euc derives its names from Business_evolution, so changes
 * there carry through.
 */
namespace MyUpdater.BI.MyEnum;

public static partial class EnumProduitHelper
{
	/// <summary>
	/// Yields 19 products in this fixed order, which includes every member of Business_evolution.
	/// </summary>
	public static IEnumerable<EnumProduit> Third_party
	{
		get
		{
			yield return EnumProduit.ThirdPartyURLRewrite;
			yield return EnumProduit.ThirdPartyDotnetBundle;
			yield return EnumProduit.ThirdPartyDotnet;
			yield return EnumProduit.ThirdPartyVcRedist;
			yield return EnumProduit.ThirdPartyFramework;
			yield return EnumProduit.ThirdPartyWebView;
			yield return EnumProduit.UpdaterService;
			yield return EnumProduit.UpdaterManager;
			yield return EnumProduit.BusinessEvolutionTelbeZa;
			yield return EnumProduit.BusinessEvolutionAdministrator;
			yield return EnumProduit.BusinessEvolutionData;
			yield return EnumProduit.BusinessEvolutionBuilder;
			yield return EnumProduit.BusinessEvolutionPage;
			yield return EnumProduit.BusinessEvolutionBuilderAddins;
			yield return EnumProduit.BusinessEvolutionMessenger;
			yield return EnumProduit.BusinessEvolutionDatarun;
			yield return EnumProduit.BusinessEvolutionCenter;
			yield return EnumProduit.BusinessEvolutionServer;
			yield return EnumProduit.AssistantMigrationEssBE;
		}
	}

	/// <summary>
	/// Yields 12 products in an order that differs from Third_party.
	/// </summary>
	public static IEnumerable<EnumProduit> Business_evolution
	{
		get
		{
			yield return EnumProduit.BusinessEvolutionAdministrator;
			yield return EnumProduit.BusinessEvolutionData;
			yield return EnumProduit.BusinessEvolutionBuilderAddins;
			yield return EnumProduit.BusinessEvolutionBuilder;
			yield return EnumProduit.BusinessEvolutionMessenger;
			yield return EnumProduit.BusinessEvolutionDatarun;
			yield return EnumProduit.BusinessEvolutionPage;
			yield return EnumProduit.BusinessEvolutionCenter;
			yield return EnumProduit.BusinessEvolutionServer;
			yield return EnumProduit.BusinessEvolutionTelbeZa;
			yield return EnumProduit.UpdaterManager;
			yield return EnumProduit.AssistantMigrationEssBE;
		}
	}

	/// <summary>
	/// Gives the 12 member names plus one extra literal name that is not an EnumProduit value, so
	/// 13 strings in all.
	/// </summary>
	public static IEnumerable<string> Euc => Business_evolution.Select(n => n.ToString()).Concat(["AssistantMigrationBEEss"]);

	/// <summary>
	/// Checks each declared value through ToEdition, in Enum.GetValues order. It yields nothing if
	/// none match, and it runs again on each enumeration.
	/// </summary>
	public static IEnumerable<EnumProduit> GetManagerByEdition(EnumEdition edition)
	{
		foreach (EnumProduit produit in Enum.GetValues(typeof(EnumProduit)))
		{
			if (produit.ToEdition() == edition)
				yield return produit;
		}
	}
}
