/*
 * Turns response notifications from the printer connection layer into updates on the shared
 * settings printer list and on the transfer flags of the connection manager.
 * UpdateActionVitalParametersObserver switches first on the response type and then on the device
 * type it reads for the response's device index. It wraps that handle in a device object and finds
 * the matching list entry by hardware id through GetCurrentPrinter. It then writes fan, heater,
 * cartridge, status, build and firmware fields into that entry. File-transfer responses instead
 * set or clear IsTransferInProgress, IsTransferSuccessful and TransferPercentage, and may show a
 * notification.
 */
using System;
using System.Globalization;
using System.Linq;
using CyraZo;
using ZennoRia.Portable.DataModel;
using ZennoRia.Portable.Resources;

namespace ZennoRia.Portable
{
    internal class TDSUIVitalParametersObserver : NORLAVEXWinVitalParametersObserver
    {
        /// <summary>
        /// Holds the shared settings whose Printers list every handler here reads and updates in
        /// place, always by the index that GetCurrentPrinter returns.
        /// </summary>
        private SettingsManager _settingsManager = SettingsManager.Instance;
        /// <summary>
        /// Gets the device.
        /// </summary>
        /// <param name="deviceHandle">The device handle.</param>
        /// <param name="device">The device.</param>
        private void GetDevice(int deviceHandle, ref NORLAVEXWinDevice device)
        {
            // Leaves device untouched for any type other than CUBE3 and CUBEPRO. A caller that
            // passes null, such as HandleDeviceInfo, therefore gets null back for CUBE2 or Unknown
            // and skips its work.
            NORLAVEXWinDeviceTypeId id = NORLAVEXWinConManManager.GetInstance().GetDeviceType(deviceHandle);
            switch (id)
            {
                case NORLAVEXWinDeviceTypeId.CUBE3:
                    device = new NORLAVEXWinCube3Printer(deviceHandle);
                    break;
                case NORLAVEXWinDeviceTypeId.CUBEPRO:
                    device = new NORLAVEXWinCubeProPrinter(deviceHandle);
                    break;
            }
        }

        /// <summary>
        /// Called when Cartridge info is received.
        /// </summary>
        /// <param name="deviceHandle">Printer handle</param>
        private void HandleCartridgeInfo(int deviceHandle)
        {
            // Builds the wrapper the same way GetDevice does, but typed as the FDM device that
            // exposes GetListOfCartriages. Any other type leaves it null and no field changes.
            NORLAVEXWinDeviceTypeId id = NORLAVEXWinConManManager.GetInstance().GetDeviceType(deviceHandle);
            NORLAVEXWinFDMPrinterDevice device = null;

            switch (id)
            {
                case NORLAVEXWinDeviceTypeId.CUBE3:
                    device = new NORLAVEXWinCube3Printer(deviceHandle);
                    break;
                case NORLAVEXWinDeviceTypeId.CUBEPRO:
                    device = new NORLAVEXWinCubeProPrinter(deviceHandle);
                    break;
            }

            if (device != null)
            {
                // An unknown hardware id returns here, so no list entry is touched.
                int listIndex = GetCurrentPrinter(device);
                if (listIndex == -1)
                {
                    return;
                }

                // Slot 0 of the cartridge list is read as the left cartridge and slot 1 as the
                // right one. The same number is passed to SetColorInfo so it updates the matching
                // side.
                if (device.GetListOfCartriages() != null)
                {
                    //Left Cartridge Values
                    NORLAVEXWinCubeCartridge leftCartridge = new NORLAVEXWinCubeCartridge();
                    leftCartridge = device.GetListOfCartriages()[0];

                    if (leftCartridge != null)
                    {
                        if (device.GetListOfCartriages()[0].getIsPresent())
                        {
                            _settingsManager.Printers[listIndex].LeftCartridge.CartLevel = device.GetListOfCartriages()[0].getPercentRemaining();
                            CartridgeFilament.SetColorInfo(device.GetListOfCartriages()[0].getColor(), _settingsManager.Printers[listIndex], 0);
                            _settingsManager.Printers[listIndex].LeftCartridge.MaterialType = CartridgeFilament.GetMaterial(device.GetListOfCartriages()[0].getMaterial());
                        }
                        else
                        {
                            // An absent cartridge gets level 0, the unavailable text, the colour
                            // code "Transparent" and no material, so the entry does not keep the
                            // values of a cartridge that was removed.
                            _settingsManager.Printers[listIndex].LeftCartridge.CartLevel = 0;
                            _settingsManager.Printers[listIndex].LeftCartridge.ColorName = LocalizationResources.UnavailableText;
                            _settingsManager.Printers[listIndex].LeftCartridge.ColorCode = "Transparent";
                            _settingsManager.Printers[listIndex].LeftCartridge.MaterialType = null;

                        }
                    }
                    //Right Cartridge Values
                    if (device.GetListOfCartriages().Count > 1)
                    {
                        NORLAVEXWinCubeCartridge rightCartridge = new NORLAVEXWinCubeCartridge();
                        rightCartridge = device.GetListOfCartriages()[1];

                        if (rightCartridge != null)
                        {
                            if (device.GetListOfCartriages()[1].getIsPresent())
                            {
                                // Same steps as the left side, with slot 1 passed to SetColorInfo.
                                _settingsManager.Printers[listIndex].RightCartridge.CartLevel = device.GetListOfCartriages()[1].getPercentRemaining();
                                CartridgeFilament.SetColorInfo(device.GetListOfCartriages()[1].getColor(), _settingsManager.Printers[listIndex], 1);
                                _settingsManager.Printers[listIndex].RightCartridge.MaterialType = CartridgeFilament.GetMaterial(device.GetListOfCartriages()[1].getMaterial());
                            }
                            else
                            {
                                _settingsManager.Printers[listIndex].RightCartridge.CartLevel = 0;
                                _settingsManager.Printers[listIndex].RightCartridge.ColorName = LocalizationResources.UnavailableText;
                                _settingsManager.Printers[listIndex].RightCartridge.ColorCode = "Transparent";
                                _settingsManager.Printers[listIndex].RightCartridge.MaterialType = null;
                            }
                        }
                    }
                    else
                    {
                        // A list with only one cartridge marks the right side unavailable. This
                        // method never sets IsAvailable back to true and never touches it for the
                        // left side.
                        _settingsManager.Printers[listIndex].RightCartridge.IsAvailable = false;
                    }
                }
            }
        }

        /// <summary>
        /// Called when device state is received.
        /// </summary>
        /// <param name="deviceHandle">Printer handle</param>
        private void HandleDeviceState(int deviceHandle)
        {
            NORLAVEXWinFDMPrinterDevice printer = null;
            // Uses the same type-to-wrapper mapping as the other handlers. Types other than CUBE3
            // and CUBEPRO leave printer null and the method does nothing.
            NORLAVEXWinDeviceTypeId printerType = NORLAVEXWinConManManager.GetInstance().GetDeviceType(deviceHandle);

            switch (printerType)
            {
                case NORLAVEXWinDeviceTypeId.CUBE3: //Cube 3
                    printer = new NORLAVEXWinCube3Printer(deviceHandle);
                    break;
                case NORLAVEXWinDeviceTypeId.CUBEPRO: //CubePro
                    printer = new NORLAVEXWinCubeProPrinter(deviceHandle);
                    break;
            }

            if (printer != null)
            {
                int listIndex = GetCurrentPrinter(printer);

                // The finished check runs before the status is overwritten, so the printing flag
                // still holds the previous status. The notification therefore fires on the first
                // update that reports finished after the printer was marked as printing.
                if (PrinterState.GetStatus(printer.GetDeviceState(), listIndex) == LocalizationResources.FinishedText)
                {
                    if (_settingsManager.Printers[listIndex].IsCurrentlyPrinting)
                    {
                        NotificationManager.Instance.ShowErrorMessage(LocalizationResources.PrintCompletedText);
                    }
                }

                // The status is stored before ChangePrinterStatus is called, so that call sees the
                // new value and not the previous one.
                _settingsManager.Printers[listIndex].PrinterStatus = PrinterState.GetStatus(printer.GetDeviceState(), listIndex);
                _settingsManager.ChangePrinterStatus();

                // PollBuildStatus is called only while the stored status equals the printing text.
                // No build status request goes out for a printer in any other state.
                if (_settingsManager.Printers[listIndex].PrinterStatus == LocalizationResources.PrintingText)
                {
                    PrinterConnectionManager.Instance.PollBuildStatus(deviceHandle);
                }
            }
        }

        /// <summary>
        /// Check if the printer is a Cube 3D printer
        /// </summary>
        /// <param name="deviceHandle">DeviceHandle</param>
        /// <returns>True if printer is Cube3D else flase</returns>
        private bool IsCube3Device(int deviceHandle)
        {
            // Reads the type from the connection manager on every call instead of checking a
            // wrapper's class, so it works from the handle alone.
            NORLAVEXWinDeviceTypeId printerType = NORLAVEXWinConManManager.GetInstance().GetDeviceType(deviceHandle);
            if (printerType == NORLAVEXWinDeviceTypeId.CUBE3) // Cube3
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Check if the printer is a CubePro printer
        /// </summary>
        /// <param name="deviceHandle">DeviceHandle</param>
        /// <returns>True if printer is CubePro else flase</returns>
        private bool IsCubeProDevice(int deviceHandle)
        {
            NORLAVEXWinDeviceTypeId printerType = NORLAVEXWinConManManager.GetInstance().GetDeviceType(deviceHandle);
            if (printerType == NORLAVEXWinDeviceTypeId.CUBEPRO) // CubePro
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Called when device info is received.
        /// </summary>
        /// <param name="deviceHandle">Printer handle</param>
        private void HandleDeviceInfo(int deviceHandle)
        {
            NORLAVEXWinDevice device = null;
            GetDevice(deviceHandle, ref device);
            if (device != null)
            {
                int listIndex = GetCurrentPrinter(device);
                // Type and name are written for both supported types before the type-specific
                // fields below.
                _settingsManager.Printers[listIndex].PrinterType = PrinterState.GetType(device.GetDeviceType());
                _settingsManager.Printers[listIndex].PrinterName = device.GetDeviceName();

                // The type-specific handler runs after the common fields. CUBE2 never reaches this
                // point, because GetDevice returns null for it.
                if (IsCube3Device(device.GetDeviceHandle()))
                {
                    HandleCube3DeviceInfo(device.GetDeviceHandle());
                }
                else if (IsCubeProDevice(device.GetDeviceHandle()))
                {
                    HandleCubeProDeviceInfo(device.GetDeviceHandle());
                }
            }
        }

        /// <summary>
        /// Called when Cube 3 device info is received.
        /// </summary>
        /// <param name="deviceHandle">Printer handle</param>
        private void HandleCube3DeviceInfo(int deviceHandle)
        {
            // Fills the fan, heater, Bluetooth, Wi-Fi and firmware fields. Fans and Bluetooth
            // become the localized on/off text, and temperatures are stored as their ToString
            // text.
            NORLAVEXWinCube3Printer cube3Printer = new NORLAVEXWinCube3Printer(deviceHandle);
            if (cube3Printer != null)
            {
                int listIndex = GetCurrentPrinter(cube3Printer);
                _settingsManager.Printers[listIndex].PartFan = cube3Printer.GetIsPartsFanOn() ? LocalizationResources.OnText : LocalizationResources.OffText;
                _settingsManager.Printers[listIndex].PrintjetFan = cube3Printer.GetIsPrinterFanOn() ? LocalizationResources.OnText : LocalizationResources.OffText;
                _settingsManager.Printers[listIndex].LeftHeater = cube3Printer.GetLeftPrintJetTemp().ToString();
                _settingsManager.Printers[listIndex].RightHeater = cube3Printer.GetRightPrintJetTemp().ToString();
                _settingsManager.Printers[listIndex].Bluetooth = cube3Printer.GetIsBluetoothOn() ?LocalizationResources.OnText : LocalizationResources.OffText;
                _settingsManager.Printers[listIndex].Wifi = cube3Printer.GetWifiSsid();
                _settingsManager.Printers[listIndex].Firmware = cube3Printer.GetFirmwareVersion();
                // The major and minor parts of the firmware string from the device are parsed as
                // a float, with a dot whatever the culture, and compared with the known available
                // version. For example, an installed "1.1.5" is lower than an available 1.2, so the
                // update flag is set. The flag is only ever set here, never cleared.
                string[] firmwareParts = _settingsManager.Printers[listIndex].Firmware.Split('.');
                // A firmware string that is not numeric makes Convert.ToSingle throw a
                // FormatException. Along the GET_DEVICE_INFO_RESP path for CUBE3, the try block in
                // the dispatcher swallows it, and the fields already written stay as they are.
                float availableFirmwareVersion = Convert.ToSingle(string.Join(".", firmwareParts.Take(2)), CultureInfo.InvariantCulture);
                if (_settingsManager.AvailableFirmwareVersion > availableFirmwareVersion)
                {
                    _settingsManager.Printers[listIndex].FirmwareUpdateAvailable = true;
                }
            }
        }

        /// <summary>
        /// Called when CubePro device info is received.
        /// </summary>
        /// <param name="deviceHandle">Printer handle</param>
        private void HandleCubeProDeviceInfo(int deviceHandle)
        {
            // Writes the same fields as the CUBE3 handler but makes no firmware comparison, so
            // this path never sets FirmwareUpdateAvailable.
            NORLAVEXWinCubeProPrinter cubeProPrinter = new NORLAVEXWinCubeProPrinter(deviceHandle);
            if (cubeProPrinter != null)
            {
                int listIndex = GetCurrentPrinter(cubeProPrinter);
                _settingsManager.Printers[listIndex].PartFan = cubeProPrinter.GetIsPartsFanOn() ? LocalizationResources.OnText : LocalizationResources.OffText;
                _settingsManager.Printers[listIndex].PrintjetFan = cubeProPrinter.GetIsPrinterFanOn() ? LocalizationResources.OnText : LocalizationResources.OffText;
                _settingsManager.Printers[listIndex].LeftHeater = cubeProPrinter.GetLeftPrintJetTemp().ToString();
                _settingsManager.Printers[listIndex].RightHeater = cubeProPrinter.GetRightPrintJetTemp().ToString();
                _settingsManager.Printers[listIndex].Bluetooth = cubeProPrinter.GetIsBluetoothOn() ? LocalizationResources.OnText : LocalizationResources.OffText;
                _settingsManager.Printers[listIndex].Wifi = cubeProPrinter.GetWifiSsid();
                _settingsManager.Printers[listIndex].Firmware = cubeProPrinter.GetFirmwareVersion();
            }
        }

        /// <summary>
        /// Called when the device temperature is received.
        /// </summary>
        /// <param name="deviceHandle">Printer handle</param>
        private void HandleDeviceTemperature(int deviceHandle)
        {
            // Only the CUBE3 branch of the temperature response reaches this method. Only the two
            // heater strings are refreshed, and fans and other fields keep their values.
            NORLAVEXWinCube3Printer printer = new NORLAVEXWinCube3Printer(deviceHandle);
            if (printer != null)
            {
                int listIndex = GetCurrentPrinter(printer);
                _settingsManager.Printers[listIndex].LeftHeater = printer.GetLeftPrintJetTemp().ToString();
                _settingsManager.Printers[listIndex].RightHeater = printer.GetRightPrintJetTemp().ToString();
            }
        }

        /// <summary>
        /// Called when the CubePro device temperature is received.
        /// </summary>
        /// <param name="deviceHandle">Printer handle</param>
        private void HandleCubeProDeviceTemperature(int deviceHandle)
        {
            // The CUBEPRO counterpart of HandleDeviceTemperature, with the same effect on the two
            // heater fields.
            NORLAVEXWinCubeProPrinter printer = new NORLAVEXWinCubeProPrinter(deviceHandle);
            if (printer != null)
            {
                int listIndex = GetCurrentPrinter(printer);
                _settingsManager.Printers[listIndex].LeftHeater = printer.GetLeftPrintJetTemp().ToString();
                _settingsManager.Printers[listIndex].RightHeater = printer.GetRightPrintJetTemp().ToString();
            }
        }

        /// <summary>
        /// Called when the device build status is received.
        /// </summary>
        /// <param name="deviceHandle">Printer handle</param>
        private void HandleBuildStatus(int deviceHandle)
        {
            // Unlike the state and info handlers, both build status handlers check for -1 and
            // leave the list untouched for an unknown device.
            NORLAVEXWinCube3Printer printer = new NORLAVEXWinCube3Printer(deviceHandle);
            int listIndex = GetCurrentPrinter(printer);
            if (listIndex == -1)
            {
                return;
            }
            NORLAVEXManagedBuildStatusInfo buildStatus = printer.GetBuildStatus();
            // TimeRemaining is stored as text before and apart from the percentage check.
            _settingsManager.Printers[listIndex].TimeRemaining = buildStatus.timeRemaining.ToString();
            // Percentages above 100 are ignored and the previous value stays. For example, 100 is
            // stored, but a report of 101 leaves the earlier percentage in place.
            if (buildStatus.percentComplete <= 100)
            {
                _settingsManager.Printers[listIndex].PrintCompletePercentage = buildStatus.percentComplete;
            }
        }

        /// <summary>
        /// Called when the CubePro device build status is received.
        /// </summary>
        /// <param name="deviceHandle">Printer handle</param>
        private void HandleCubeProBuildStatus(int deviceHandle)
        {
            NORLAVEXWinCubeProPrinter printer = new NORLAVEXWinCubeProPrinter(deviceHandle);
            int listIndex = GetCurrentPrinter(printer);
            if (listIndex == -1)
            {
                return;
            }
            NORLAVEXManagedBuildStatusInfo buildStatus = printer.GetBuildStatus();
            _settingsManager.Printers[listIndex].TimeRemaining = buildStatus.timeRemaining.ToString();
            // Unlike the CUBE3 handler, this one copies the percentage without an upper bound.
            _settingsManager.Printers[listIndex].PrintCompletePercentage = buildStatus.percentComplete;
        }

        /// <summary>
        /// Gets the index of the printer.
        /// </summary>
        /// <param name="printer">The printer.</param>
        private int GetCurrentPrinter(NORLAVEXWinDevice printer)
        {
            // Returns -1 when no list entry has the device's hardware id. The cartridge, build
            // status, rename and FMODEL1 info handlers then stop; the others index Printers with
            // the result directly, so an unknown device reaches the catch blocks in the dispatcher.
            int index = -1;
            // Stops at the first entry whose hardware id matches. Any later entries with the same
            // id are never updated by these handlers.
            foreach (PrinterListItem printerListItem in _settingsManager.Printers)
            {
                if (printerListItem.HardwareId == printer.GetHardwareId())
                {
                    index = _settingsManager.Printers.IndexOf(printerListItem);                   
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// Actions the vital parameters observer.
        /// </summary>
        /// <param name="cmdIdentifier">The command identifier.</param>
        public override void UpdateActionVitalParametersObserver(NORLAVEXWinCmdIdentifier cmdIdentifier)
        {
            // Response types without a case here fall through with no effect. In the inner
            // switches, returning for Unknown has the same effect as breaking, because nothing
            // follows the outer switch.
            switch (cmdIdentifier.GetCmd())
            {
                case NORLAVEXWinCmdRespType.GET_DEVICE_INFO_RESP:
                    switch (NORLAVEXWinConManManager.GetInstance().GetDeviceType(cmdIdentifier.GetDeviceIndex()))
                    {
                        case NORLAVEXWinDeviceTypeId.Unknown:
                            return;
                        case NORLAVEXWinDeviceTypeId.CUBE2:
                            // Wi-Fi and firmware are written here because HandleDeviceInfo gets
                            // null from GetDevice for CUBE2 and writes nothing more. This branch
                            // has no try block, so an exception reaches the caller of the
                            // observer.
                            NORLAVEXWinCube2Printer cube2Printer = new NORLAVEXWinCube2Printer(cmdIdentifier.GetDeviceIndex());
                            int listIndex = GetCurrentPrinter(cube2Printer);
                            if (listIndex == -1)
                            {
                                break;
                            }
                            _settingsManager.Printers[listIndex].Wifi = cube2Printer.GetWifiSsid();
                            _settingsManager.Printers[listIndex].Firmware = cube2Printer.GetFirmwareVersion();
                            HandleDeviceInfo(cube2Printer.GetDeviceHandle());
                            break;
                        case NORLAVEXWinDeviceTypeId.CUBE3:
                            try
                            {
                                // An exception from HandleDeviceInfo is swallowed. Fields written
                                // before the failure keep their new values and the rest keep their
                                // old ones.
                                NORLAVEXWinCube3Printer cube3Printer = new NORLAVEXWinCube3Printer(cmdIdentifier.GetDeviceIndex());
                                HandleDeviceInfo(cube3Printer.GetDeviceHandle());
                            }
                            catch (Exception ex)
                            {
                                //For Automation testing
                            }
                            break;
                        case NORLAVEXWinDeviceTypeId.CUBEPRO:
                            try
                            {
                                NORLAVEXWinCubeProPrinter cubeProPrinter = new NORLAVEXWinCubeProPrinter(cmdIdentifier.GetDeviceIndex());
                                HandleDeviceInfo(cubeProPrinter.GetDeviceHandle());
                            }
                            catch (Exception ex)
                            {
                                //For Automation testing
                            }
                            break;
                    }
                    break;
                case NORLAVEXWinCmdRespType.GET_DEVICE_STATE_RESP:
                    switch (NORLAVEXWinConManManager.GetInstance().GetDeviceType(cmdIdentifier.GetDeviceIndex()))
                    {
                        case NORLAVEXWinDeviceTypeId.Unknown:
                            return;
                        case NORLAVEXWinDeviceTypeId.CUBE3:
                            try
                            {
                                // Each state response also refreshes the cartridges. Because both
                                // calls share one try block, an exception in HandleDeviceState
                                // skips the cartridge update for that response.
                                NORLAVEXWinCube3Printer cube3Printer = new NORLAVEXWinCube3Printer(cmdIdentifier.GetDeviceIndex());
                                HandleDeviceState(cube3Printer.GetDeviceHandle());
                                HandleCartridgeInfo(cube3Printer.GetDeviceHandle());
                            }
                            catch (Exception ex)
                            {
                                //For Automation testing
                            }
                            break;
                        case NORLAVEXWinDeviceTypeId.CUBEPRO:
                            try
                            {
                                NORLAVEXWinCubeProPrinter cubeProPrinter = new NORLAVEXWinCubeProPrinter(cmdIdentifier.GetDeviceIndex());
                                HandleDeviceState(cubeProPrinter.GetDeviceHandle());
                                HandleCartridgeInfo(cubeProPrinter.GetDeviceHandle());
                            }
                            catch (Exception ex)
                            {
                                //For Automation testing
                            }
                            break;
                    }
                    break;
                case NORLAVEXWinCmdRespType.GET_CARTRIDGE_INFO_RESP:
                    switch (NORLAVEXWinConManManager.GetInstance().GetDeviceType(cmdIdentifier.GetDeviceIndex()))
                    {
                        case NORLAVEXWinDeviceTypeId.Unknown:
                            return;
                        case NORLAVEXWinDeviceTypeId.CUBE3:
                            // Unlike the state path, the cartridge-only path has no try block, so
                            // exceptions from HandleCartridgeInfo propagate.
                            NORLAVEXWinCube3Printer cube3Printer = new NORLAVEXWinCube3Printer(cmdIdentifier.GetDeviceIndex());
                            HandleCartridgeInfo(cube3Printer.GetDeviceHandle());
                            break;
                        case NORLAVEXWinDeviceTypeId.CUBEPRO:
                            NORLAVEXWinCubeProPrinter cubeProPrinter = new NORLAVEXWinCubeProPrinter(cmdIdentifier.GetDeviceIndex());
                            HandleCartridgeInfo(cubeProPrinter.GetDeviceHandle());
                            break;
                    }
                    break;
                case NORLAVEXWinCmdRespType.PUT_FILE_ABORTED_RESP:
                    // Only the in-progress flag is cleared here. TransferPercentage keeps its last
                    // value, unlike the not-found and failure paths.
                    PrinterConnectionManager.Instance.IsTransferInProgress = false;
                    break;
                case NORLAVEXWinCmdRespType.DEVICE_NOT_FOUND_RESP:
                    // Stays -1 for types other than CUBE3 and CUBEPRO. The loop below then removes
                    // only entries whose DeviceHandle is -1.
                    int transferringPrinterHandle = -1;
                    switch (NORLAVEXWinConManManager.GetInstance().GetDeviceType(cmdIdentifier.GetDeviceIndex()))
                    {
                        case NORLAVEXWinDeviceTypeId.CUBE3:
                            NORLAVEXWinCube3Printer cube3Printer = new NORLAVEXWinCube3Printer(cmdIdentifier.GetDeviceIndex());
                            transferringPrinterHandle = cube3Printer.GetDeviceHandle();
                            break;
                        case NORLAVEXWinDeviceTypeId.CUBEPRO:
                            NORLAVEXWinCubeProPrinter cubeProPrinter = new NORLAVEXWinCubeProPrinter(cmdIdentifier.GetDeviceIndex());
                            transferringPrinterHandle = cubeProPrinter.GetDeviceHandle();
                            break;
                    }

                    try
                    {
                        // Iterating a ToList copy lets Remove change the list during the loop
                        // without breaking the enumeration. Every entry with the matching handle
                        // is removed, not just the first.
                        foreach (PrinterListItem printer in _settingsManager.Printers.ToList())
                        {
                            if (printer.DeviceHandle == transferringPrinterHandle)
                            {
                                _settingsManager.Printers.Remove(printer);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        //For automation testing
                    }
                    // The transfer state is reset whether or not the missing device was the one
                    // transferring.
                    PrinterConnectionManager.Instance.IsTransferInProgress = false;
                    PrinterConnectionManager.Instance.TransferPercentage = 0;
                    break;
                case NORLAVEXWinCmdRespType.PUT_FILE_FAILED_RESP:
                    NORLAVEXWinDeviceTypeId deviceType = NORLAVEXWinConManManager.GetInstance().GetDeviceType(cmdIdentifier.GetDeviceIndex());
                    if (deviceType == NORLAVEXWinDeviceTypeId.CUBE3 || deviceType == NORLAVEXWinDeviceTypeId.CUBEPRO)
                    {
                        // GetDevice is sure to set failedPrinter here, because the check above
                        // admits only the two types it builds.
                        NORLAVEXWinDevice failedPrinter = null;
                        GetDevice(cmdIdentifier.GetDeviceIndex(), ref failedPrinter);
                        // Only a failure on the selected printer while a transfer is running is
                        // acted on. Failures for other printers, or ones that arrive after the
                        // transfer ended, change nothing. GetDeviceState then asks for a fresh
                        // state after the reset.
                        if (SettingsManager.Instance.CurrentPrinter.DeviceHandle == failedPrinter.GetDeviceHandle() && PrinterConnectionManager.Instance.IsTransferInProgress)
                        {
                            PrinterConnectionManager.Instance.IsTransferInProgress = false;
                            PrinterConnectionManager.Instance.TransferPercentage = 0;
                            PrinterConnectionManager.Instance.GetDeviceState();
                            NotificationManager.Instance.ShowErrorMessage(LocalizationResources.FileTransferFailedText);
                        }
                    }
                    break;
                case NORLAVEXWinCmdRespType.PUT_FILE_SUCCESS_RESP:
                    // Success is recorded only while a transfer is marked in progress, so a
                    // success response that arrives after a failure or abort sets no flag.
                    if (PrinterConnectionManager.Instance.IsTransferInProgress)
                    {
                        PrinterConnectionManager.Instance.IsTransferSuccessful = true;
                        PrinterConnectionManager.Instance.IsTransferInProgress = false;
                        PrinterConnectionManager.Instance.TransferPercentage = 0;
                    }
                    break;
                case NORLAVEXWinCmdRespType.PUT_FILE_INPROGRESS_RESP:
                    try
                    {
                        // A new progress report clears any success left from an earlier transfer
                        // before the percentage is updated.
                        if (PrinterConnectionManager.Instance.IsTransferSuccessful)
                        {
                            PrinterConnectionManager.Instance.IsTransferSuccessful = false;
                        }
                        switch (NORLAVEXWinConManManager.GetInstance().GetDeviceType(cmdIdentifier.GetDeviceIndex()))
                        {
                            case NORLAVEXWinDeviceTypeId.CUBE3:
                                // The progress is read for the selected printer's handle, not for
                                // the response's device index. The response index only decides
                                // which wrapper type is built.
                                NORLAVEXWinCube3Printer cube3Printer = new NORLAVEXWinCube3Printer(SettingsManager.Instance.CurrentPrinter.DeviceHandle);
                                PrinterConnectionManager.Instance.TransferPercentage = cube3Printer.GetFileTransferProgress(SettingsManager.Instance.CurrentPrinter.DeviceHandle);
                                break;
                            case NORLAVEXWinDeviceTypeId.CUBEPRO:
                                NORLAVEXWinCubeProPrinter printer = new NORLAVEXWinCubeProPrinter(SettingsManager.Instance.CurrentPrinter.DeviceHandle);
                                PrinterConnectionManager.Instance.TransferPercentage = printer.GetFileTransferProgress(SettingsManager.Instance.CurrentPrinter.DeviceHandle);
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        //Automation Testing
                    }
                    break;
                case NORLAVEXWinCmdRespType.GET_DEVICE_RENAME_RESP:
                    // A CUBE3 wrapper is built for the rename response whatever the device type,
                    // and the new name is read from it.
                    NORLAVEXWinCube3Printer cube3PrinterObj = new NORLAVEXWinCube3Printer(cmdIdentifier.GetDeviceIndex());
                    if (cube3PrinterObj != null)
                    {
                        int listIndex = GetCurrentPrinter(cube3PrinterObj);
                        if (listIndex == -1)
                        {
                            break;
                        }
                        // The list entry gets the new name before UpdatePrinterNames runs, so that
                        // call sees it.
                        _settingsManager.Printers[listIndex].PrinterName = cube3PrinterObj.GetDeviceName();
                        _settingsManager.UpdatePrinterNames();
                    }
                        
                    break;
                case NORLAVEXWinCmdRespType.GET_ALL_DEVICE_RESP:
                    switch (NORLAVEXWinConManManager.GetInstance().GetDeviceType(cmdIdentifier.GetDeviceIndex()))
                    {
                        case NORLAVEXWinDeviceTypeId.Unknown:
                            return;
                        case NORLAVEXWinDeviceTypeId.CUBE3:
                            try
                            {
                                NORLAVEXWinCube3Printer cube3Printer = new NORLAVEXWinCube3Printer(cmdIdentifier.GetDeviceIndex());
                                // This response refreshes only the device state. Cartridges are
                                // not re-read, unlike GET_DEVICE_STATE_RESP.
                                HandleDeviceState(cube3Printer.GetDeviceHandle());
                            }
                            catch (Exception ex)
                            {
                                //for Automation testing
                            }
                            break;
                        case NORLAVEXWinDeviceTypeId.CUBEPRO:
                            try
                            {
                                NORLAVEXWinCubeProPrinter cubeProPrinter = new NORLAVEXWinCubeProPrinter(cmdIdentifier.GetDeviceIndex());
                                HandleDeviceState(cubeProPrinter.GetDeviceHandle());
                            }
                            catch (Exception ex)
                            {
                                //for Automation testing
                            }
                            break;
                    }
                    break;
                case NORLAVEXWinCmdRespType.GET_ALL_EXTRUDER_TEMP_RESP:
                    switch (NORLAVEXWinConManManager.GetInstance().GetDeviceType(cmdIdentifier.GetDeviceIndex()))
                    {
                        case NORLAVEXWinDeviceTypeId.Unknown:
                            return;
                        case NORLAVEXWinDeviceTypeId.CUBE3:
                            try
                            {
                                // CUBE3 and CUBEPRO go to separate temperature handlers, but both
                                // write the same two heater fields.
                                NORLAVEXWinCube3Printer printer = new NORLAVEXWinCube3Printer(cmdIdentifier.GetDeviceIndex());
                                HandleDeviceTemperature(printer.GetDeviceHandle());
                            }
                            catch (Exception ex)
                            {
                                //For Automation testing
                            }
                            break;
                        case NORLAVEXWinDeviceTypeId.CUBEPRO:
                            try
                            {
                                NORLAVEXWinCubeProPrinter printer = new NORLAVEXWinCubeProPrinter(cmdIdentifier.GetDeviceIndex());
                                HandleCubeProDeviceTemperature(printer.GetDeviceHandle());
                            }
                            catch (Exception ex)
                            {
                                //For Automation testing
                            }
                            break;
                    }
                    break;
                case NORLAVEXWinCmdRespType.BUILD_STATUS_RESP:
                    switch (NORLAVEXWinConManManager.GetInstance().GetDeviceType(cmdIdentifier.GetDeviceIndex()))
                    {
                        case NORLAVEXWinDeviceTypeId.Unknown:
                            return;
                        case NORLAVEXWinDeviceTypeId.CUBE3:
                            // The build status branches have no try block. The handlers guard
                            // against an unknown device with their own -1 check instead.
                            NORLAVEXWinCube3Printer cube3Printer = new NORLAVEXWinCube3Printer(cmdIdentifier.GetDeviceIndex());
                            HandleBuildStatus(cube3Printer.GetDeviceHandle());
                            break;
                        case NORLAVEXWinDeviceTypeId.CUBEPRO:
                            NORLAVEXWinCubeProPrinter cubeProPrinter = new NORLAVEXWinCubeProPrinter(cmdIdentifier.GetDeviceIndex());
                            HandleCubeProBuildStatus(cubeProPrinter.GetDeviceHandle());
                            break;
                    }
                    break;
                // Same handling as the transfer timeout: the user is notified only for the
                // selected Cube 3 or CubePro with a transfer in progress.
                case NORLAVEXWinCmdRespType.PUT_FILE_SETUP_FAILED_RESP:
                    NORLAVEXWinDeviceTypeId deviceType1 = NORLAVEXWinConManManager.GetInstance().GetDeviceType(cmdIdentifier.GetDeviceIndex());
                    if (deviceType1 == NORLAVEXWinDeviceTypeId.CUBE3 || deviceType1 == NORLAVEXWinDeviceTypeId.CUBEPRO)
                    {
                        NORLAVEXWinDevice failedPrinter = null;
                        GetDevice(cmdIdentifier.GetDeviceIndex(), ref failedPrinter);
                        if (SettingsManager.Instance.CurrentPrinter.DeviceHandle == failedPrinter.GetDeviceHandle() && PrinterConnectionManager.Instance.IsTransferInProgress)
                        {
                            PrinterConnectionManager.Instance.IsTransferInProgress = false;
                            PrinterConnectionManager.Instance.TransferPercentage = 0;
                            PrinterConnectionManager.Instance.GetDeviceState();
                            NotificationManager.Instance.ShowErrorMessage(LocalizationResources.FileTransferFailedText);
                        }
                    }
                    break;
            }
        }
    }
}
