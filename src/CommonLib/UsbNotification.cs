/*
 * Registers a window to receive device-change messages for the USB device interface class, and
 * undoes that registration. The register call builds a DEV_BROADCAST_DEVICEINTERFACE filter and
 * keeps the returned handle in m_hNotification. The unregister call uses that handle and then
 * clears it, so it has an effect only after a register call has succeeded.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace CommonLib
{
    public static class UsbNotification
    {
        private const int DBT_DEVTYP_DEVICEINTERFACE = 5;
        private const int DEVICE_NOTIFY_WINDOW_HANDLE = 0;
        private static readonly Guid GUID_DEVINTERFACE_USB_DEVICE = new Guid("A5DCBF10-6530-11D2-901F-00C04FB951ED");

        private static IntPtr m_hNotification = IntPtr.Zero;

        [StructLayout(LayoutKind.Sequential)]
        private struct DEV_BROADCAST_DEVICEINTERFACE
        {
            public int dbcc_size;
            public int dbcc_devicetype;
            public int dbcc_reserved;
            public Guid dbcc_classguid;
            public short dbcc_name;
        }

        [DllImport("user32.dll")]
        private static extern IntPtr RegisterDeviceNotification(IntPtr recipient, ref DEV_BROADCAST_DEVICEINTERFACE notificationFilter, int flags);
        [DllImport("user32.dll")]
        private static extern bool UnregisterDeviceNotification(IntPtr handle);

        /// <summary>
        /// WM_DEVICECHANGE messages for USB devices then reach the window of hWnd.
        /// </summary>
        public static void RegisterUsbDeviceNotification(IntPtr hWnd)
        {
            DEV_BROADCAST_DEVICEINTERFACE dbi = new DEV_BROADCAST_DEVICEINTERFACE();
            // Win32 reads dbcc_size to learn which filter layout it was given, so it must equal
            // the marshalled size of the struct.
            dbi.dbcc_size = Marshal.SizeOf(dbi);
            dbi.dbcc_devicetype = DBT_DEVTYP_DEVICEINTERFACE;
            dbi.dbcc_classguid = GUID_DEVINTERFACE_USB_DEVICE;

            // Flag 0 tells Win32 that the recipient is a window handle. On failure the call
            // returns IntPtr.Zero, which is stored here and turns a later unregister into a no-op.
            m_hNotification = RegisterDeviceNotification(hWnd, ref dbi, DEVICE_NOTIFY_WINDOW_HANDLE);
            Trace.WriteLine("[LOG] RegisterUsbDeviceNotification() : " + m_hNotification);
        }

        public static void UnregisterUsbDeviceNotification()
        {
            if (m_hNotification == IntPtr.Zero) return;

            UnregisterDeviceNotification(m_hNotification);
            Trace.WriteLine("[LOG] UnregisterUsbDeviceNotification() : " + m_hNotification);
            // Clearing the handle makes a second unregister return early.
            m_hNotification = IntPtr.Zero;
        }
    }
}
