using System;
using System.Collections.Generic;
using MyException.FW.Classe;
using MyUpdater.BI;
using MyUpdater.BI.Classes;
using MyUpdater.BI.MyEnum;

namespace MyUpdaterAPI.Interface;

/// <summary>
/// Client contract for the update service. Every call returns a RetourAvecErreur, so callers check
/// it for an error before reading the value. The interface extends IDisposable, so whoever creates
/// a client owns it and must dispose of it when done. Products are requested as product and
/// platform pairs. LastVersion and ProductsInformations also take an edition and a channel code,
/// which IsChannelExiste or AllChannels can confirm beforehand.
/// </summary>
public interface IUpdaterAPIClient : IDisposable
{
    /// <summary>Permet de vérifier la connexion à l'API</summary>
    /// <returns>La date du serveur</returns>
    RetourAvecErreur<string> Ping();

    /// <summary>Permet de récupérer la liste des produits avec les informations pour une liste de produit donnée</summary>
    /// <param name="edition">Edition de l'utilisateur</param>
    /// <param name="produitsList">Liste des produits et de leurs plateforme</param>
    /// <param name="channelCode">Channel sur le quel chercher</param>
    /// <returns>La liste des produits avec leurs informations</returns>
    RetourAvecErreur<List<Produit>> LastVersion(EnumEdition edition, IEnumerable<(EnumProduit produit, EnumPlatform platform)> produitsList,
        string channelCode);

    /// <summary>Permet de récupérer la liste des produits avec les informations pour une liste de produit donnée</summary>
    /// <param name="edition">Edition de l'utilisateur</param>
    /// <param name="produits">Liste des produits avec leurs informations</param>
    /// <param name="channelCode">Channel sur le quel chercher</param>
    /// <returns>La liste des produits avec leurs informations</returns>
    RetourAvecErreur<List<ProduitInformation>> ProductsInformations(EnumEdition edition, IEnumerable<Produit> produits,
        string channelCode);

    /// <summary>Permet de récupérer la liste des produits avec les informations pour une liste de produit donnée</summary>
    /// <param name="codeProduitn">Code produit échpe</param>
    /// <param name="produits">Liste des produits et de leurs plateforme</param>
    /// <returns>La liste des produits avec leurs informations</returns>
    RetourAvecErreur<List<ProduitInformation>> ProductsInformationsParCode(string codeProduitn,
        IEnumerable<(EnumProduit produit, EnumPlatform platform)> produits);

    /// <summary>Récupérer directement l'URL du produit</summary>
    /// <param name="edition">Edition du produit</param>
    /// <param name="nomComplet">Nom complet du produit</param>
    /// <returns>L'URL du produit</returns>
    RetourAvecErreur<string> GetProductURL(EnumEdition edition, string nomComplet);

    /// <summary>Savoir si un channel existe</summary>
    /// <param name="channelCode">Code du channel</param>
    /// <returns>True si le channel existe</returns>
    RetourAvecErreur<bool> IsChannelExiste(string channelCode);

    /// <summary>Récupérer la liste des channels</summary>
    /// <returns>Liste des channels connus</returns>
    RetourAvecErreur<List<Channel>> AllChannels();
}
