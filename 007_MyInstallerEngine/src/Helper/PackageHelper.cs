/*
 * Unpacks a product's zip archive into its install folder with SharpZipLib's FastZip. On systems
 * other than Windows, it then reopens the archive and applies the Unix permission bits stored in
 * its entries. Any failure is logged and returned with a translated message that names the product
 * and the archive.
 */
using ICSharpCode.SharpZipLib.Zip;
using MyException.FW.Classe;
using MyGlobal.FW.Helper;
using MyTranslation.FW;
using MyUpdater.BI.MyEnum;

namespace MyInstaller.Engine.Helper;

/// <summary>
/// Déploiement des packages (archives zip) des produits
/// </summary>
public static class PackageHelper
{
    /// <summary>
    /// Extraire le package dans le répertoire d'installation, en gardant les droits d'exécution des fichiers
    /// zippés sous Unix
    /// </summary>
    public static RetourAvecErreur Deployer(string cheminFichierAInstaller, string cheminRepertoireDInstallation, EnumProduit produit)
    {
        try
        {
            new FastZip().ExtractZip(cheminFichierAInstaller, cheminRepertoireDInstallation, null);
            if (!OperatingSystem.IsWindows())
            {
                using ZipFile zip = new(cheminFichierAInstaller);
                foreach (ZipEntry entree in zip)
                {
                    // The Unix mode sits in the upper 16 bits of the attributes. For example,
                    // 0x81ED0000 >> 16 gives 0x81ED, and & 0xFFF gives 0x1ED, which is octal 755
                    // (rwxr-xr-x); the file-type bits are dropped.
                    int mode = (entree.ExternalFileAttributes >> 16) & 0xFFF;
                    // Only file entries made on Unix that carry a mode get one applied; all other
                    // entries keep their extracted defaults.
                    if (entree.IsFile && entree.HostSystem == (int)HostSystemID.Unix && mode != 0)
                    {
                        File.SetUnixFileMode(Path.Combine(cheminRepertoireDInstallation, entree.Name), (UnixFileMode)mode);
                    }
                }
            }

            return RetourAvecErreur.OperationReussie;
        }
        catch (Exception ex)
        {
            Journal.EcrireException(ex);
            return new RetourAvecErreur(ex, true, string.Format(Traduction.rs_ErreurInstall0, produit.GetLibelle(), cheminFichierAInstaller));
        }
    }
}
