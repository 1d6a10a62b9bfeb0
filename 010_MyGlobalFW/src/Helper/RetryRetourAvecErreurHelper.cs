using MyException.FW.Interface;

namespace MyGlobal.FW.Helper;

public static class RetryRetourAvecErreurHelper
{        
    /// <summary>
    /// Retry a function until a result succeded.
    /// </summary>
    /// <param name="fonction">The function.</param>
    /// <param name="delai">The delai in ms.</param>
    /// <param name="nbEssaiMax">The NB essai maximum.</param>
    /// <returns></returns>
    public static T RetryRetourAvecErreur<T>(Func<T> fonction, int delai, int nbEssaiMax) where T : IRetourAvecErreur
    {
        var nbEssai = 0;
        T resultat;
        while (true)
        {
            resultat = fonction.Invoke();
            if (resultat.IsOperationReussie) break;
            if (nbEssai == nbEssaiMax) return resultat;
            nbEssai++;
            Thread.Sleep(nbEssai * delai);
        }
        return resultat;
    }
    /// <summary>
    /// Retry a function until a result succeded.
    /// </summary>
    /// <param name="fonction">The function.</param>
    /// <param name="delai">The delai in ms.</param>
    /// <param name="nbEssaiMax">The NB essai maximum.</param>
    /// <returns></returns>
    public static async Task<T> RetryRetourAvecErreurAsync<T>(Func<Task<T>> fonction, int delai, int nbEssaiMax) where T : IRetourAvecErreur
    {
        var nbEssai = 0;
        T resultat;
        while (true)
        {
            resultat = await fonction.Invoke();
            if (resultat.IsOperationReussie) break;
            if (nbEssai == nbEssaiMax) return resultat;
            nbEssai++;
            await Task.Delay(nbEssai * delai);
        }
        return resultat;
    }
}
