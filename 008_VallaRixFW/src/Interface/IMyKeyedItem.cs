/*
 * Declares an item that yields its own key, covariant in the key type.
 */
namespace VallaRix.FW.Interface
{
    public interface IMyKeyedItem<out T>
    {
        T GetKey();
    }
}
