/*
 * Exercises the tray menu's Exit item through ConsoleHarness, with the TwoBtnForm question
 * answered by a ModalAnswer scope. Confirming must dispose the form, its tray icon and an open
 * live viewer, and leave each service manager and m_SysMan out of service and disposed. Cancelling
 * must leave the form open and the system manager in service. A theory checks that the question
 * text follows the Language value under the current user's COMMON registry key.
 */
using System.Linq;
using System.Windows.Forms;
using CommonLib;
using CommonMessageForms;
using DllLiveViewMan;
using Microsoft.Win32;
using Xunit;

namespace ConsoleStudio.Tests
{
    public class ExitTests
    {
        [Fact]
        public void ExitConfirmedClosesConsoleAndStopsEveryManagerAndViewer()
        {
            using (ConsoleHarness console = new ConsoleHarness())
            using (new ModalAnswer<TwoBtnForm>(DialogResult.OK))
            {
                console.Click("MenuItem_View_Live");
                LiveViewMan viewer = Application.OpenForms.OfType<LiveViewMan>().Single();
                // Set from the Disposed handler because a NotifyIcon has no IsDisposed property to
                // read afterwards.
                bool bTrayIconDisposed = false;
                console.Field<NotifyIcon>("TrayIcon").Disposed += delegate { bTrayIconDisposed = true; };

                console.Click("MenuItem_Exit");

                Assert.True(console.Form.IsDisposed);
                Assert.True(bTrayIconDisposed);
                Assert.True(viewer.IsDisposed);
                // m_SysMan is added because it is not in s_arrServiceManagers, which the start
                // test expects to be ServiceReady while the system manager is ServiceIn.
                foreach (string strName in ConsoleHarness.s_arrServiceManagers.Concat(new[] { "m_SysMan" }))
                {
                    Assert.Equal(SERVICE_STATUS.ServiceOut, console.Manager(strName).Status);
                    Assert.True(console.Manager(strName).IsDisposed);
                }
            }
        }

        [Fact]
        public void ExitCancelledKeepsConsoleRunning()
        {
            using (ConsoleHarness console = new ConsoleHarness())
            using (new ModalAnswer<TwoBtnForm>(DialogResult.Cancel))
            {
                console.Click("MenuItem_Exit");

                Assert.False(console.Form.IsDisposed);
                Assert.Equal(SERVICE_STATUS.ServiceIn, console.SysMan.Status);
            }
        }

        [Theory]
        [InlineData(null, "Do you want to exit the console?")]
        [InlineData(2, "콘솔을 종료하시겠습니까?")]
        public void ExitQuestionFollowsLanguageSetting(int? nLanguage, string strExpected)
        {
            // The existing value is saved here and restored in the finally block, so the user's
            // setting survives a failed assertion.
            RegistryKey regKey = Registry.CurrentUser.CreateSubKey(@"Software\ConsoleStudio\COMMON");
            object previous = regKey.GetValue("Language");
            try
            {
                // Null deletes the value to test the default, which expects the English question;
                // passing false keeps DeleteValue from throwing when the value is already absent.
                if (nLanguage.HasValue) regKey.SetValue("Language", nLanguage.Value);
                else regKey.DeleteValue("Language", false);

                string strShown = null;
                using (ConsoleHarness console = new ConsoleHarness())
                using (new ModalAnswer<TwoBtnForm>(DialogResult.Cancel, form => strShown = form.MessageText))
                {
                    console.Click("MenuItem_Exit");
                }
                // Checked after the harness is disposed; strShown stays null if no TwoBtnForm was
                // shown.
                Assert.Equal(strExpected, strShown);
            }
            finally
            {
                if (previous != null) regKey.SetValue("Language", previous);
                else regKey.DeleteValue("Language", false);
                regKey.Dispose();
            }
        }
    }
}
