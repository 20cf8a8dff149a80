/*
 * Drives the console's auto-lock through ConsoleHarness. Each idle test opens the Live Viewer from
 * its menu item, sets a one-minute auto-lock and moves the idle clock two minutes back. It then
 * calls the console's private check by reflection, while a ModalAnswer closes the log-in window
 * with a chosen result. The tests cover lock versus log-out, the guard against a second window,
 * Exit shutting the console down, a check made before any manager exists, and the timer handler
 * not acting.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CommonLib;
using CommonMessageForms;
using DllLiveViewMan;
using Xunit;

namespace ConsoleStudio.Tests
{
    public class AutoLockTests
    {
        /// <summary>
        /// A console with the Live Viewer open, auto-lock at one minute and the idle clock two
        /// minutes back.
        /// </summary>
        private static ConsoleHarness IdleConsole(int nAutoLockType, out LiveViewMan viewer)
        {
            ConsoleHarness console = new ConsoleHarness();
            console.Click("MenuItem_View_Live");
            viewer = Application.OpenForms.OfType<LiveViewMan>().Single();
            console.SysMan.nAutoLock = 1;
            console.SysMan.nAutoLockType = nAutoLockType;
            // Setting the clock 120000 ms back is twice the one-minute limit, so the next check
            // finds the console idle.
            console.SetField("m_nLastMouseTick", Win32API.GetTickCount() - 2 * 60 * 1000);
            return console;
        }

        [Fact]
        public void LockHidesViewersUntilLogInAndIgnoresAnotherLock()
        {
            LiveViewMan viewer;
            using (ConsoleHarness console = IdleConsole(1, out viewer))
            {
                bool bHiddenWhileLocked = false, bClickPasses = false;
                int nChecks = 0;
                ModalAnswer<LogInForm> answer = new ModalAnswer<LogInForm>(DialogResult.OK, form =>
                {
                    // Only the first window reached runs the check, so a second log-in window, if
                    // one appeared, would not run it again.
                    if (nChecks++ > 0) return;
                    bHiddenWhileLocked = !viewer.Visible;
                    // A click on the log-in window passes; a second lock while it is up must
                    // not show another one.
                    form.BeginInvoke(new Action(() =>
                    {
                        // This check is expected to return false because the idle clock restarted
                        // when the window opened. The clock is then aged again, so an unguarded
                        // second check would lock once more.
                        bClickPasses = !(bool)console.Invoke("CheckAutoLockStatus");
                        console.SetField("m_nLastMouseTick", Win32API.GetTickCount() - 2 * 60 * 1000);
                        console.Invoke("CheckAutoLockStatus");
                    }));
                });
                using (answer)
                {
                    // The outer check is expected to return true only after a later timer tick
                    // answers the window with OK.
                    Assert.True((bool)console.Invoke("CheckAutoLockStatus"));
                }

                // A count of one distinct LogInForm means the second lock showed no new window.
                Assert.Equal(1, answer.nSeen);
                Assert.True(bHiddenWhileLocked);
                Assert.True(bClickPasses);
                Assert.True(viewer.Visible);
                // Lock leaves the status at ServiceIn, and the viewers come back visible.
                Assert.Equal(SERVICE_STATUS.ServiceIn, console.SysMan.Status);
            }
        }

        [Fact]
        public void LogOutClosesViewersAndLogInResumesService()
        {
            LiveViewMan viewer;
            using (ConsoleHarness console = IdleConsole(0, out viewer))
            {
                SERVICE_STATUS nStatusWhileLoggedOut = SERVICE_STATUS.ServiceIn;
                using (new ModalAnswer<LogInForm>(DialogResult.OK, form => nStatusWhileLoggedOut = console.SysMan.Status))
                {
                    Assert.True((bool)console.Invoke("CheckAutoLockStatus"));
                }

                // On the log-out path the status was ServiceReady while the window was up, and the
                // viewer had already been released.
                Assert.Equal(SERVICE_STATUS.ServiceReady, nStatusWhileLoggedOut);
                Assert.True(viewer.IsDisposed);
                // With no viewer open, no channel is handed out for it.
                Assert.Null(console.SysMan.GetInputSink(MAN_TYPE.LiveViewer));
                Assert.Equal(SERVICE_STATUS.ServiceIn, console.SysMan.Status);
            }
        }

        [Fact]
        public void ExitInLogInWindowClosesConsole()
        {
            LiveViewMan viewer;
            using (ConsoleHarness console = IdleConsole(1, out viewer))
            using (new ModalAnswer<LogInForm>(DialogResult.Cancel))
            {
                console.Invoke("CheckAutoLockStatus");

                // Exit raises Fire_Close, and the test expects the console form, its viewer and
                // SystemMan all to have shut down.
                Assert.True(console.Form.IsDisposed);
                Assert.True(viewer.IsDisposed);
                Assert.Equal(SERVICE_STATUS.ServiceOut, console.SysMan.Status);
            }
        }

        [Fact]
        public void KeyBeforeManagersExistPasses()
        {
            // With the harness unshown the console has no managers, and the check must report no
            // lock.
            using (ConsoleHarness console = new ConsoleHarness(false))
            {
                Assert.False(console.Form.CheckAutoLockStatus());
            }
        }

        [Fact]
        public void TimerPathDoesNotLogOut()
        {
            LiveViewMan viewer;
            using (ConsoleHarness console = IdleConsole(0, out viewer))
            using (ModalAnswer<LogInForm> answer = new ModalAnswer<LogInForm>(DialogResult.OK))
            {
                // Calling the timer handler directly, with the idle clock two minutes back, must
                // show no window, hide no viewer and leave the status unchanged.
                console.Invoke("OnTimer_CheckAutoLogOut", null, EventArgs.Empty);

                Assert.Equal(0, answer.nSeen);
                Assert.True(viewer.Visible);
                Assert.Equal(SERVICE_STATUS.ServiceIn, console.SysMan.Status);
            }
        }
    }
}
