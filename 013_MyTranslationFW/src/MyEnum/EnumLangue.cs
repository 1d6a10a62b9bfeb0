using System;
using System.Collections.Generic;
using System.Globalization;

namespace MyTranslation.FW.MyEnum;

public static partial class EnumLangueHelper
{
	#region Méthodes publiques

	/// <summary>Etant donné la langue fournie, retourner les infos du code culture</summary>
	/// <param name="langue">La langue</param>
	/// <returns>Les infos code culture associées</returns>
	public static CultureInfo GetCultureInfo(this EnumLangue langue)
	{
		// Throws for any value not handled by GetIsoCulture.
		return new CultureInfo(GetIsoCulture(langue));
	}

	public static string GetLibelle(this EnumLangue langue)
	{
		return langue switch
		       {
			       EnumLangue.Francais => Traduction.rs_Francais,
			       EnumLangue.Anglais  => Traduction.rs_English,
			       _                   => throw new ArgumentOutOfRangeException()
		       };
	}

	#endregion

	/// <summary>Etant donné la langue fournie, retourner le code ISO</summary>
	/// <param name="langue">La langue</param>
	/// <returns>le code iso associé</returns>
	public static string GetIsoCulture(EnumLangue langue)
	{
		switch (langue)
		{
			case EnumLangue.Francais:
				return "fr";
			case EnumLangue.Anglais:
				// Francais maps to a neutral culture while Anglais maps to a specific one, so
				// formatting differs between the two.
				return "en-us";
			default:
				throw new ArgumentOutOfRangeException(nameof (langue), (object)langue, (string)null);
		}
	}

	/// <summary>Retourne toutes les langues proposées dans l'IHM</summary>
	public static IEnumerable<EnumLangue> GetLanguesIHM()
	{
		// Follows the numeric order of the members, so Francais is listed before Anglais; a new
		// member appears here automatically but needs cases in GetIsoCulture and GetLibelle.
		foreach (EnumLangue langue in Enum.GetValues<EnumLangue>())
			yield return langue;
	}
}
