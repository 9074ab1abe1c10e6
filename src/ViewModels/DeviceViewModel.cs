using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PirnterUtility.Models;

namespace PirnterUtility.ViewModels
{
    /// <summary>
    /// Holds every device found, and in Device those of the link type chosen last, which
    /// DeviceSelect shows.
    /// </summary>
    class DeviceViewModel : ViewModelBase
    {
        private readonly List<Device> allDevices = new List<Device>();
        private ObservableCollection<Device> device = new ObservableCollection<Device>();

        public ObservableCollection<Device> Device
        {
            get { return device; }
            set
            {
                device = value;
                OnPropertyChanged("Device");
            }
        }

        // A device of the same type on the same port or address is the same device: the newer
        // one takes its place
        public void addDevice(Device d)
        {
            allDevices.RemoveAll(old => old.DeviceType == d.DeviceType && Port(old) == Port(d));
            allDevices.Add(d);
        }

        private static string Port(Device d)
        {
            switch (d.DeviceType)
            {
                case "usb":
                    return d.USBPortName;
                case "rs232":
                    return d.RS232PortName;
                case "wifi":
                    return d.WIFIIP;
                default:
                    return d.EthernetIP;
            }
        }

        public void removePort(List<Device> devices)
        {
            allDevices.RemoveAll(d => devices.Contains(d));
        }

        public void getDeviceObserve(string type)
        {
            Device = new ObservableCollection<Device>(allDevices.Where(d => d.DeviceType == type));
        }
    }
}
