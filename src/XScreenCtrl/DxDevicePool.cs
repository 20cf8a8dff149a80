// Stand-in for the render-device pool: no renderer runs here, so the pool keeps its size and
// hands out no devices.
using System.Diagnostics;

namespace XScreenCtrl
{
    public static class DxDevicePool
    {
        private static int m_nPoolCount = 0;

        public static void SetPoolCount(int nCount)
        {
            m_nPoolCount = nCount;
            Trace.WriteLine("[LOG] DxDevicePool.SetPoolCount() : " + m_nPoolCount);
        }

        public static void Dispose()
        {
            m_nPoolCount = 0;
        }
    }
}
