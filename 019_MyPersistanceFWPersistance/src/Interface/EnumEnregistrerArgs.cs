/*
 * The context that IEnregistrable.Charger and Enregistrer receive with each call.
 */
namespace MyPersistance.FW.Persistance.Interface
{
    public enum EnumEnregistrerArgs
    {
        Execution,
        ExecutionTCPIP
    }
}
