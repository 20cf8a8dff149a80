/*
 * Covers viewer windows opened from the tray menu. Clicking a view item opens the viewer and
 * registers its input sink on the system manager, and clicking it again disposes the viewer and
 * drops the sink. A viewer closed from its own window must also drop its sink and be unchecked at
 * the next TrayMenu_Opening. ShowViewer for TSMan must open nothing.
 */
using System.Linq;
using System.Windows.Forms;
using CommonLib;
using DllLiveViewMan;
using DllSearchViewMan;
using Xunit;

namespace ConsoleStudio.Tests
{
    public class ViewerTests
    {
        [Fact]
        public void TrayItemOpensViewerAndClickingAgainClosesIt()
        {
            using (ConsoleHarness console = new ConsoleHarness())
            {
                console.Click("MenuItem_View_Live");
                LiveViewMan viewer = Application.OpenForms.OfType<LiveViewMan>().Single();
                Assert.True(viewer.Visible);
                Assert.Equal("Live Viewer", viewer.Text);
                Assert.NotNull(console.SysMan.GetInputSink(MAN_TYPE.LiveViewer));
                // Only the opened viewer's type gets a sink.
                Assert.Null(console.SysMan.GetInputSink(MAN_TYPE.SearchViewer));

                console.Click("MenuItem_View_Live");
                Assert.True(viewer.IsDisposed);
                Assert.Null(console.SysMan.GetInputSink(MAN_TYPE.LiveViewer));
            }
        }

        [Fact]
        public void ViewerClosedByItsOwnWindowDropsItsSink()
        {
            using (ConsoleHarness console = new ConsoleHarness())
            {
                console.Click("MenuItem_View_Search");
                Application.OpenForms.OfType<SearchViewMan>().Single().Close();
                // Processes pending messages so the console's handling of the close finishes
                // before the sink is checked.
                Application.DoEvents();

                Assert.Null(console.SysMan.GetInputSink(MAN_TYPE.SearchViewer));
                // Checked states are expected to be recomputed when the tray menu opens, so the
                // handler is called directly before the item is read.
                console.Invoke("TrayMenu_Opening", null, new System.ComponentModel.CancelEventArgs());
                Assert.False(console.Field<ToolStripMenuItem>("MenuItem_View_Search").Checked);
            }
        }

        [Fact]
        public void TypeTheFactoryHasNoViewerForOpensNothing()
        {
            using (ConsoleHarness console = new ConsoleHarness())
            {
                int nOpenForms = Application.OpenForms.Count;
                console.Invoke("ShowViewer", MAN_TYPE.TSMan, true);

                Assert.Equal(nOpenForms, Application.OpenForms.Count);
                Assert.Null(console.SysMan.GetInputSink(MAN_TYPE.TSMan));
            }
        }
    }
}
