/*
 * Copies values from ConMan's native record for a device into the device object's cached fields.
 * Each reader fetches the record through GetDeviceFromArch and hands one field to the matching
 * setter. Text fields are pointers to native characters and become managed strings, while counts
 * and the state are passed on as numbers. The parameterless overloads read for the object's own
 * GetDeviceHandle, and the int overloads read for any handle.
 */
namespace CyraZo
{
    /// <summary>
    /// Readers that fill a device's cached values from the native record that ConMan holds for its handle.
    /// </summary>
    public partial class NORLAVEXWinDevice
    {
        /// <summary>
        /// The native record for a handle, brought up to date; an unknown handle throws.
        /// </summary>
        protected unsafe static NORLAVEXDevice* GetDeviceFromArch(int deviceHandle)
        {
            // The record is looked up anew on every call and no pointer is kept, so each reader
            // sees the record as it stands at that moment.
            return Module1.kox(Module1.kok(ConMan.LogLevel.L_INFO))->GetDevice(deviceHandle);
        }

        /// <summary>
        /// new string(sbyte*) copies the characters up to the first zero byte, so the cached name
        /// stays valid whatever later happens to the native text; a null pointer gives an empty
        /// string.
        /// </summary>
        protected unsafe void GetPrinterNameFromArch(int deviceHandle) { SetDeviceName(new string(GetDeviceFromArch(deviceHandle)->name)); }
        protected unsafe void GetPrinterModelFromArch(int deviceHandle) { SetModel(new string(GetDeviceFromArch(deviceHandle)->model)); }
        protected unsafe void GetPrinterIpAdressFromArch(int deviceHandle) { SetAddress(new string(GetDeviceFromArch(deviceHandle)->address)); }
        protected unsafe void GetPrinterHardwareIdFromArch(int deviceHandle) { SetHardwareId(new string(GetDeviceFromArch(deviceHandle)->hardwareId)); }

        protected void GetPrinterNameFromArch() { GetPrinterNameFromArch(GetDeviceHandle()); }
        protected void GetPrinterModelFromArch() { GetPrinterModelFromArch(GetDeviceHandle()); }
        protected void GetPrinterIpAdressFromArch() { GetPrinterIpAdressFromArch(GetDeviceHandle()); }
        protected void GetPrinterHardwareIdFromArch() { GetPrinterHardwareIdFromArch(GetDeviceHandle()); }
        protected unsafe void GetPrinterBrandNameFromArch() { SetBrandName(new string(GetDeviceFromArch(GetDeviceHandle())->brandName)); }
        protected unsafe void GetActiveConnectionFromArch() { SetActiveConnections(GetDeviceFromArch(GetDeviceHandle())->activeConnections); }
        protected unsafe void GetAvailableConnectionFromArch() { SetAvailableConnections(GetDeviceFromArch(GetDeviceHandle())->availableConnections); }
    }

    public partial class NORLAVEXWinFDMPrinterDevice
    {
        protected unsafe void GetPrinterStateFromArch()
        {
            // The cast does not check the number, so a state with no member in
            // NORLAVEXWinFDMPrinterState is kept as that bare value.
            SetDeviceState((NORLAVEXWinFDMPrinterState)GetDeviceFromArch(GetDeviceHandle())->deviceState);
        }

        /// <summary>
        /// Replaces the cartridge list with the cartridges the printer reports now.
        /// </summary>
        protected unsafe void GetListOfCartriagesFromArch()
        {
            NORLAVEXDevice* device = GetDeviceFromArch(GetDeviceHandle());
            var list = new System.Collections.Generic.List<NORLAVEXWinCubeCartridge>();
            // cartridgeCount bounds the walk over the native array; a count of zero still replaces
            // the cached list with an empty one.
            for (int i = 0; i < device->cartridgeCount; i++)
            {
                NORLAVEXWinCubeCartridge cartridge = new NORLAVEXWinCubeCartridge();
                // Only TDSTRUE counts as present; any other value gives false.
                cartridge.setIsPresent(device->cartridges[i].isPresent == TDSBOOL.TDSTRUE);
                cartridge.setIdentifier(device->cartridges[i].identifier);
                cartridge.setMaterial(device->cartridges[i].material);
                cartridge.setColor(device->cartridges[i].color);
                cartridge.setPercentRemaining(device->cartridges[i].percentRemaining);
                list.Add(cartridge);
            }
            SetListOfCartriages(list);
        }
    }
}
