/*
 * Sends DEVICECHANGE messages straight to the console form's WndProc and checks which ones
 * ControlDeviceMan records in nUsbEvent. The static m_hNotification handle of UsbNotification is
 * read by reflection to show that it is set while the form is open and zero after Close.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using CommonLib;
using DllControlDeviceMan;
using Xunit;

namespace ConsoleStudio.Tests
{
    public class UsbTests
    {
        [Fact]
        public void DeviceChangesReachControlDeviceManAndClosingUnregisters()
        {
            FieldInfo notification = typeof(UsbNotification).GetField("m_hNotification", BindingFlags.Static | BindingFlags.NonPublic);
            using (ConsoleHarness console = new ConsoleHarness())
            {
                ControlDeviceMan ctrlDeviceMan = console.Field<ControlDeviceMan>("m_CtrlDeviceMan");
                Assert.NotEqual(IntPtr.Zero, notification.GetValue(null));

                // Each recorded event is followed by 0x0007, which must leave nUsbEvent unchanged;
                // after DBT_DEVICEARRIVAL, for example, it must still read DBT_DEVICEARRIVAL.
                foreach (int nEvent in new[] { DevChgMsg.DBT_DEVICEARRIVAL, 0x0007, DevChgMsg.DBT_DEVICEREMOVECOMPLETE, 0x0007 })
                {
                    int nBefore = ctrlDeviceMan.nUsbEvent;
                    Message msg = Message.Create(console.Form.Handle, DevChgMsg.DEVICECHANGE, (IntPtr)nEvent, IntPtr.Zero);
                    console.Invoke("WndProc", msg);
                    Assert.Equal(nEvent == 0x0007 ? nBefore : nEvent, ctrlDeviceMan.nUsbEvent);
                }

                console.Form.Close();
                Assert.Equal(IntPtr.Zero, notification.GetValue(null));
            }
        }
    }
}
