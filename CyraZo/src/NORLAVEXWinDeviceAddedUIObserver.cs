using ConMan;

namespace CyraZo {
    unsafe public class NORLAVEXWinDeviceAddedUIObserver
    {
        public virtual void UpdateActionDeviceAddedUIObserver(int deviceHandle)
        {
            // The printer built here is dropped at once; what remains is the side
            // effect of its constructor polling the device.
            new NORLAVEXWinCube3Printer(deviceHandle);
        }
    }
}
