/*
 * An empty BaseFormMan subclass that relies wholly on the base form's behaviour.
 */
using CommonLib.Control;

namespace DllTSMan
{
    public class TSMan : BaseFormMan
    {
    }
}
