/*
 * Contract for checking a file against an expected total size and content hash.
 */
using MyException.FW.Classe;

namespace MyCache.Interface
{
    public interface IControleurCache
    {
        RetourAvecErreur ControlerCache(string fichier,long tailleTotale,string hashContent);
    }
}
