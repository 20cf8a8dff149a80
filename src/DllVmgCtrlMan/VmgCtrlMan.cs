/*
 * A BaseFormMan subclass with no members of its own, so it keeps the base behaviour throughout.
 */
using CommonLib.Control;

namespace DllVmgCtrlMan
{
    public class VmgCtrlMan : BaseFormMan
    {
    }
}
