/*
 * Contract for reporting a plain error string or a titled message.
 */
using ZennoRia.Portable.DataModel;

namespace ZennoRia.Portable
{
    public interface IErrorNotificationService
    {
        void ShowErrorMessage(string error);

        void ShowMessage(string title, string message);
    }
}
