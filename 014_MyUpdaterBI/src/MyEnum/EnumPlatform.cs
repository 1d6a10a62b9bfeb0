using System;
using TelbeZa.Package.Enum;

namespace MyUpdater.BI.MyEnum
{
	/// <summary>
	/// Permet de lister les platforme disponibles
	/// </summary>
	public enum EnumPlatform
	{
		/// <summary>
		/// n'importe quel cpu 32 ou 64
		/// </summary>
		AnyCpu,
		/// <summary>
		/// cpu x86
		/// </summary>
		X86,
		/// <summary>
		/// cpu X64
		/// </summary>
		X64,
	}

	public static class EnumPlatformHelper
	{
		public static string GetLibelle(this EnumPlatform position)
		{
			switch (position)
			{
				case EnumPlatform.AnyCpu: return "AnyCpu";
				case EnumPlatform.X86: return "x86";
				case EnumPlatform.X64: return "x64";
				// Values outside the three platforms throw; the labels are kept in the same
				// spelling that GetEnum reads back.
				default: throw new ArgumentOutOfRangeException(nameof(position), position, null);
			}
		}
		

		public static EnumPlatform GetEnum(string valeur)
		{
			// Parsing ignores case, so "x86" and "X86" both match; null, empty or unknown text
			// falls back to AnyCpu.
			if(!Enum.TryParse(valeur, true, out EnumPlatform platformeTarget))
				return EnumPlatform.AnyCpu;
			return platformeTarget;
		}

		public static EnumPlatform GetSystemPlateform()
		{
			// This checks the operating system, not the current process, so a 32-bit process on
			// 64-bit Windows still gets X64.
			if (!Environment.Is64BitOperatingSystem)
				return EnumPlatform.X86;
			return EnumPlatform.X64;
		}
	}
}
