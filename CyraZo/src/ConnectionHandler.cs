/*
 * Holds a device handle and address in public fields, with no behaviour.
 */
namespace CyraZo
{
    public class ConnectionHandler
    {
        public int deviceHandle;
        public string deviceAddress;

        public ConnectionHandler()
        {
        }
    }
}
