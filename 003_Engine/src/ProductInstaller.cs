/*
 * Sets up one installer for a requested product. It reads the shared installed-product list, picks
 * the platform, keeps the icon flag and then calls pa. For editions other than Family, when ov()
 * returns null, it passes a path from InstallPaths.eb to dk, calls dk(true) and then calls pd. For
 * the Installer product with a non-null ov(), dp receives that object's installation folder.
 */
using VallaRix.FW;
using TelbeZa.Package;
using TelbeZa.Package.MyVersion;
using MyUpdater.BI.Classes;
using MyUpdater.BI.MyEnum;
using MyUpdaterService.Engine;

internal sealed partial class ProductInstaller
{
    private readonly ProduitInstalledListe ct;
    private MyVersion cx = MyVersion.Empty;
    private readonly EnumProduit cu;
    private readonly EnumPlatform cv;
    private readonly bool cw;
    private ProduitInstalled cy;
    private l cz;
    private bool da;
    private EnumFileType db;
    private string dc;
    private string dd;
    private string de;
    private string df;
    private string dg;
    private string dh;
    private long di;
    private string dj;

    public ProductInstaller(ProduitDemanded produitDemanded, ProduitDemandedList produitDemandedList)
    {
        ct = UpdaterServiceEngine.GetProduitInstalledListe();

        cu = produitDemanded.EnumProduit;
        // A Client takes the add-ins platform and a MyUpdater takes the server platform when the
        // request has one; otherwise the product's own platform is used. The server platform is
        // always set for lists built by ProduitDemandedList's constructor.
        if (oq() == EnumProduit.Client)
        {
            EnumPlatform? lv_platformClient = produitDemandedList.GetPlatformAddInsOffice();
            cv = lv_platformClient ?? produitDemanded.Platform;
        }
        else if (oq() == EnumProduit.MyUpdater)
        {
            EnumPlatform? lv_platformMyUpdater = produitDemandedList.GetServerPlatform();
            cv = lv_platformMyUpdater ?? produitDemanded.Platform;
        }
        else
        {
            cv = produitDemanded.Platform;
        }
        cw = produitDemanded.IsIconeACreer;

        pa();

        // This block is skipped for the Family edition and whenever ov() already returns an
        // object.
        if (oq().ToEdition() != EnumEdition.Family && ov() is null)
        {
            dk(InstallPaths.eb(produitDemanded, produitDemandedList));
            dk(true);
            pd();
        }

        // on force le répertoire si installer
        if (oq() == EnumProduit.Installer && ov() != null)
        {
            dp(ov().CheminRepertoireInstallationProduit);
        }
    }
}
