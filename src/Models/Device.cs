namespace PirnterUtility.Models
{
    /// <summary>
    /// One printer the program can talk to, over the link that DeviceType names
    /// ("usb", "rs232", "wifi" or "ethernet").
    /// </summary>
    class Device
    {
        public string DeviceType { get; set; }

        //usb
        public string USBSN { get; set; }
        public string USBPortDescritption { get; set; }
        public string USBDeviceInstance { get; set; }
        public string USBVIDPID { get; set; }
        public string USBPortName { get; set; }
        public bool USBisLinked { get; set; }

        //rs232
        public string RS232PortName { get; set; }

        //wifi
        public string WIFIIP { get; set; }
        public int WIFIPort { get; set; }

        //ethernet
        public string EthernetIP { get; set; }
        public string EthernetPort { get; set; }
        public string EthernetMac { get; set; }

        //the text DeviceSelect shows
        public override string ToString()
        {
            switch (DeviceType)
            {
                case "usb":
                    return USBPortName + " " + (USBPortDescritption ?? USBSN);
                case "rs232":
                    return RS232PortName;
                case "wifi":
                    return WIFIIP + ":" + WIFIPort;
                case "ethernet":
                    return EthernetIP + ":" + EthernetPort;
                default:
                    return DeviceType;
            }
        }
    }
}
