/*
 * An empty BaseFormMan subclass; all of its behaviour comes from the base form.
 */
using CommonLib.Control;

namespace DllInstantMan
{
    public class InstantMan : BaseFormMan
    {
    }
}
