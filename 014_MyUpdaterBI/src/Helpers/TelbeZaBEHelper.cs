/*
 * Produces, lazily through yield, the process names of the BE products, each built by joining a
 * package identifier and an executable name with the shared separator from ProduitResources.
 * Because the method is an iterator, no string is built until a caller enumerates it, and each new
 * enumeration rebuilds the whole sequence from the start in the same fixed order. The method keeps
 * no state between calls.
 */
using System.Collections.Generic;
using MyPackageManager.FW.Class;
using MyPackageManager.FW.Interface;
using MyPackageManager.FW.Object;
using TelbeZa.Package.Base.Referent.IConnect;
using TelbeZa.Package.MobileDataAccess.Connect2;
using TelbeZa.Package.MyDataGlacier;
using TelbeZa.Package.MyDataOnlineConnect;
using TelbeZa.Package.MyDataOnlineConnect.Services;
using TelbeZa.Package.MyDesign;
using TelbeZa.Package.MyVersion.AutoUpdate;

namespace MyUpdater.BI.Helpers
{
	public static partial class TelbeZaBEHelper
	{

		/// <summary>
		/// le processus de demarrage des packagesManager
		/// </summary>
		public static IEnumerable<string> GetNomProcessProduitsBE()
		{
			// ecrire l'ordre de prioritée dans lequel vont s'executer les packages

			// -------------------- pour la partie BE ---------------------------- //
			//construction de l'exécutable de la barre de TelbeZaI
			yield return $"{TelbeZaIPackageManager.PACKAGE_TELBEZAI}{ProduitResources.CHAINE_SEPERATEUR}{ExecutablePackageResource.EXE_RPT}";

			//construction de l'exécutable du package ConnectBE

			yield return $"{ConnectBeCsPackageManager.PACKAGE_CONNECTBE}{ProduitResources.CHAINE_SEPERATEUR}{DesignProduitResource.EXE_DCD}";

			//construction du package design
			yield return $"{DesignPackageManager.PACKAGE_DESIGN}{ProduitResources.CHAINE_SEPERATEUR}{DesignProduitResource.EXE_DES5}";
			// The design package yields one entry per executable, so the same package prefix
			// repeats; moving these lines changes the position each executable takes in the
			// sequence.
			yield return $"{DesignPackageManager.PACKAGE_DESIGN}{ProduitResources.CHAINE_SEPERATEUR}{DesignProduitResource.EXE_DC4}";
			yield return $"{DesignPackageManager.PACKAGE_DESIGN}{ProduitResources.CHAINE_SEPERATEUR}{DesignProduitResource.EXE_DC5}";
			yield return $"{DesignPackageManager.PACKAGE_DESIGN}{ProduitResources.CHAINE_SEPERATEUR}{DesignProduitResource.EXE_DES6}";

			//construction de l'exécutable du package ConnectMobile
			yield return $"{ConnectMobilePackageManager.PACKAGE_CONNECTMOBILE}{ProduitResources.CHAINE_SEPERATEUR}{MobileProduitResource.EXE_CFB}";
			// Second ConnectMobile entry; like the design ones, it reuses the previous line's
			// package prefix with another executable name.
			yield return $"{ConnectMobilePackageManager.PACKAGE_CONNECTMOBILE}{ProduitResources.CHAINE_SEPERATEUR}{MobileProduitResource.EXE_CMB}";

			//construction de l'exécutable du package ConnectConfigurator
			yield return $"{ConnectConfiguratorPackageManager.PACKAGE_CONNECT_CFG}{ProduitResources.CHAINE_SEPERATEUR}{ConnectConfigurator.CHANGE_VERSION}";
			// The configurator package yields the most entries of any package here, seven in
			// total, each pairing its identifier with a ConnectConfigurator name instead of a
			// resource class constant.
			yield return $"{ConnectConfiguratorPackageManager.PACKAGE_CONNECT_CFG}{ProduitResources.CHAINE_SEPERATEUR}{ConnectConfigurator.DESIGNDATAACCESS}";
			yield return $"{ConnectConfiguratorPackageManager.PACKAGE_CONNECT_CFG}{ProduitResources.CHAINE_SEPERATEUR}{ConnectConfigurator.EMAIL_CONFIG}";
			yield return $"{ConnectConfiguratorPackageManager.PACKAGE_CONNECT_CFG}{ProduitResources.CHAINE_SEPERATEUR}{ConnectConfigurator.LICENCE_BE}";
			yield return $"{ConnectConfiguratorPackageManager.PACKAGE_CONNECT_CFG}{ProduitResources.CHAINE_SEPERATEUR}{ConnectConfigurator.MULTI_BASE}";
			yield return $"{ConnectConfiguratorPackageManager.PACKAGE_CONNECT_CFG}{ProduitResources.CHAINE_SEPERATEUR}{ConnectConfigurator.PARAM_GENERAL}";
			// Final entry; enumeration ends after it, so any line added below comes last in the
			// sequence.
			yield return $"{ConnectConfiguratorPackageManager.PACKAGE_CONNECT_CFG}{ProduitResources.CHAINE_SEPERATEUR}{ConnectConfigurator.SAUVEGARDE_DESIGN}";
		}
	}
}
