/*
 * An empty subclass of BaseFormMan, so its service calls keep the base defaults.
 */
using CommonLib.Control;

namespace DllMultiMonitorMan
{
    public class MultiMonitorMan : BaseFormMan
    {
    }
}
