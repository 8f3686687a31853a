/*
 * Contract for UI callbacks: show or reset a busy cursor, and start a login.
 */
namespace ZennoRia.Portable
{
    public interface INorvirexCommunicationUIActions
    {
        void ShowBusyCursor();
        void ResetBusyCursor();
        void InitiateLogin();
    }
}
