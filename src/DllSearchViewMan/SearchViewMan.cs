/*
 * A BaseFormMan that only sets its form name and the Search Viewer title.
 */
using CommonLib.Control;

namespace DllSearchViewMan
{
    public class SearchViewMan : BaseFormMan
    {
        public SearchViewMan()
        {
            this.Name = "SearchViewMan";
            this.Text = "Search Viewer";
        }
    }
}
