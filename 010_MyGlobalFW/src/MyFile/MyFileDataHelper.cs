using System.Text;

namespace MyFile.Data.Helper
{
    public static class PathHelper
    {
        public static string? GetNomDossier(string chemin) => Path.GetDirectoryName(chemin);

        public static string GetNomFichier(string chemin, bool isAvecExtension)
            => isAvecExtension ? Path.GetFileName(chemin) : Path.GetFileNameWithoutExtension(chemin);

        public static string GetExtension(string chemin) => Path.GetExtension(chemin);

        public static string Combiner(string? dossier, string nom) => Path.Combine(dossier ?? string.Empty, nom);

        /// <summary>
        /// The temporary folder, with its final separator.
        /// </summary>
        public static string GetDossierTemporaire() => Path.GetTempPath();
    }

    public static class InsureAntiSlashFinalHelper
    {
        /// <summary>
        /// Adds the final separator when the path has none.
        /// </summary>
        public static string InsureAntiSlashFinal(string? chemin)
        {
            chemin ??= string.Empty;
            return chemin.EndsWith('\\') || chemin.EndsWith('/') ? chemin : chemin + Path.DirectorySeparatorChar;
        }
    }

    public static class DirectoryHelper
    {
        public static bool IsDossierExiste(string? chemin) => Directory.Exists(chemin);

        public static void CreerDossier(string chemin) => Directory.CreateDirectory(chemin);

        public static void SupprimerDossier(string chemin, bool isRecursif) => Directory.Delete(chemin, isRecursif);

        /// <summary>
        /// The sub-folders of chemin, optionally filtered by a pattern.
        /// </summary>
        public static IEnumerable<string> EnumererDossiers(string chemin, bool isCheminComplet, string? filtre, bool isRecursif)
        {
            var dossiers = Directory.EnumerateDirectories(chemin, filtre ?? "*", isRecursif ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
            return isCheminComplet ? dossiers : dossiers.Select(d => Path.GetFileName(d));
        }

        /// <summary>
        /// The name of the folder itself, without its parents.
        /// </summary>
        public static string GetNomDossier(string chemin) => Path.GetFileName(chemin.TrimEnd('\\', '/'));

        /// <summary>
        /// The full path of the folder that holds chemin (a file or a folder).
        /// </summary>
        public static string? GetCheminCompletParent(string chemin) => Path.GetDirectoryName(chemin.TrimEnd('\\', '/'));

        public static string? GetNomCompletDossierParent(string chemin) => GetCheminCompletParent(chemin);
    }

    public static class FileHelper
    {
        public static bool IsFichierExiste(string? chemin) => File.Exists(chemin);

        public static void SupprimerFichier(string chemin) => File.Delete(chemin);

        public static void DeplacerFichier(string source, string destination) => File.Move(source, destination, true);

        /// <summary>
        /// Appends one line; the header is written first when given.
        /// </summary>
        public static void EcrireLigne(string chemin, Encoding encoding, string ligne, string? entete)
        {
            using var writer = new StreamWriter(chemin, true, encoding);
            if (entete != null) { writer.WriteLine(entete); }
            writer.WriteLine(ligne);
        }

        /// <summary>
        /// The lines of the file, or false when it cannot be read.
        /// </summary>
        public static (bool, IEnumerable<string>?) LireLigne(string chemin, Encoding encoding)
        {
            try { return (true, File.ReadAllLines(chemin, encoding)); }
            catch (Exception) { return (false, null); }
        }

        /// <summary>
        /// Past tailleMax bytes, keeps the newest half of the lines (and the header line when asked).
        /// </summary>
        public static void GestionTailleFichier(string chemin, Encoding encoding, int tailleMax, bool isGarderEntete)
        {
            if (!File.Exists(chemin) || new FileInfo(chemin).Length <= tailleMax) { return; }
            var lignes = File.ReadAllLines(chemin, encoding);
            var garder = lignes.Skip(lignes.Length / 2);
            if (isGarderEntete && lignes.Length > 0) { garder = garder.Prepend(lignes[0]); }
            File.WriteAllLines(chemin, garder, encoding);
        }
    }
}
