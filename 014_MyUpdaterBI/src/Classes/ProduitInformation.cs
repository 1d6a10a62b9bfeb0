/*
 * Bundles a product with its name, file type, relative folder, file name, total size, content hash
 * and dependencies into a value that the constructor fills once; nothing is validated, so nulls
 * pass through unchanged.
 */
using System.Collections.Generic;
using MyUpdater.BI.MyEnum;

namespace MyUpdater.BI.Classes;

public struct ProduitInformation
{
    public readonly Produit Produit;
    public ProduitInformation
    (
        Produit produit,
        string nomComplet, 
        EnumFileType fileType, 
        string applicationDossierRelatif, 
        string applicationNomFichier, 
        long tailleTotale, 
        string hashContent, 
        List<Dependance> dependances)
    {
        Produit = produit;
        NomComplet = nomComplet;
        FileType = fileType;
        ApplicationDossierRelatif = applicationDossierRelatif;
        ApplicationNomFichier = applicationNomFichier;
        TailleTotale = tailleTotale;
        HashContent = hashContent;
        Dependances = dependances;
    }
    public readonly string NomComplet;
    public readonly EnumFileType FileType;
    public readonly string ApplicationDossierRelatif;
    public readonly string ApplicationNomFichier;
    public long TailleTotale { get; }
    public string HashContent { get; }
    /// <summary>
    /// Only the reference is readonly: the list's contents can still change, and every copy of this
    /// struct points at the same list.
    /// </summary>
    public readonly List<Dependance> Dependances;
}
