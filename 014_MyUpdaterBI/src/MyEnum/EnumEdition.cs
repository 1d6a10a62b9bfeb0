using MyPackageManager.FW.Classe.Update.Entity;
using MyTranslation.FW;

namespace MyUpdater.BI.MyEnum
{
	/// <summary>
	/// Permet de lister les editions disponibles
	/// </summary>
	public enum EnumEdition
	{
		/// <summary>
		/// edition updater cad aucune.
		/// </summary>
		Updater,

		/// <summary>
		/// Edition BE.
		/// </summary>
		BusinessEvolution,

		/// <summary>
		/// Edition Business Assistant
		/// </summary>
		Assistant,

		/// <summary>
		/// Edition tierce.
		/// </summary>
		ThirdParty,

		/// <summary>
		/// Aucune valeur renseignée. Ou non renseignée et ecrase a updater.
		/// </summary>
		NonRenseigned
	}

	/// <summary>
	/// Helper du type enum 
	/// </summary>
	public static class EnumEditionHelper
	{
		/// <summary>
		/// Conversion custom vers l'enum
		/// </summary>
		public static EnumEdition ToEdition(string edition)
		{
			// Matching is exact and case-sensitive; null, an empty string or any unknown label
			// gives NonRenseigned instead of an error.
			switch (edition)
			{
				case CurrentApp.EDITION_UPDATER: return EnumEdition.Updater;
				case CurrentApp.EDITION_BE: return EnumEdition.BusinessEvolution;
				case CurrentApp.EDITION_ASSISTANT: return EnumEdition.Assistant;
				case CurrentApp.EDITION_THIRD_PARTY: return EnumEdition.ThirdParty;
				default: return EnumEdition.NonRenseigned;
			}
		}

		/// <summary>
		/// Obtient le libellé d'un EnumEdition
		/// </summary>
		public static string GetLibelle(this EnumEdition enumEdition)
		{
			switch (enumEdition)
			{
				case EnumEdition.Updater: return CurrentApp.EDITION_UPDATER;
				case EnumEdition.BusinessEvolution: return CurrentApp.EDITION_BE;
				case EnumEdition.Assistant: return CurrentApp.EDITION_ASSISTANT;
				case EnumEdition.ThirdParty: return CurrentApp.EDITION_THIRD_PARTY;
				// NonRenseigned and any undefined value give an empty string, and that string
				// turns back into NonRenseigned through ToEdition.
				default: return string.Empty;
			}
		}
	}
}
