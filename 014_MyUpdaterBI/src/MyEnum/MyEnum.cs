/*
 * Return codes, installation outcomes, manager product kinds and file kinds shared across the
 * updater.
 */
namespace MyUpdater.BI.MyEnum
{
    public enum EnumReturnCode
    {
        Ok = 0,
        FileNotFound = 1,
        FileUsed = 2,
        PersistanceAccessError = 3,
        EditionNotFound = 4,
        /// <summary>
        /// Codes 5 to 9 are unassigned; 10 and 500 are set explicitly, so casts from integers map
        /// to these exact values.
        /// </summary>
        ParamsError = 10,
        UnknownError = 500
    }

    public enum EnumRetourInstallation
    {
        OK = 0,
        NeedRestart,
        Error
    }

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
    
    public enum EnumFileType
    {
        Product,
        ThirdParty
    }
}
