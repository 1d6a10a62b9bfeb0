namespace MyUpdater.BI.MyEnum
{
    /// <summary>
    /// Values are explicit and sparse (10, 500), so existing numbers must stay fixed when members
    /// are added.
    /// </summary>
    public enum EnumReturnCode
    {
        Ok = 0,
        FileNotFound = 1,
        FileUsed = 2,
        PersistanceAccessError = 3,
        EditionNotFound = 4,
        ParamsError = 10,
        UnknownError = 500
    }

    public enum EnumRetourInstallation
    {
        OK = 0,
        NeedRestart,
        Error
    }

    /// <summary>
    /// NonRenseigned = 0 is the default value of an unset field, so it never stands for a real
    /// edition.
    /// </summary>
    public enum EnumEdition
    {
        NonRenseigned = 0,
        Updater,
        BusinessEvolution,
        Assistant,
        ThirdParty
    }
    
    /// <summary>
    /// Declaration order sets the numeric values, which is the order GetEnumProduitParEdition
    /// returns. Display order is set separately in EnumProduitHelper.
    /// </summary>
    public enum EnumProduit
    {
        NonRenseigned = 0,
        UpdaterService,
        UpdaterManager,
        BusinessEvolutionServer,
        BusinessEvolutionAdministrator,
        BusinessEvolutionData,
        BusinessEvolutionBuilder,
        BusinessEvolutionMessenger,
        BusinessEvolutionDatarun,
        BusinessEvolutionBuilderAddins,
        BusinessEvolutionPage,
        BusinessEvolutionCenter,
        BusinessEvolutionTelbeZa,
        AssistantMigrationEssBE,
        ThirdPartyDotnet,
        ThirdPartyVcRedist,
        ThirdPartyFramework,
        ThirdPartyWebView,
        ThirdPartyURLRewrite,
        ThirdPartyDotnetBundle
    }

    /// <summary>
    /// Starts at Administrator = 0 with no unset member, so default(EnumProduitManager) is
    /// Administrator.
    /// </summary>
    public enum EnumProduitManager
    {
        Administrator,
        Builder,
        Data,
        Page,
        Center,
        Server,
        Messenger,
        DataRun
    }
    
    public enum EnumModeReferent
    {
        Customized,
        Managed,
        UnManaged,
        Referent
    }

    public enum EnumFileType
    {
        Product,
        ThirdParty
    }
    
    public enum EnumPlatform
    {
        AnyCpu,
        X86,
        X64
    }
}
