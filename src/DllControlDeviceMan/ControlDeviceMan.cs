using System.Diagnostics;
using CommonLib;
using CommonLib.Control;

namespace DllControlDeviceMan
{
    public class ControlDeviceMan : BaseFormMan
    {
        /// <summary>
        /// The last USB change seen: DevChgMsg.DBT_DEVICEARRIVAL or DBT_DEVICEREMOVECOMPLETE, 0 before any.
        /// </summary>
        public int nUsbEvent { get; private set; }

        public void OnUsbConnectionChanged(int nEvent)
        {
            nUsbEvent = nEvent;
            Trace.WriteLine("[LOG] OnUsbConnectionChanged() : USB device " + (nEvent == DevChgMsg.DBT_DEVICEARRIVAL ? "arrived" : "removed"));
        }
    }
}
