/*
 * Two localized texts, each read by its own key in the culture that StringResources.nq() returns.
 */
namespace MyTranslation.FW
{
    public static partial class Traduction
    {
        public static string rs_FinanceSetupExeName => GetRessource("rs_FinanceSetupExeName", StringResources.nq());

        public static string rs_UpdaterEstPret => GetRessource("rs_UpdaterEstPret", StringResources.nq());
    }
}
