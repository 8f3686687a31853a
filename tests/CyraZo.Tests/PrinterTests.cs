using ConMan;
using CyraZo;
using Xunit;

namespace CyraZo.Tests
{
    public class PrinterTests : Recorder
    {
        [Fact]
        public void Cube3HoldsItsPrinterValues()
        {
            var p = new NORLAVEXWinCube3Printer(0);
            // No command connects the printer in this test, so its active connection count is
            // expected to be 0 while two connections are available.
            Assert.Equal(("Workshop Cube", "Norlavex", "Cube 3", "127.0.0.1", "CUBE3-0001", 2, 0), (p.GetDeviceName(), p.GetBrandName(), p.GetModel(), p.GetAddress(), p.GetHardwareId(), p.GetAvailableConnections(), p.GetActiveConnections()));
            Assert.Equal(NORLAVEXWinFDMPrinterState.DEVICE_STATE_PRINTING, p.GetDeviceState());
            Assert.Equal(("workshop", "1.1", "gear.cube3", 12), (p.GetWifiSsid(), p.GetFirmwareVersion(), p.GetBuildFileName(), p.GetBuildJobID()));
            Assert.Equal((true, true, false, 210, 205, 215, 210), (p.GetIsPrinterFanOn(), p.GetIsPartsFanOn(), p.GetIsBluetoothOn(), p.GetLeftPrintJetTemp(), p.GetRightPrintJetTemp(), p.GetLeftTargetPrintJetTemp(), p.GetRightTargetPrintJetTemp()));
            // The Cube 3 is expected to list two cartridges in file order, and only the first of
            // them is present.
            Assert.Equal(2, p.GetListOfCartriages().Count);
            NORLAVEXWinCubeCartridge left = p.GetListOfCartriages()[0];
            // The cartridge getters are expected to match the stub Cartridge's Present, Id,
            // Material, Color and PercentRemaining, in that order.
            Assert.Equal((true, 1, 1, 82, 80), (left.getIsPresent(), left.getIdentifier(), left.getMaterial(), left.getColor(), left.getPercentRemaining()));
            Assert.False(p.GetListOfCartriages()[1].getIsPresent());
            Assert.Equal(NORLAVEXWinDeviceTypeId.CUBE3, p.GetDeviceType());
        }

        [Fact]
        public void OtherModelsHoldTheirValues()
        {
            var pro = new NORLAVEXWinCubeProPrinter(1);
            // Handles 1 to 5 are expected to hold a CubePro, an Ekocycle, a Cube 2, a Lander and a
            // ProJet 6000, each read here through its own class.
            Assert.Equal(("Studio Pro", "Norlavex", "studio", "2.0", true, NORLAVEXWinDeviceTypeId.CUBEPRO), (pro.GetDeviceName(), pro.GetBrandName(), pro.GetWifiSsid(), pro.GetFirmwareVersion(), pro.GetIsBluetoothOn(), pro.GetDeviceType()));
            Assert.Equal(60, pro.GetListOfCartriages()[0].getPercentRemaining());

            var eko = new NORLAVEXWinEkocyclePrinter(2);
            Assert.Equal(("Recycler", "Norlavex", "EKO-0001", 3, NORLAVEXWinDeviceTypeId.EKOCYCLE), (eko.GetDeviceName(), eko.GetBrandName(), eko.GetHardwareId(), eko.GetTotalRecycledBottles(), eko.GetDeviceType()));

            var cube2 = new NORLAVEXWinCube2Printer(3);
            Assert.Equal(("Lab Cube", "Norlavex", "lab", "0.9", NORLAVEXWinDeviceTypeId.CUBE2), (cube2.GetDeviceName(), cube2.GetBrandName(), cube2.GetWifiSsid(), cube2.GetFirmwareVersion(), cube2.GetDeviceType()));

            var lander = new NORLAVEXWinLanderPrinter(4);
            // The Lander reports its state through its own state enum, by way of
            // GetLanderDeviceState.
            Assert.Equal(("Lander", "Norlavex", "hall", "3.2", NORLAVEXWinLanderPrinterState.DEVICE_STATE_PRINTING, NORLAVEXWinDeviceTypeId.LANDER), (lander.GetDeviceName(), lander.GetBrandName(), lander.GetWifiSsid(), lander.GetFirmwareVersion(), lander.GetLanderDeviceState(), lander.GetDeviceType()));

            var projet = new NORLAVEXWinProJet6KPrinter(5);
            Assert.Equal(("Plant ProJet", "Norlavex", "ProJet 6000", "5.1", NORLAVEXWinDeviceTypeId.PROJET6000), (projet.GetDeviceName(), projet.GetBrandName(), projet.GetModel(), projet.GetFirmwareVersion(), projet.GetDeviceType()));
            // The manager is expected to report the same device type for a handle as the printer
            // class built on it.
            Assert.Equal(NORLAVEXWinDeviceTypeId.PROJET6000, Manager.GetDeviceType(5));
        }

        [Fact]
        public void NegativeHandleLeavesTheDefaults()
        {
            // A negative handle names no stub printer, because Find accepts only 0 up to the
            // count. Every class is therefore expected to keep its defaults: handle -1, Unknown
            // type and an empty name.
            NORLAVEXWinDevice[] devices = { new NORLAVEXWinCube3Printer(-1), new NORLAVEXWinCubeProPrinter(-1), new NORLAVEXWinEkocyclePrinter(-1),
                new NORLAVEXWinCube2Printer(-1), new NORLAVEXWinLanderPrinter(-1), new NORLAVEXWinProJet6KPrinter(-1) };
            foreach (NORLAVEXWinDevice d in devices)
                Assert.Equal((-1, NORLAVEXWinDeviceTypeId.Unknown, ""), (d.GetDeviceHandle(), d.GetDeviceType(), d.GetDeviceName()));
            // With no printer behind the handle, the Cube 3's cartridge list is expected to be
            // null rather than empty.
            Assert.Null(new NORLAVEXWinCube3Printer(-1).GetListOfCartriages());
            Assert.Equal(NORLAVEXWinDeviceTypeId.Unknown, Manager.GetDeviceType(-1));
        }
    }
}
