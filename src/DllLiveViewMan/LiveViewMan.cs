/*
 * A BaseFormMan that sets only its name and the Live Viewer window title.
 */
using CommonLib.Control;

namespace DllLiveViewMan
{
    public class LiveViewMan : BaseFormMan
    {
        public LiveViewMan()
        {
            this.Name = "LiveViewMan";
            this.Text = "Live Viewer";
        }
    }
}
