/*
 * A BaseFormMan subclass that adds no members and behaves exactly as the base.
 */
using CommonLib.Control;

namespace DllMediaMan
{
    public class MediaMan : BaseFormMan
    {
    }
}
