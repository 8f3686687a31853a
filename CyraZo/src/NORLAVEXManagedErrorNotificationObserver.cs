/*
 * Base for error observers; UpdateAction does nothing until a subclass overrides it.
 */
namespace CyraZo
{
    public class NORLAVEXManagedErrorNotificationObserver
    {
        public virtual void UpdateAction(NORLAVEXMgdErrorResponse errorReponse)
        {
        }

        public NORLAVEXManagedErrorNotificationObserver()
        {
        }
    }
}
