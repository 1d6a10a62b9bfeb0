/*
 * An object makes a blank instance of its kind, which Copy then fills from another instance.
 */
namespace MyPersistance.FW.Persistance.Interface
{
    public interface ICopyable
    {
        ICopyable CreerInstance();

        void Copy(ICopyable elementACopier, CopyArgs copyArgs);
    }
}
