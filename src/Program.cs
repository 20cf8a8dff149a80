/*
 * Starts ConsoleForm only when this process holds the named mutex MUTEX_SSM_CONSOLE. If another
 * process holds it, GetProcessLock pings that process through the heartbeat events. A reply within
 * 5000 ms means it is alive, so this process exits; no reply means processes named ConsoleStudio
 * are killed and the mutex is tried once more. A message filter sends key and button presses to
 * ConsoleForm for idle tracking.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using CommonLib;

namespace ConsoleStudio
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // A null result means another live instance holds the lock or the retry failed, and
            // Main returns without showing anything.
            Mutex mtxApplicationInstance = GetProcessLock();

            if (mtxApplicationInstance != null)
            {
                ConsoleForm consoleForm = new ConsoleForm();
                WinMsgHandler winMsgHandler = new WinMsgHandler(consoleForm);
                // The filter is added before Run, so it sees input for every window on this UI
                // thread.
                Application.AddMessageFilter(winMsgHandler);
                Application.Run(consoleForm);
                // Runs after the message loop ends, giving up the lock so a later instance can
                // start.
                mtxApplicationInstance.ReleaseMutex();
            }
        }

        static Mutex GetProcessLock()
        {
            EventWaitHandle heartbeatReq = null;
            EventWaitHandle heartbeatRes = null;
            Mutex applicationMutex = null;
            try
            {
                applicationMutex = new Mutex(false, "MUTEX_SSM_CONSOLE");
                // Waits 1 ms; failure means another process already owns the mutex.
                if (!applicationMutex.WaitOne(1, false))
                {
                    heartbeatReq = new EventWaitHandle(false, EventResetMode.AutoReset, "HEARTBEAT_DALBEREX_CONSOLE_STUDIO_REQ");
                    heartbeatRes = new EventWaitHandle(false, EventResetMode.AutoReset, "HEARTBEAT_DALBEREX_CONSOLE_STUDIO_RES");

                    heartbeatReq.Set();
                    // Only the other process's heartbeat worker sets this response. A reply means
                    // that instance is alive.
                    if(heartbeatRes.WaitOne(5000))
                    {
                        heartbeatRes.Reset();
                        // The throw sends control to the catch, which disposes the mutex and
                        // returns null, so this process exits.
                        throw new Exception();
                    }
                    else
                    {
                        heartbeatRes.Reset();
                        // A holder that did not answer is killed. After a pause, a fresh mutex is
                        // tried once more.
                        CommUtil.KillProcess("ConsoleStudio");
                        Thread.Sleep(DEF_VALUE.Period_1sec_MSec * 2);
                        if (applicationMutex != null) applicationMutex.Dispose();
                        applicationMutex = new Mutex(false, "MUTEX_SSM_CONSOLE");
                        if (!applicationMutex.WaitOne(1, false))
                        {
                            Trace.WriteLine("[ERROR] Can't get Mutex(MUTEX_SSM_CONSOLE)");
                            throw new Exception();
                        }
                    }
                }
                return applicationMutex;
            }
            catch (Exception)
            {
                Trace.WriteLine("[EXCEPTION] Lock By Mutex(dalbeRex_CONSOLE_STUDIO)");
                if (applicationMutex != null) applicationMutex.Dispose();
                return null;
            }
            finally
            {
                // The event handles are closed on every path, including successful returns.
                if (heartbeatReq != null) heartbeatReq.Close();
                if (heartbeatRes != null) heartbeatRes.Close();
            }
        }

        /// <summary>
        /// Passes keyboard and mouse-button input to ConsoleForm, so the idle timer restarts and
        /// auto-lock or logout can fire.
        /// </summary>
        private class WinMsgHandler : IMessageFilter
        {
            private const int WM_KEYDOWN = 0x100;
            private const int WM_MOUSEMOVE = 0x200;
            private const int WM_LBUTTONDOWN = 0x201;
            private const int WM_RBUTTONDOWN = 0x204;

            private ConsoleForm m_Console = null;

            public WinMsgHandler(ConsoleForm console)
            {
                m_Console = console;
            }

            #region IMessageFilter Members

            public bool PreFilterMessage(ref Message m)
            {
                switch (m.Msg)
                {
                    case WM_KEYDOWN:
                    case WM_LBUTTONDOWN:
                    case WM_RBUTTONDOWN:
                        // Returning true filters out this message, which happens when the press
                        // caused a lock or logout.
                        return m_Console.CheckAutoLockStatus();
                }
                return false;
            }

            #endregion
        }
    }
}
