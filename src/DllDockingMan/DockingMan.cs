/*
 * A BaseFormMan that only sets its form name and window title.
 */
using CommonLib.Control;

namespace DllDockingMan
{
    public class DockingMan : BaseFormMan
    {
        public DockingMan()
        {
            this.Name = "DockingMan";
            this.Text = "Docking Manager";
        }
    }
}
