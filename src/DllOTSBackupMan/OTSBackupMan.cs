/*
 * Adds nothing to BaseFormMan; start, stop and release keep the base behaviour.
 */
using CommonLib.Control;

namespace DllOTSBackupMan
{
    public class OTSBackupMan : BaseFormMan
    {
    }
}
