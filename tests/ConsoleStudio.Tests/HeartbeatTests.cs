/*
 * Tests the single-instance lock returned by the private static Program.GetProcessLock, which is
 * called by reflection. When a console is running and another thread holds the lock, a second call
 * must return null within five seconds. When the lock is free, a Mutex comes back, and disposing a
 * console must stop its m_bgHeartbeatWorker background worker.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ConsoleStudio.Tests
{
    public class HeartbeatTests
    {
        private static Mutex GetProcessLock()
        {
            MethodInfo method = typeof(ConsoleForm).Assembly.GetType("ConsoleStudio.Program").GetMethod("GetProcessLock", BindingFlags.Static | BindingFlags.NonPublic);
            return (Mutex)method.Invoke(null, null);
        }

        [Fact]
        public void RunningConsoleAnswersSoSecondStartGivesUp()
        {
            using (ConsoleHarness console = new ConsoleHarness())
            using (ManualResetEvent hHeld = new ManualResetEvent(false))
            using (ManualResetEvent hDone = new ManualResetEvent(false))
            {
                // The lock is held on a separate thread because a Mutex is reentrant for its
                // owning thread, so a second call on the same thread could not fail.
                Thread owner = new Thread(() =>
                {
                    Mutex mutex = GetProcessLock();
                    hHeld.Set();
                    hDone.WaitOne();
                    mutex.ReleaseMutex();
                    mutex.Dispose();
                });
                owner.Start();
                hHeld.WaitOne();

                Stopwatch watch = Stopwatch.StartNew();
                Mutex second = GetProcessLock();
                // Set only after the second call returns, so the owner holds the mutex throughout
                // and ReleaseMutex runs on the thread that owns it.
                hDone.Set();
                owner.Join();

                Assert.Null(second);
                Assert.True(watch.ElapsedMilliseconds < 5000);
            }
        }

        [Fact]
        public void FreeLockIsTakenAndClosingEndsTheHeartbeatWorker()
        {
            Mutex mutex = GetProcessLock();
            Assert.NotNull(mutex);
            mutex.ReleaseMutex();
            mutex.Dispose();

            ConsoleHarness console = new ConsoleHarness();
            BackgroundWorker worker = console.Field<BackgroundWorker>("m_bgHeartbeatWorker");
            console.Dispose();
            Stopwatch watch = Stopwatch.StartNew();
            while (worker.IsBusy && watch.ElapsedMilliseconds < 2000) Application.DoEvents();

            Assert.False(worker.IsBusy);
        }
    }
}
