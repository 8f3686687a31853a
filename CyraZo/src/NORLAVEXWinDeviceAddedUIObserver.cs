using ConMan;

namespace CyraZo {
    unsafe public class NORLAVEXWinDeviceAddedUIObserver
    {
        public virtual void UpdateActionDeviceAddedUIObserver(int devieHandle)
        {
            // The printer built here is kept in a local only and dropped when the method returns;
            // what remains is the side effect of its constructor polling the device.
            NORLAVEXWinCube3Printer printer = null;
            printer = new NORLAVEXWinCube3Printer(devieHandle);
        }
    }
}
