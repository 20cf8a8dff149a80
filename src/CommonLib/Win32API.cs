using System;

namespace CommonLib
{
    public static class Win32API
    {
        /// <summary>
        /// Milliseconds since the system started, wrapping like the Win32 call after about 49.7 days.
        /// </summary>
        public static uint GetTickCount()
        {
            return (uint)Environment.TickCount;
        }
    }
}
