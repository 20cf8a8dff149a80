/*
 * A BaseFormMan whose constructor only sets its name and the Event Viewer title.
 */
using CommonLib.Control;

namespace DllEventViewMan
{
    public class EventViewMan : BaseFormMan
    {
        public EventViewMan()
        {
            this.Name = "EventViewMan";
            this.Text = "Event Viewer";
        }
    }
}
