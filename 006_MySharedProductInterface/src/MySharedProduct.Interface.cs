using System.Collections.Generic;
using MyException.FW.Classe;
using MyUpdater.BI.Classes;
using MyUpdater.BI.MyEnum;
using MyUpdater.BI.Struct;
using System.Threading.Tasks;
using MyException.FW.Interface;
using System;

namespace MySharedProduct.Interface;

/// <summary>
/// Interface définissant les méthodes et propriétés nécessaires pour le client de partage des produits
/// </summary>
public interface IPartageProduitClient : IDisposable
{
    /// <inheritdoc cref="MyUpdater.Interface.IClientUpdater.LastVersion(EnumEdition, IEnumerable{ValueTuple{EnumProduit, EnumPlatform}}, bool)" />
    public abstract RetourAvecErreur<List<Produit>> LastVersion(EnumEdition edition, IEnumerable<(EnumProduit product, EnumPlatform platform)> produitsList, bool isLastPublished);
    /// <inheritdoc cref="MyUpdater.Interface.IClientUpdater.ProductsInformations(EnumEdition, IEnumerable{Produit})" />
    public abstract RetourAvecErreur<List<ProduitInformation>> ProductsInformations(EnumEdition edition, IEnumerable<Produit> produits);
    /// <inheritdoc cref="MyUpdater.Interface.IClientUpdater.ProductInformationsParCode(string, IEnumerable{ValueTuple{EnumProduit, EnumPlatform}})" />
    public abstract RetourAvecErreur<List<ProduitInformation>> ProductsInformationsParCode(string code, IEnumerable<(EnumProduit product, EnumPlatform platform)> produits);
    /// <inheritdoc cref="MyUpdater.Interface.IClientUpdater.GetFile(Produit, long, long, string, string, string, Func{UpdaterProgressionCallbackStruct, Task})" />
    public abstract Task<IRetourAvecErreur> GetFile(Produit produit, long tailleTotale, string detailEtape, string nomComplet, string cheminFichierTelecharge, Func<UpdaterProgressionCallbackStruct, Task> callbackProgressionTelechargement);

    /// <summary>
    /// Teste la connexion au serveur Shared
    /// </summary>
    public abstract RetourAvecErreur<string> Ping();
}
