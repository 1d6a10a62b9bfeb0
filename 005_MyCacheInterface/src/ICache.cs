/*
 * Declares a cache contract for downloaded products. Downloads run through a delegate and progress
 * callback the caller supplies. Each operation reports failure through a result object rather than
 * by throwing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MyException.FW.Classe;
using MyPersistance.Interface;
using MyUpdater.BI.Classes;
using MyUpdater.BI.MyEnum;
using MyUpdater.BI.Struct;

namespace MyCache.Interface
{
    public interface ICache
    {
        /// <summary>
        /// Each tuple carries a product, a path, a total size and a content hash. The delegate
        /// receives a product, two strings, a size, a string and the progress callback.
        /// </summary>
        Task<RetourAvecErreur<List<ProduitTelecharged>>> GetProduitsTelecharged(List<(Produit produit, string chemin, long tailleTotale, string hashContent)> produits,
            bool isFromClientUpdater,
            Func<Produit, string, string, long, string, Func<UpdaterProgressionCallbackStruct, Task>, Task<RetourAvecErreur>> telecharger,
            Func<UpdaterProgressionCallbackStruct, Task> callbackTelechargement);
        void Initialiser(IPersistance persistance);
        RetourAvecErreur Vider(bool garderDerniereVersionTelecharged);
        RetourAvecErreur PersisterEditionVersionCompleteTelecharged(EnumEdition edition, MyVersion version);
        List<Produit> GetVersionEditionComplete(EnumEdition edition);
    }
}
