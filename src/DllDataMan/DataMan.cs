/*
 * A manager form that adds nothing to BaseFormMan's default behaviour.
 */
using CommonLib.Control;

namespace DllDataMan
{
    public class DataMan : BaseFormMan
    {
    }
}
