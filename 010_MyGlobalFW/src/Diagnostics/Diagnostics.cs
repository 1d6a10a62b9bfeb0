using MyGlobal.FW.Helper;
using System.Diagnostics;
using System.Net;
using System.Text;

namespace MyGlobal.FW.Diagnostics;

//Comportement orientés' diagnostics
public static class Diagnostics
{
    /// <summary>
    /// Argument key that Initialiser looks for to switch IsActif on.
    /// </summary>
    public const string DIAGNOSTICS = "diagnostics";

    /// <summary>
    /// Startup values. Flags not set here start false.
    /// </summary>
    static Diagnostics()
    {
        IsActif = false;
        IsVerifierNomProprieteBinded = false;
        IsFiger = true;
        IsEnregistrerExcel = true;
        IsInsererValeurDansETL = true;
        IsGriserModeleNonCharged = false;
        IsLogCacheFichier = false;
        IsLogRequetesWebService = false;
        IsServiceWCF = false;
    }

    //Filtre du poste pour éviter d'utiliser par erreur des comportements dangereux
    private static bool IsPosteGenerique(string nomMachine)
        => string.Equals(Dns.GetHostName(), nomMachine, StringComparison.OrdinalIgnoreCase);

    //Filtre du poste pour éviter d'utiliser les comportements dangereux sur un poste distribué
    [Conditional("DEBUG")]
    private static void ActionSiPosteVBL(Action action)
    {
    }

    /// <summary>
    /// Compares with Dns.GetHostName(), ignoring case, on every call.
    /// </summary>
    private static bool IsPosteVBL()
        => IsPosteGenerique("poste01.example");

    private static bool IsPosteTKA()
        => IsPosteGenerique("poste02.example");

    //Filtre du poste pour éviter d'utiliser les comportements dangereux sur un poste distribué
    [Conditional("DEBUG")]
    private static void ActionSiPosteTKA(Action action)
    {
    }

    public static bool IsPostePAL()
        => IsPosteGenerique("poste03.example");

    public static bool IsPosteABA()
        => IsPosteGenerique("poste04.example");

    //Filtre du poste pour éviter d'utiliser les comportements dangereux sur un poste distribué
    [Conditional("DEBUG")]
    private static void ActionSiPosteMDU(Action action)
    {
    }

    //Filtre du poste pour éviter d'utiliser les comportements dangereux sur un poste distribué
    [Conditional("DEBUG")]
    private static void ActionSiPosteABA(Action action)
    {
    }

    //Filtre Debug pour éviter d'utiliser les comportements dangereux sur un poste distribué
    [Conditional("DEBUG")]
    private static void ActionSiDebug(Action action)
    {
    }

    //Filtre Debug pour éviter d'utiliser les comportements dangereux sur un poste distribué
    [Conditional("DEBUG")]
    private static void ActionSiSurLePoste(Func<bool> isBonPoste, Action action)
    {
        // With Conditional("DEBUG"), callers built without DEBUG drop the whole call, including
        // evaluation of its arguments.
        if (isBonPoste())
        { action(); }
    }

    private static bool _IsActif;

    /// <summary>
    /// Vraie si on est en mode diagnostic.
    /// Utilisée pour conditionner les reprises d'erreur
    /// </summary>
    public static bool IsActif
    {
        get => _IsActif;

        set
        {
            // Logs only on a true to false change, but logs "actif" on every true assignment,
            // repeated ones included.
            if (_IsActif && !value) ConsoleHelper.WriteLine("Diagnostic inactif");

            _IsActif = value;

            if (value) ConsoleHelper.WriteLine("Diagnostic actif");
        }

    }

    /// <summary>
    /// Vraie si on veut activer la vérification stricte de l'existence des propriétés bindées
    /// </summary>
    public static bool IsVerifierNomProprieteBinded
    {
        get;
        set;
    }

    /// <summary>
    /// Vraie si l'argument mode diago est bonne
    /// </summary>
    /// <param name="args"></param>
    public static void Initialiser(IEnumerable<string> args)
    {
        //Si l'on veut positionner IsActif à true, ce n'est possible que si on est en debug
        //Sinon s'il n'est pas positionné à true, il peut être positionné à false pour toutes les conditions
        if (!IsActif && args.ArgsContientCle(DIAGNOSTICS)) IsActif = true;
    }

    /// <summary>
    /// Si on défini Figer, lors du traitement contractuel, on fige la modélisation. Le fait de l'actualiser n'impactera pas le résultat. Si Figer est false, 
    /// le résultat peut changer si on met à jour à nouveau le modèle entre deux traitements contractuels
    /// </summary>
    public static bool IsFiger { get; set; }

    /// <summary>
    /// Lors de l'export, on peut spécififer si on enregistre excel dans le répertoire token. 
    /// Si ce n'est pas le répertoire token, on va quand même enregistrer dans le token_local
    /// </summary>
    public static bool IsEnregistrerExcel { get; set; }

    /// <summary>
    /// Pour savoir si le moteur de reportin est local (nécessite un serveur postgre installé
    /// ou on utilisera le serveur PG de la prod
    /// </summary>
    public static bool IsMoteurReportingLocal { get; set; }

    /// <summary>
    /// Pour savoir si le moteur de requeet analytique est local (nécessite un réseau FMO
    /// configuré) ou on utilisera le moteur du serveur H2
    /// </summary>
    public static bool IsMoteurRequetageLocal { get; set; }

    /// <summary>
    /// Not set in the static constructor, so this and the flags below without a value there start
    /// false.
    /// </summary>
    public static bool IsDesactiverTopMost { get; set; }

    public static bool IsBreakerSiOperationNonReussi { get; set; }

    public static bool IsInsererValeurDansETL { get; set; }

    public static bool IsGriserModeleNonCharged { get; set; }

    public static bool IsMoteurCascade { get; set; }

    public static bool IsLogCacheFichier { get; set; }

    public static bool IsLogRequetesWebService { get; set; }

    public static bool IsServiceWCF { get; set; }

    /// <summary>
    /// Returns the same sequence without enumerating or copying it.
    /// </summary>
    public static IEnumerable<T> ToDebugList<T>(this IEnumerable<T> collection)
    {
        return collection;
    }

    /// <summary>
    /// Effectue un export des informations des diagnostics
    /// </summary>
    /// <returns></returns>
    public static string Informations()
    {
        // Only the flags listed here appear in the export. A new flag needs its own line to show
        // up.
        StringBuilder b = new();
        b.AppendLine("IsActif : " + IsActif.ToString());
        b.AppendLine("IsFiger : " + IsFiger.ToString());
        b.AppendLine("IsEnregistrerExcel : " + IsEnregistrerExcel.ToString());
        b.AppendLine("IsMoteurReportingLocal : " + IsMoteurReportingLocal.ToString());
        b.AppendLine("IsMoteurRequetageLocal : " + IsMoteurRequetageLocal.ToString());
        b.AppendLine("IsDesactiverTopMost : " + IsDesactiverTopMost.ToString());
        b.AppendLine("IsBreakerSiOperationNonReussi : " + IsBreakerSiOperationNonReussi.ToString());
        b.AppendLine("IsInsererValeurDansETL : " + IsInsererValeurDansETL.ToString());
        b.AppendLine("IsGriserModeleNonCharged : " + IsGriserModeleNonCharged.ToString());
        b.AppendLine("IsMoteurCascade : " + IsMoteurCascade.ToString());
        b.AppendLine("IsLogCacheFichier : " + IsLogCacheFichier.ToString());

        return b.ToString();
    }
}
