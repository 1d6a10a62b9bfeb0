/*
 * Supplies fixed product sequences for display and a filter that picks products by edition. The
 * two display lists are hand-written yield sequences, so each enumeration restarts from the first
 * entry and the order is exactly as written. The edition filter instead walks every EnumProduit
 * value and keeps those for which ToEdition returns the requested edition.
 */
using MyUpdater.BI.Persistance;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MyUpdater.BI.MyEnum
{
    public static partial class EnumProduitHelper
    {
        /// <summary>
        /// Display order for all products: third-party prerequisites first, then the updater, then
        /// TelbeZa and the BusinessEvolution products, with the assistant last. Every EnumProduit
        /// value except NonRenseigned appears exactly once, so new members must be added here to be
        /// displayed.
        /// </summary>
        public static IEnumerable<EnumProduit> GetEnumProduitAffichable()
        {
            yield return EnumProduit.ThirdPartyURLRewrite;
            yield return EnumProduit.ThirdPartyDotnetBundle;
            yield return EnumProduit.ThirdPartyDotnet;
            yield return EnumProduit.ThirdPartyVcRedist;
            yield return EnumProduit.ThirdPartyFramework;
            yield return EnumProduit.ThirdPartyWebView;
            yield return EnumProduit.UpdaterManager;
            yield return EnumProduit.UpdaterService;
            yield return EnumProduit.BusinessEvolutionTelbeZa;
            yield return EnumProduit.BusinessEvolutionAdministrator;
            yield return EnumProduit.BusinessEvolutionData;
            yield return EnumProduit.BusinessEvolutionBuilder;
            yield return EnumProduit.BusinessEvolutionPage;
            yield return EnumProduit.BusinessEvolutionBuilderAddins;
            yield return EnumProduit.BusinessEvolutionMessenger;
            yield return EnumProduit.BusinessEvolutionDatarun;
            yield return EnumProduit.BusinessEvolutionCenter;
            yield return EnumProduit.BusinessEvolutionServer;
            yield return EnumProduit.AssistantMigrationEssBE;
        }


        /// <summary>
        /// Twelve products, in a different order from GetEnumProduitAffichable. There are no
        /// ThirdParty entries and no UpdaterService, BuilderAddins comes before Builder, and
        /// TelbeZa, UpdaterManager and the assistant close the list.
        /// </summary>
        public static IEnumerable<EnumProduit> GetEnumProduitBeAffichable()
        {
            yield return EnumProduit.BusinessEvolutionAdministrator;
            yield return EnumProduit.BusinessEvolutionData;
            yield return EnumProduit.BusinessEvolutionBuilderAddins;
            yield return EnumProduit.BusinessEvolutionBuilder;
            yield return EnumProduit.BusinessEvolutionMessenger;
            yield return EnumProduit.BusinessEvolutionDatarun;
            yield return EnumProduit.BusinessEvolutionPage;
            yield return EnumProduit.BusinessEvolutionCenter;
            yield return EnumProduit.BusinessEvolutionServer;
            yield return EnumProduit.BusinessEvolutionTelbeZa;
            yield return EnumProduit.UpdaterManager;
            yield return EnumProduit.AssistantMigrationEssBE;
        }

        /// <summary>
        /// Lazy filter over Enum.GetValues, which returns members sorted by their underlying value,
        /// so results come in numeric enum order rather than display order. An edition that
        /// ToEdition never returns yields an empty sequence, and each new enumeration calls
        /// ToEdition once per member again.
        /// </summary>
        public static IEnumerable<EnumProduit> GetEnumProduitParEdition(EnumEdition edition)
        {
            foreach (var enumProduit in Enum.GetValues(typeof(EnumProduit))
                                            .Cast<EnumProduit>())
            {
                if (ToEdition(enumProduit) == edition)
                {
                    yield return enumProduit;
                }
            }
        }
    }
}
