/*
 * A BaseFormMan whose only code names the form and titles it Plugin Viewer.
 */
using CommonLib.Control;

namespace DllPluginViewMan
{
    public class PluginViewForm : BaseFormMan
    {
        public PluginViewForm()
        {
            this.Name = "PluginViewForm";
            this.Text = "Plugin Viewer";
        }
    }
}
