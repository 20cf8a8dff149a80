/*
 * Shared constants: a one-second period in milliseconds, and the Win32 device-change message with
 * its USB arrival and removal event codes.
 */
namespace CommonLib
{
    public static class DEF_VALUE
    {
        public const int Period_1sec_MSec = 1000;
    }

    public static class DevChgMsg
    {
        public const int DEVICECHANGE = 0x0219;
        public const int DBT_DEVICEARRIVAL = 0x8000;
        public const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
    }
}
