/*
 * Yields eleven strings in a fixed order, each from c.ar with its own integer argument. As an
 * iterator it calls c.ar lazily, once per element while a caller enumerates, and again on every
 * new enumeration.
 */
using MyTranslation.FW;
using System.Collections.Generic;

namespace MyUpdater.BI.Helpers
{
    public static class TelbeZaBEHelper
    {
        private static IEnumerable<string> GetReportLabels()
        {
            yield return c.ar(-127971837);
            yield return c.ar(-127971817);
            yield return c.ar(-127971807);
            yield return c.ar(-127971786);
            yield return c.ar(-127971763);
            yield return c.ar(-127971745);
            yield return c.ar(-127971732);
            yield return c.ar(-127971716);
            yield return c.ar(-127971709);
            yield return c.ar(-127971694);
            yield return c.ar(-127971671);
        }
    }
}
