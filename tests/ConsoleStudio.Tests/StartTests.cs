/*
 * Checks the state right after ConsoleHarness shows the console: the system manager is in service,
 * each name in s_arrServiceManagers is ServiceReady, and the tray icon is visible.
 */
using CommonLib;
using Xunit;

namespace ConsoleStudio.Tests
{
    public class StartTests
    {
        [Fact]
        public void ShownConsoleStartsEveryManagerAndActivatesSystemMan()
        {
            using (ConsoleHarness console = new ConsoleHarness())
            {
                Assert.Equal(SERVICE_STATUS.ServiceIn, console.SysMan.Status);
                foreach (string strName in ConsoleHarness.s_arrServiceManagers)
                    Assert.Equal(SERVICE_STATUS.ServiceReady, console.Manager(strName).Status);
                Assert.True(console.Field<System.Windows.Forms.NotifyIcon>("TrayIcon").Visible);
            }
        }
    }
}
