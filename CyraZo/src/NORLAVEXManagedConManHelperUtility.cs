/*
 * An empty class with a parameterless constructor and no state.
 */
namespace CyraZo
{
    public class NORLAVEXManagedConManHelperUtility
    {
        public NORLAVEXManagedConManHelperUtility()
        {
        }
    }
}
