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

        public void addDevice(Device d)
        {
            if (!allDevices.Contains(d))
            {
                allDevices.Add(d);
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
