/*
 * Language contract: getString maps identifiers to texts, and getTips supplies tips.
 */
namespace HDCConnectorGUILangage
{
    public interface Langage
    {
        string getString(int index);
        string [] getTips();
    }
}
