/*
 * Yields a fixed subset of six EnumProduitManager values, lazily and in this order on each
 * enumeration.
 */
namespace MyUpdater.BI.MyEnum;

public static partial class EnumProduitManagerHelper
{
	public static IEnumerable<EnumProduitManager> Euc
	{
		get
		{
			yield return EnumProduitManager.Administrator;
			yield return EnumProduitManager.Builder;
			yield return EnumProduitManager.Data;
			yield return EnumProduitManager.Page;
			yield return EnumProduitManager.Server;
			yield return EnumProduitManager.Center;
		}
	}
}
