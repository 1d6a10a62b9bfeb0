/*
 * Checks round trips through the persistence layer: installed-product lists through compressed
 * Base64 text and through Copy, referent config through XML, and a binary read that stops at a
 * given key. It also checks equality between product subclasses and what loading does on empty or
 * damaged input. LireXML turns an XML string into a group, and ChargerConfig loads that group into
 * a ConfigReferent and asserts that the load succeeded.
 */
using System.Text;
using System.Xml;

using MyPersistance.FW.Persistance.Classe;
using MyPersistance.FW.Persistance.Interface;
using MyUpdater.BI.Classes;
using MyUpdater.BI.MyEnum;
using Xunit;

namespace UpdaterService.Tests;

public class PersistanceTests
{
    private static GroupePersistantDico LireXML(string xml) =>
        ConvertisseurFromXML.GroupeFromXML(new MemoryStream(Encoding.UTF8.GetBytes(xml)), null, false);

    private static ConfigReferent ChargerConfig(string xml)
    {
        var config = new ConfigReferent();
        // Asserting here makes a failed load stop the test at the load step instead of at a later
        // field comparison.
        Assert.True(config.Charger(LireXML(xml), EnumEnregistrerArgs.Execution, false).IsOperationReussie);
        return config;
    }

    [Fact]
    public void ProduitInstalledListe_RelueDuBinaire_EstEgale()
    {
        var liste = new ProduitInstalledListe();
        liste.Produits.Add(new ProduitInstalled(new Produit(EnumProduit.UpdaterService, new MyVersion("2.1.0"), EnumPlatform.X86), "/opt/updater", "MyUpdaterService"));
        // A subclass entry goes into the list so the read-back can show that the concrete type and
        // its extra field survive.
        liste.Produits.Add(new ProduitInstalledCenter(new MyVersion("10.4"), EnumPlatform.X64, "/opt/center", 8080, true));
        liste.RepertoireDInstallationParEdition[EnumEdition.BusinessEvolution] = "/opt/be";

        // Saved as compressed Base64 text, read back from that text.
        var texte = liste.Enregistrer(EnumEnregistrerArgs.Execution).GetMessage();
        var relue = new ProduitInstalledListe();
        Assert.True(relue.Charger(new GroupePersistantBinaire(texte), EnumEnregistrerArgs.Execution, false).IsOperationReussie);

        // List equality covers both the products and the per-edition install folders.
        Assert.Equal(liste, relue);
        Assert.IsType<ProduitInstalledCenter>(relue.Produits[1]);
        Assert.Equal(8080, ((ProduitInstalledCenter)relue.Produits[1]).PortDuSite);
    }

    [Fact]
    public void ProduitInstalledListe_CopieeEstEgale()
    {
        var liste = new ProduitInstalledListe();
        liste.Produits.Add(new ProduitInstalledServeurBE(new MyVersion("5.0"), EnumPlatform.X64, "/opt/server", "admin", "s", "m"));
        var copie = new ProduitInstalledListe();

        copie.Copy(liste, CopyArgs.Defaut);

        Assert.Equal(liste, copie);
        // The copied Login is a field of the subclass only, so the copy must have built a
        // ProduitInstalledServeurBE.
        Assert.Equal("admin", Assert.IsType<ProduitInstalledServeurBE>(copie.Produits.Single()).Login);
    }

    [Fact]
    public void ProduitsInstalles_DifferentsParUnChampDeSousClasse_NeSontPasEgaux()
    {
        var version = new MyVersion("5.0");
        // The two instances differ only in port, 8080 against 8081, so equality has to compare the
        // subclass field.
        Assert.NotEqual(new ProduitInstalledCenter(version, EnumPlatform.X64, "/opt/center", 8080, false), new ProduitInstalledCenter(version, EnumPlatform.X64, "/opt/center", 8081, false));
        Assert.NotEqual(new ProduitInstalledServeurBE(version, EnumPlatform.X64, "/opt/server", "admin", "s", "m"), new ProduitInstalledServeurBE(version, EnumPlatform.X64, "/opt/server", "admin", "s", "autre"));
    }

    [Fact]
    public void Binaire_LuJusquAUneCleDUnGroupeImbrique_SArreteAToutNiveau()
    {
        var produit = new GroupePersistantDico("Produit");
        produit.AjouterValeur("MyService", "Nom");
        produit.AjouterValeur("2.0", "Version");
        produit.AjouterValeur("x86", "Plateforme");
        var racine = new GroupePersistantDico("Racine");
        racine.Add(produit);
        racine.AjouterValeur("/opt", "Dossier");
        using var flux = new MemoryStream();
        racine.ToBinaire(new BinaryWriter(flux));

        // The stream must be rewound after writing, or the read would start at the end.
        flux.Position = 0;
        // Reading stops at the key Version: inside Produit, Plateforme is skipped, and the outer
        // Dossier is not read either, so the stop applies at every nesting level.
        var relu = (GroupePersistantDico)ConvertisseurFromBinaire.CreerFromBinaire(new BinaryReader(flux), "Version");

        Assert.False(relu.Contains("Dossier"));
        Assert.Equal(["Nom", "Version"], ((GroupePersistantDico)relu.Single()).Select(d => d.Cle));
    }

    [Fact]
    public void ConfigReferent_RelueDuXML_EstEgale()
    {
        var config = new ConfigReferent("referent.local", 9096, EnumModeReferent.Referent) { ChannelCode = "beta" };
        // The group is keyed by config.Cle, which is the key that Charger reads back.
        var groupe = new GroupePersistantDico(config.Cle);
        config.Enregistrer(groupe, EnumEnregistrerArgs.Execution);

        var relue = ChargerConfig(groupe.ToStringXML());

        Assert.Equal((config.IdServiceUpdater, config.Host, config.Port, config.Mode, config.ChannelCode), (relue.IdServiceUpdater, relue.Host, relue.Port, relue.Mode, relue.ChannelCode));
    }

    /// <summary>
    /// Neither document has a Mode key: with only Host present the mode comes out as Managed, and
    /// with IsUseManaged false it comes out as UnManaged.
    /// </summary>
    [Theory]
    [InlineData("<Updater><Host>h</Host></Updater>", EnumModeReferent.Managed)]
    [InlineData("<Updater><IsUseManaged>false</IsUseManaged></Updater>", EnumModeReferent.UnManaged)]
    public void ConfigReferent_SansMode_DeduitDesAnciennesCles(string xml, EnumModeReferent attendu)
    {
        Assert.Equal(attendu, ChargerConfig(xml).Mode);
    }

    [Fact]
    public void Lecture_DeRienOuDeDonneesAbimees_SuitLeCheminDuCode()
    {
        // Nothing saved: the binary group is empty, loading succeeds and leaves the defaults; an empty XML stream gives no group.
        var liste = new ProduitInstalledListe();
        // An empty string yields an empty binary group; loading succeeds and leaves the list with
        // no products.
        Assert.True(liste.Charger(new GroupePersistantBinaire(string.Empty), EnumEnregistrerArgs.Execution, false).IsOperationReussie);
        Assert.Empty(liste.Produits);
        Assert.Null(ConvertisseurFromXML.GroupeFromXML(new MemoryStream(), null, false));

        // Damaged: text that is not Base64, or not XML, throws.
        Assert.Throws<FormatException>(() => liste.Charger(new GroupePersistantBinaire("pas du base64 !"), EnumEnregistrerArgs.Execution, false));
        Assert.Throws<XmlException>(() => LireXML("<Updater><Host>"));
    }
}
