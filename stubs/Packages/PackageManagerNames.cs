// Stand-in for the maker's package-manager libraries (MyPackageManager.FW.*, TelbeZa.Package.*), which can't be had here:
// only the package and executable names that 014 TelbeZaBEHelper.GetNomProcessProduitsBE joins into the process names
// of the business edition (the installer stops those processes). The real values are unknown: each is made from its
// constant's name. No such process runs on this machine.
namespace MyPackageManager.FW.Class
{
    public static class ProduitResources { public const string CHAINE_SEPERATEUR = "."; }
    public static class TelbeZaIPackageManager { public const string PACKAGE_TELBEZAI = "TelbeZaI"; }
    public static class ConnectBeCsPackageManager { public const string PACKAGE_CONNECTBE = "ConnectBE"; }
    public static class DesignPackageManager { public const string PACKAGE_DESIGN = "Design"; }
    public static class ConnectMobilePackageManager { public const string PACKAGE_CONNECTMOBILE = "ConnectMobile"; }
    public static class ConnectConfiguratorPackageManager { public const string PACKAGE_CONNECT_CFG = "ConnectConfigurator"; }
    public static class ExecutablePackageResource { public const string EXE_RPT = "RPT"; }
    public static class DesignProduitResource
    {
        public const string EXE_DCD = "DCD", EXE_DES5 = "DES5", EXE_DC4 = "DC4", EXE_DC5 = "DC5", EXE_DES6 = "DES6";
    }
    public static class MobileProduitResource { public const string EXE_CFB = "CFB", EXE_CMB = "CMB"; }
    public static class ConnectConfigurator
    {
        public const string CHANGE_VERSION = "ChangeVersion", DESIGNDATAACCESS = "DesignDataAccess", EMAIL_CONFIG = "EmailConfig",
            LICENCE_BE = "LicenceBE", MULTI_BASE = "MultiBase", PARAM_GENERAL = "ParamGeneral", SAUVEGARDE_DESIGN = "SauvegardeDesign";
    }
}

namespace MyPackageManager.FW.Interface { }
namespace MyPackageManager.FW.Object { }
namespace TelbeZa.Package.Base.Referent.IConnect { }
namespace TelbeZa.Package.MobileDataAccess.Connect2 { }
namespace TelbeZa.Package.MyDataGlacier { }
namespace TelbeZa.Package.MyDataOnlineConnect.Services { }
namespace TelbeZa.Package.MyDesign { }
namespace TelbeZa.Package.MyVersion.AutoUpdate { }
