using System;
using MyTranslation.FW;

namespace MyUpdater.BI.MyEnum
{
	/// <summary>
	/// Permet de déterminer sur quel mode de mise à jour nous sommes
	/// </summary>
	public enum EnumModeReferent
	{
		/// <summary>
		/// Mode Referent, on ne telecharge rien en local,  les datas gray et aero sont mis a jour en directe sur le referent
		/// </summary>
		Referent, 
		/// <summary>
		/// Mode manage, les datas sont mis a jour en services les produits sont chargees en local. la aero n'est pas squuelette cote agent. Ca permet d'economiser de la bande passante
		/// </summary>
		Managed, 
		/// <summary>
		/// déprécié. Mode non manage, la aero est squuelettée cote agent, permet d'economiser de la bande mais reste tres tres inefficace. peut entrainer une surcharge de consommation de memoire sur les machines client.
		/// </summary>
		UnManaged, 
		/// <summary>
		/// Mode custom
		/// </summary>
		Customized
	}

	public static class EnumModeReferentHelper
	{
		public static string GetLibelle(this EnumModeReferent mode)
		{
			switch (mode)
			{
				// Labels come from the translation resources, so the text depends on the current
				// culture and must not be parsed back into a mode.
				case EnumModeReferent.Customized: return Traduction.rs_Customized;
				case EnumModeReferent.Managed: return Traduction.rs_Managed;
				case EnumModeReferent.UnManaged: return Traduction.rs_UnManaged;
				case EnumModeReferent.Referent: return Traduction.rs_Referent;
				// Any value outside the four declared modes, such as a cast integer, throws
				// instead of returning an empty label.
				default: throw new ArgumentOutOfRangeException(nameof(mode), mode, @"Ce mode d'edition n'est pas pris en charge");
			}
		}
	}
}
