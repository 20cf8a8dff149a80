/*
 * A BaseFormMan whose constructor only sets its form name and the Map Viewer title.
 */
using CommonLib.Control;

namespace DllGoogleMapViewerMan
{
    public class GoogleMapViewer : BaseFormMan
    {
        public GoogleMapViewer()
        {
            this.Name = "GoogleMapViewer";
            this.Text = "Map Viewer";
        }
    }
}
