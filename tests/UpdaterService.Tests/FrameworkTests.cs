/*
 * Unit tests of framework helpers, each test standing alone. They cover result objects, with their
 * conversion and DataContract serialisation, the error journal, translations, product
 * descriptions, the two retry helpers, the timers and the MyDES round trip.
 */
using System.Runtime.Serialization;
using MyException.FW.Classe;
using MyException.FW.Interface;
using MyGlobal.FW.Cryptage;
using MyGlobal.FW.Helper;
using MyTranslation.FW;
using MyUpdater.BI.MyEnum;
using Xunit;

namespace UpdaterService.Tests;

public class FrameworkTests
{
    [Fact]
    public void UnRetourEnEchecPorteSonMessageEtSonExceptionJusquAuAppelant()
    {
        // The true flag goes with an exception and a message. ToRetour<string> must keep the
        // failure, message, detail and call stack while changing the value type.
        var retour = new RetourAvecErreur<int>(new InvalidOperationException("disque plein"), true, "Echec de la copie");
        RetourAvecErreur<string> transmis = retour.ToRetour<string>();

        Assert.False(transmis.IsOperationReussie);
        Assert.False(transmis.IsAnnuled);
        Assert.Equal("Echec de la copie", transmis.MessageErreur);
        Assert.Contains("disque plein", transmis.DetailErreur);
        Assert.True(transmis.IsException);
        Assert.Contains("disque plein", transmis.PileAppel);

        // An OperationCanceledException marks the result as cancelled.
        Assert.True(new RetourAvecErreur(new OperationCanceledException()).IsAnnuled);
        // A result that is both cancelled and successful is refused with InterneException.
        Assert.Throws<VallaRix.FW.Classe.InterneException>(() => new RetourAvecErreur(true, true, "annulé et réussi"));
    }

    [Fact]
    public void UnRetourAvecWarningSeSerialiseSousLesNomsDeSonContrat()
    {
        var serialiseur = new DataContractSerializer(typeof(RetourAvecErreurEtWarning<int>));
        using var flux = new MemoryStream();
        serialiseur.WriteObject(flux, new RetourAvecErreurEtWarning<int>(7, EnumRetour.Warning, "espace faible", ""));
        // Resultat is written under its contract name Result, as the enum's name "Warning".
        Assert.Contains("<Result>Warning</Result>", System.Text.Encoding.UTF8.GetString(flux.ToArray()));

        flux.Position = 0;
        var relu = (RetourAvecErreurEtWarning<int>)serialiseur.ReadObject(flux);
        Assert.Equal((7, EnumRetour.Warning, "espace faible"), (relu.Retour, relu.Resultat, relu.Message));
    }

    [Fact]
    public void LeJournalEcritUneEntreeDansSonFichier()
    {
        var dossier = Directory.CreateTempSubdirectory().FullName;
        // The journal's header line is the name and version, here "Service 1.2.3". Each entry line
        // then ends with " - " and the message.
        Journal.Initialiser("Service", dossier, "1.2.3");

        Journal.EcrireErreur("connexion refusée");

        var lignes = File.ReadAllLines(Path.Combine(dossier, "LogError.txt"));
        Assert.Equal("Service 1.2.3", lignes[0]);
        Assert.EndsWith(" - connexion refusée", lignes[1]);
    }

    [Fact]
    public void LaTraductionDonneLeTexteFrancaisOuLeMarqueurDeCleInconnue()
    {
        Assert.Equal("Oui", Traduction.rs_Yes);
        // Asking for en-US still gives the French text.
        Assert.Equal("Oui", Traduction.GetRessource("rs_Yes", new System.Globalization.CultureInfo("en-US")));
        // An unknown key gives a marker string instead of throwing.
        Assert.Equal("#Ressource introuvable : rs_Inconnue", Traduction.GetRessource("rs_Inconnue", null));
    }

    [Fact]
    public void ChaqueProduitBEASaDescription()
    {
        Assert.All(EnumProduitManagerHelper.GetProduitsBE(), produit => Assert.NotEmpty(produit.GetDescription()));
    }

    [Fact]
    public async Task LaRelanceSArreteApresLeNombreDEssaisDonne()
    {
        int appels = 0;
        // With 1 and 2, an action that always fails is called 3 times: once, then twice more. The
        // second case succeeds on call 2 and stops there, though 5 were allowed.
        var echec = await RetryRetourAvecErreurHelper.RetryRetourAvecErreurAsync(() => { appels++; return Task.FromResult(new RetourAvecErreur(false, "ko")); }, 1, 2);
        Assert.False(echec.IsOperationReussie);
        Assert.Equal(3, appels);

        appels = 0;
        var reussite = await RetryRetourAvecErreurHelper.RetryRetourAvecErreurAsync(() => Task.FromResult(new RetourAvecErreur(++appels == 2, "")), 1, 5);
        Assert.True(reussite.IsOperationReussie);
        Assert.Equal(2, appels);
    }

    [Fact]
    public async Task LaRelanceRendUnSuccesSansAttendre()
    {
        var chrono = System.Diagnostics.Stopwatch.StartNew();
        // With 2000 and 2, an action that succeeds at once must return without any wait, so the
        // whole test stays under 2000 ms.
        Assert.Equal(1, VallaRix.FW.Helper.RetryHelper.RetryCatch(() => 1, 2000, 2));
        Assert.Equal(2, await VallaRix.FW.Helper.RetryHelper.RetryCatchAsync(() => Task.FromResult(2), 2000, 2));
        Assert.True(chrono.ElapsedMilliseconds < 2000);
    }

    [Fact]
    public void UnChronometreArreteApresUneReinitialisationSExporte()
    {
        // IsActif is global, so the finally block turns it off again for the other tests.
        MyGlobal.FW.Diagnostics.Diagnostics.IsActif = true;
        try
        {
            var instance = new object();
            MyGlobal.FW.Diagnostics.ChronometreManager.Lancer(instance, "Copier");
            // The timer is started, reset and then stopped. The export still lists it, with 0
            // calls.
            MyGlobal.FW.Diagnostics.ChronometreManager.ReInitialiser();
            MyGlobal.FW.Diagnostics.ChronometreManager.Arreter(instance, "Copier");
            Assert.Contains("System.Object - Copier : (0 appels)", MyGlobal.FW.Diagnostics.ChronometreManager.Export());
        }
        finally { MyGlobal.FW.Diagnostics.Diagnostics.IsActif = false; }
    }

    [Theory]
    [InlineData("MotDePasse!", "Administrateur")]
    [InlineData("abc", null)]
    public void MyDESDecrypteCeQuIlACrypte(string motDePasse, string sel)
    {
        // A null salt is accepted. The encrypted text must differ from the input and decrypt back
        // to it with the same salt.
        var crypte = MyDES.Crypter(motDePasse, sel);
        Assert.NotEqual(motDePasse, crypte);
        Assert.Equal(motDePasse, MyDES.DeCrypter(crypte, sel));
    }
}
