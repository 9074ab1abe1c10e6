/*
 * Drives DeviceViewModel through addDevice, removePort and getDeviceObserve and checks what each
 * type's view holds. The first test shows filtering by type, and that adding the same object twice
 * keeps a single entry. The second shows that a device found again on the same type and port
 * replaces the earlier object. A device of another type on a port with the same name stays.
 */
using System.Collections.Generic;
using System.Linq;
using PirnterUtility.Models;
using PirnterUtility.ViewModels;
using Xunit;

namespace PrinterUtility.Tests
{
    public class DeviceViewModelTests
    {
        [Fact]
        public void ShowsOnlyTheDevicesOfTheChosenType()
        {
            DeviceViewModel viewmodel = new DeviceViewModel();
            Device usb = new Device { DeviceType = "usb", USBPortName = "USB001" };
            Device com = new Device { DeviceType = "rs232", RS232PortName = "COM1" };
            Device wifi = new Device { DeviceType = "wifi", WIFIIP = "127.0.0.1", WIFIPort = 9100 };
            viewmodel.addDevice(usb);
            viewmodel.addDevice(com);
            viewmodel.addDevice(wifi);
            // The second add first removes entries of the same type and address, here the object
            // itself, so only one copy remains.
            viewmodel.addDevice(wifi);

            viewmodel.getDeviceObserve("wifi");
            Assert.Equal(new[] { wifi }, viewmodel.Device.ToArray());

            viewmodel.removePort(new List<Device> { usb });
            viewmodel.getDeviceObserve("usb");
            Assert.Empty(viewmodel.Device);
            viewmodel.getDeviceObserve("rs232");
            Assert.Equal("COM1", viewmodel.Device.Single().ToString());
        }

        [Fact]
        public void AFoundAgainPrinterReplacesItsEarlierEntry()
        {
            DeviceViewModel viewmodel = new DeviceViewModel();
            Device before = new Device { DeviceType = "usb", USBPortName = "USB001" };
            Device again = new Device { DeviceType = "usb", USBPortName = "USB001" };
            viewmodel.addDevice(before);
            // This rs232 entry shares the usb port name but must survive, since replacement also
            // requires the same type.
            viewmodel.addDevice(new Device { DeviceType = "rs232", RS232PortName = "USB001" });
            viewmodel.addDevice(again);

            viewmodel.getDeviceObserve("usb");
            // Assert.Same checks that the newer object is kept, not merely an equal one.
            Assert.Same(again, viewmodel.Device.Single());
            viewmodel.removePort(new List<Device> { again });
            viewmodel.getDeviceObserve("usb");
            Assert.Empty(viewmodel.Device);
            viewmodel.getDeviceObserve("rs232");
            Assert.Single(viewmodel.Device);
        }
    }
}
