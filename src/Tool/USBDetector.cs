/*
 * Asks Windows to send USB plug and unplug events to a given window. RegisterUsbDeviceNotification
 * builds a DEV_BROADCAST_DEVICEINTERFACE filter in unmanaged memory and passes it with the window
 * handle to RegisterDeviceNotification. It keeps the returned handle in a static field and frees
 * the buffer. The window then receives these events as WM_DEVICECHANGE messages, and that code is
 * public so its handler can match them.
 */
using System;
using System.Runtime.InteropServices;

namespace PirnterUtility.Tool
{
    /// <summary>
    /// Registers a window for WM_DEVICECHANGE notices of USB devices being plugged in or out.
    /// </summary>
    class USBDetector
    {
        public const int WM_DEVICECHANGE = 0x0219;
        private const int DBT_DEVTYP_DEVICEINTERFACE = 5;
        private const int DEVICE_NOTIFY_ALL_INTERFACE_CLASSES = 4;
        //GUID_DEVINTERFACE_USB_DEVICE
        private static readonly Guid GuidDevinterfaceUSBDevice = new Guid("A5DCBF10-6530-11D2-901F-00C04FB951ED");
        /// <summary>
        /// Overwritten on each registration; IntPtr.Zero means the call failed, and because
        /// SetLastError is true the Win32 error can then be read.
        /// </summary>
        private static IntPtr notificationHandle;

        [StructLayout(LayoutKind.Sequential)]
        private struct DEV_BROADCAST_DEVICEINTERFACE
        {
            internal int Size;
            internal int DeviceType;
            internal int Reserved;
            internal Guid ClassGuid;
            internal short Name;
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr RegisterDeviceNotification(IntPtr recipient, IntPtr notificationFilter, int flags);

        public static void RegisterUsbDeviceNotification(IntPtr windowHandle)
        {
            DEV_BROADCAST_DEVICEINTERFACE dbi = new DEV_BROADCAST_DEVICEINTERFACE
            {
                DeviceType = DBT_DEVTYP_DEVICEINTERFACE,
                ClassGuid = GuidDevinterfaceUSBDevice
            };
            // Size must hold the marshalled byte count before the copy, because the system reads
            // it to know how much of the filter to take.
            dbi.Size = Marshal.SizeOf(dbi);
            IntPtr buffer = Marshal.AllocHGlobal(dbi.Size);
            Marshal.StructureToPtr(dbi, buffer, true);
            notificationHandle = RegisterDeviceNotification(windowHandle, buffer, DEVICE_NOTIFY_ALL_INTERFACE_CLASSES);
            Marshal.FreeHGlobal(buffer);
        }
    }
}
