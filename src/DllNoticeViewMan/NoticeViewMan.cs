/*
 * A BaseFormMan that sets only its form name and the Notice Viewer title.
 */
using CommonLib.Control;

namespace DllNoticeViewMan
{
    public class NoticeViewMan : BaseFormMan
    {
        public NoticeViewMan()
        {
            this.Name = "NoticeViewMan";
            this.Text = "Notice Viewer";
        }
    }
}
