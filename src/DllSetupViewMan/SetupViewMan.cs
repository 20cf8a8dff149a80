/*
 * A BaseFormMan that gives itself a form name and the Setup Viewer title, and nothing more.
 */
using CommonLib.Control;

namespace DllSetupViewMan
{
    public class SetupViewMan : BaseFormMan
    {
        public SetupViewMan()
        {
            this.Name = "SetupViewMan";
            this.Text = "Setup Viewer";
        }
    }
}
