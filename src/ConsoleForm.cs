/*
 * Runs the application as a hidden host window with a tray icon that builds the manager objects,
 * links their inputs through SystemMan, and starts and stops their services. When the control is
 * created, Initialize checks the OS, sets the language, and builds and wires the managers;
 * StartService then runs and SystemMan is sent REQ_ACTIVATE. A background worker answers a
 * named-event heartbeat so another process can tell this one is alive. FormClosing wakes that
 * worker so it can end, then stops the services and releases the managers. Key and click input
 * forwarded from Program, plus a periodic timer, measure idle time from m_nLastMouseTick to drive
 * auto-lock and logout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonLib;
using CommonLib.Control;
using CommonLib.IManager;
using DllDataMan;
using DllMediaMan;
using DllOTSBackupMan;
using DllSystemMan;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;
using DllTSMan;
using DllVmgCtrlMan;
using DllControlDeviceMan;
using DllInstantMan;
using DllMultiMonitorMan;
using DllLiveViewMan;
using DllSearchViewMan;
using DllEventViewMan;
using DllGoogleMapViewerMan;
using DllPluginViewMan;
using DllSetupViewMan;
using DllNoticeViewMan;
using DllHealthCheckMan;
using DllDockingMan;

using XScreenCtrl;
using CommonMessageForms;
using System.Threading;
using System.Runtime.InteropServices;
using System.Management;

namespace ConsoleStudio
{
    /// <summary>
    /// The form is never meant to be seen: it sits at -5000,0 with zero opacity and no border, so
    /// the tray icon is its only visible part. Its window handle receives USB device notifications.
    /// </summary>
    public class ConsoleForm : Form
    {
        //==================================================================================================
        [DllImport("user32.dll")]
        public static extern int SetWindowLong(IntPtr window, int index, int value);
        /// <summary>
        /// Used with SetWindowLong in the constructor to read and then extend the extended window
        /// style.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int GetWindowLong(IntPtr window, int index);
        /// <summary>
        /// Index that makes GetWindowLong and SetWindowLong address the extended window style.
        /// </summary>
        const int GWL_EXSTYLE = -20;
        /// <summary>
        /// A tool window is kept out of the taskbar and the Alt+Tab list.
        /// </summary>
        const int WS_EX_TOOLWINDOW = 0x80;
        const int WS_EX_APPWINDOW = 0x40000;

        /// <summary>
        /// The manager fields stay null until Initialize creates them, and stay null for good if
        /// the OS check closes the form first.
        /// </summary>
        private SystemMan m_SysMan = null;
        private DataMan m_DataMan = null;
        private MediaMan m_MediaMan = null;
        private TSMan m_TSMan = null;
        private VmgCtrlMan m_VmgCtrlMan = null;
        private ControlDeviceMan m_CtrlDeviceMan = null;
        private InstantMan m_InstantMan = null;
        private MultiMonitorMan m_MultimonitorMan = null;
        private OTSBackupMan m_OtsbMan = null;

        /// <summary>
        /// The heartbeat worker sets this to true when it starts, and FormClosing clears it. The
        /// auto-logout timer re-arms itself only while it is true.
        /// </summary>
        private bool m_bInit = false;
        /// <summary>
        /// Answers the cross-process heartbeat on its own thread, so the UI thread never blocks on
        /// the named event.
        /// </summary>
        private BackgroundWorker m_bgHeartbeatWorker = new BackgroundWorker();

        private ContextMenuStrip TrayMenu;
        private ToolStripMenuItem MenuItem_Exit;
        private ToolStripMenuItem MenuItem_View;
        private ToolStripMenuItem MenuItem_View_Setup;
        private ToolStripMenuItem MenuItem_View_Live;
        private ToolStripMenuItem MenuItem_View_Search;
        private ToolStripSeparator MenuSeparator_1;
        private NotifyIcon TrayIcon;

        /// <summary>
        /// Tick count of the last user activity, which is the start of the idle interval used for
        /// auto-lock. It is seeded when the form is constructed.
        /// </summary>
        private uint m_nLastMouseTick = Win32API.GetTickCount();
        private uint m_nLockedTick = 0;

        /// <summary>
        /// Created in Initialize, so it is null when the OS check fails; Release checks for that
        /// before stopping it.
        /// </summary>
        private System.Windows.Forms.Timer m_AutoLogoutTimer = null;

        private System.ComponentModel.IContainer components = null;

        public ConsoleForm()
        {
            InitializeComponent();

            this.WindowState = FormWindowState.Minimized;
            this.Visible = false;
            this.ShowInTaskbar = false;

            // Reading Handle forces the window handle to be created here in the constructor.
            int windowStyle = GetWindowLong(this.Handle, GWL_EXSTYLE);
            // OR-ing keeps the existing extended style bits and adds only the tool-window bit.
            SetWindowLong(this.Handle, GWL_EXSTYLE, windowStyle | WS_EX_TOOLWINDOW);

            // The handlers are attached before RunWorkerAsync, so the heartbeat is already
            // answering before Initialize runs.
            m_bgHeartbeatWorker.DoWork += new DoWorkEventHandler(DoWork_HeartbeatWorker);
            m_bgHeartbeatWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnCompleted_HeartbeatWorker);
            m_bgHeartbeatWorker.RunWorkerAsync();

            // A static event keeps a reference to this form until Dispose removes the handler.
            Microsoft.Win32.SystemEvents.TimeChanged += new EventHandler(SystemEvents_TimeChanged);

            // Registering with this form's handle is what makes the USB WM_DEVICECHANGE messages
            // reach WndProc.
            CommonLib.UsbNotification.RegisterUsbDeviceNotification(this.Handle);
        }

        ~ConsoleForm()
        {
            Microsoft.Win32.SystemEvents.TimeChanged -= new EventHandler(SystemEvents_TimeChanged);
        }
        void SystemEvents_TimeChanged(object sender, EventArgs e)
        {
            // Clears cached time zone data, so later local-time conversions read the system
            // settings again after the clock or zone changes.
            System.TimeZoneInfo.ClearCachedData();
        }

        /// <summary>
        /// Loops until m_bInit is false. Each pass blocks on the named request event and answers it
        /// with the response event, which is how Program.GetProcessLock in a second process finds
        /// out this instance is alive.
        /// </summary>
        private void DoWork_HeartbeatWorker(object sender, DoWorkEventArgs e)
        {
            // These names must match the ones in Program.GetProcessLock and FormClosing; named
            // events are shared system-wide, so both processes signal the same kernel objects.
            EventWaitHandle hAppliReq = new EventWaitHandle(false, EventResetMode.ManualReset, "HEARTBEAT_DALBEREX_CONSOLE_STUDIO_REQ");
            EventWaitHandle hAppliRes = new EventWaitHandle(false, EventResetMode.ManualReset, "HEARTBEAT_DALBEREX_CONSOLE_STUDIO_RES");

            m_bInit = true;

            while (m_bInit)
            {
                Thread.Sleep(10);
                Trace.WriteLine("[LOG] Waiting for Event(HEARTBEAT_DALBEREX_CONSOLE_STUDIO)!!!!!");
                // WaitOne without a timeout blocks until the request is signalled, either by a
                // second process or by FormClosing during shutdown.
                if (hAppliReq.WaitOne())
                {
                    // The response is set first so the waiting process wakes up. Resetting the
                    // request makes the next WaitOne block again.
                    hAppliRes.Set();
                    hAppliReq.Reset();
                    Trace.WriteLine("[LOG] Received Event(HEARTBEAT_DALBEREX_CONSOLE_STUDIO)!!!!!");
                }
                else
                {
                    Trace.WriteLine("[LOG] Unknown Error(HEARTBEAT_DALBEREX_CONSOLE_STUDIO)!!!!!");
                    break;
                }
            }

            // This is reached after FormClosing clears m_bInit and signals the request, so the
            // handles are closed when the loop ends.
            if(hAppliReq != null) hAppliReq.Close();
            if(hAppliRes != null) hAppliRes.Close();
        }

        private void OnCompleted_HeartbeatWorker(object sender, RunWorkerCompletedEventArgs e)
        {
        }


        /// <summary>
        /// The base handler runs first. Then device arrival and remove-complete notifications are
        /// passed to ControlDeviceMan, but only after Initialize has created it; other
        /// WM_DEVICECHANGE codes are ignored.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);

            if (m_CtrlDeviceMan != null)
            {
                if (m.Msg == DevChgMsg.DEVICECHANGE)
                {
                    switch ((int)m.WParam)
                    {
                        case DevChgMsg.DBT_DEVICEARRIVAL:
                        case DevChgMsg.DBT_DEVICEREMOVECOMPLETE:
                            m_CtrlDeviceMan.OnUsbConnectionChanged((int)m.WParam);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Startup runs in this order: Initialize builds and wires every manager, StartService
        /// starts them, and SystemMan receives REQ_ACTIVATE last.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            
            Initialize();
            // Initialize closes the form and creates no manager when the OS check fails.
            if (m_SysMan == null) return;
            StartService();

            RequestObj reqActive = new RequestObj(REQ_TYPE.REQ_ACTIVATE);
            m_SysMan.Request(ref reqActive);
        }

        private void ConsoleForm_Shown(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Shuts down in order: ends the heartbeat loop, signals the health-check exit event, stops
        /// the services, then releases the managers. Any exception is logged, and the close goes
        /// ahead anyway.
        /// </summary>
        private void ConsoleForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            EventWaitHandle heartbeatHandle = null;
            EventWaitHandle hExit = null;
            try
            {
                // Clearing the flag before signalling matters: the woken worker rechecks m_bInit,
                // sees false, and leaves its loop.
                if (m_bInit)
                {
                    m_bInit = false;

                    heartbeatHandle = new EventWaitHandle(false, EventResetMode.ManualReset, "HEARTBEAT_DALBEREX_CONSOLE_STUDIO_REQ");
                    heartbeatHandle.Set();
                    heartbeatHandle.Close();
                }

                // Sets a named event that nothing in this form waits on; any process that has
                // opened it by that name sees it signalled.
                hExit = new EventWaitHandle(false, EventResetMode.ManualReset, "EXIT_DALBEREX_HEALTH_CHECK");
                hExit.Set();
                hExit.Close();

                // Services are stopped before their managers are released. An exception here skips
                // Release and lands in the catch below.
                StopService();

                Release();

            }
            catch(Exception ex)
            {
                Trace.WriteLine("[LOG] ConsoleForm_FormClosing() : " + ex.Message);
            }
            finally
            {
            }
        }

        //=====================================================================================
        private void DoSplash(Object Obj)
        {
            // Obj must be a LogInForm, or the cast throws. The form is disposed only after its
            // modal dialog returns.
            LogInForm frmSplash = (LogInForm)Obj;

            frmSplash.ShowDialog();

            frmSplash.Dispose();
        }

        /// <summary>
        /// Factory that SystemMan calls through Fire_CreateViewMan. Each viewer type gets a new
        /// instance; every other type returns null.
        /// </summary>
        private BaseFormMan CreateViewMan(MAN_TYPE nManType)
        {
            BaseFormMan viewMan = null;

            switch (nManType)
            {
                case MAN_TYPE.LiveViewer:
                    viewMan = new LiveViewMan();
                    break;

                case MAN_TYPE.SearchViewer:
                    viewMan = new SearchViewMan();
                    break;

                case MAN_TYPE.EventViewer:
                    viewMan = new EventViewMan();
                    break;

                case MAN_TYPE.MapViewer:
                    viewMan = new GoogleMapViewer();
                    break;

                case MAN_TYPE.PluginViewer:
                    viewMan = new PluginViewForm();
                    break;

                case MAN_TYPE.SetupViewer:
                    viewMan = new SetupViewMan();
                    break;

                case MAN_TYPE.NoticeViewer:
                    viewMan = new NoticeViewMan();
                    break;

                case MAN_TYPE.HealthCheck:
                    viewMan = new HealthCheckMan();
                    break;

                case MAN_TYPE.DockingManager:
                    viewMan = new DockingMan(); 
                    break;

                // These types get no object here and return null; TSMan and ControlDeviceMan are
                // built directly in Initialize instead.
                case MAN_TYPE.TSMan:
                    break;

                case MAN_TYPE.BackUpService:
                    break;

                case MAN_TYPE.TourService:
                    break;

                case MAN_TYPE.ControlDeviceMan:
                    break;

                default:
                    break;
            }
            return viewMan;
        }

        public bool CheckSupportOS()
        {
            try
            {
                OperatingSystem OSInfo = Environment.OSVersion;

                Version OSVersion = OSInfo.Version;

                bool bIsSupportOS = false;

                if (OSInfo.Platform == PlatformID.Win32NT)
                {
                    Trace.Write("OS Version " + OSVersion.Major.ToString() + "." + OSVersion.Minor.ToString());

                    switch (OSVersion.Major)
                    {
                        case 5:
                            if (OSVersion.Minor == 0) bIsSupportOS = false;
                            else if (OSVersion.Minor == 1) bIsSupportOS = false;
                            else if (OSVersion.Minor == 2) bIsSupportOS = false;
                            break;
                        case 6:
                            if (OSVersion.Minor == 0) bIsSupportOS = false;
                            else if (OSVersion.Minor == 1) bIsSupportOS = true;
                            else if (OSVersion.Minor == 2) bIsSupportOS = true;
                            break;
                    }
                }
                string WMIQuery = "Select Name from Win32_OperatingSystem";
                string strOsName = "";

                ManagementObjectSearcher MgmtSearcherForOSName = new ManagementObjectSearcher(WMIQuery);

                if (MgmtSearcherForOSName != null)
                {
                    using (MgmtSearcherForOSName)
                    using (ManagementObjectCollection colOSName = MgmtSearcherForOSName.Get())
                    foreach (ManagementObject mgmtObjForOSName in colOSName)
                    {
                        strOsName = mgmtObjForOSName["Name"] as string;
                    }
                }
                
                if (strOsName != "" && ( 
                    strOsName.Contains("Server") || 
                    strOsName.Contains("2003") || 
                    strOsName.Contains("2008"))
                   )
                {
                    bIsSupportOS = false;
                }
                return true;
            }
            catch (Exception)
            {
                // Any exception while reading the OS version or running the WMI query shows this
                // message and returns false, which makes Initialize close the form.
                MessageBox.Show("The software can't execute");
                return false;
            }
        }

        private void Initialize()
        {
            DxDevicePool.SetPoolCount(1);

            CommonLib.CommUtil.SetModelType(MODEL_TYPE.OTS);

            // 부팅시 자동실행되어 OS를 체크하여 윈도우 버전이 낮을경우 종료
            if (!CheckSupportOS())
            {
                // Closing here leaves every manager null, which OnCreateControl checks before it
                // starts the services.
                Close();
                return;
            }
            // A registry value of 0 or less selects English; for example, 0 gives
            // LANGUAGE_TYPE.ENGLISH, while a positive value is cast straight to LANGUAGE_TYPE.
            int nLanguage = CommonLib.CommUtil.GetRegIntValueEx("COMMON", "Language");

            // The language tables and types are initialised before SetLanguage picks one of them.
            CommonLib.Language.GetInstance().InitLanguage();
            CommonLib.EX_LANGUAGE_TYPE.InitLanguageTypes();
            CommonLib.Language.GetInstance().SetLanguage((LANGUAGE_TYPE)(nLanguage > 0 ? nLanguage : (int)LANGUAGE_TYPE.ENGLISH));
            
            IManInput input = null;

            m_SysMan = new SystemMan();
            m_DataMan = new DataMan();
            m_MediaMan = new MediaMan();
            m_VmgCtrlMan = new VmgCtrlMan();
            m_CtrlDeviceMan = new ControlDeviceMan();
            m_TSMan = new TSMan();
            m_InstantMan = new InstantMan();
            m_MultimonitorMan = new MultiMonitorMan();
            m_OtsbMan = new OTSBackupMan();

            // Both callbacks are hooked before SystemMan is first shown, so view-manager creation
            // and activity updates reach this form from then on.
            m_SysMan.Fire_CreateViewMan += new Dele_CreateViewMan(CreateViewMan);
            m_SysMan.Fire_UpdateMouseTick += new Dele_updateMousetick(UpdateMouseTick);
            // Show followed by Hide creates the form's window and runs its first-show logic, while
            // leaving it hidden.
            m_SysMan.Show();
            m_SysMan.Hide();
            // Minimized and kept out of the taskbar before Show, so the brief show does not appear
            // as a window or a taskbar button.
            m_InstantMan.WindowState = FormWindowState.Minimized;
            m_InstantMan.ShowInTaskbar = false;
            m_InstantMan.Show();
            m_InstantMan.Hide();

            m_MultimonitorMan.WindowState = FormWindowState.Minimized;
            m_MultimonitorMan.ShowInTaskbar = false;
            m_MultimonitorMan.Show();
            m_MultimonitorMan.Hide();

            m_OtsbMan.WindowState = FormWindowState.Minimized;
            m_OtsbMan.ShowInTaskbar = false;
            m_OtsbMan.Show();
            m_OtsbMan.Hide();

            // SystemMan hands out an input for each service manager. A null result leaves that
            // manager without one instead of failing.
            input = m_SysMan.GetInput(MAN_TYPE.MediaMan);
            if (input != null) m_MediaMan.AcceptInput(input);

            input = m_SysMan.GetInput(MAN_TYPE.DataMan);
            if (input != null) m_DataMan.AcceptInput(input);

            input = m_SysMan.GetInput(MAN_TYPE.ControlDeviceMan);
            if (input != null) m_CtrlDeviceMan.AcceptInput(input);

            input = m_SysMan.GetInput(MAN_TYPE.TSMan);
            if (input != null) m_TSMan.AcceptInput(input);

            input = m_SysMan.GetInput(MAN_TYPE.VmgCtrlMan);
            if (input != null) m_VmgCtrlMan.AcceptInput(input);

            // The link also runs the other way: InstantMan, MultiMonitorMan and OTSBackupMan each
            // give SystemMan an input.
            input = m_InstantMan.GetInput(MAN_TYPE.SystemMan);
            if (input != null) m_SysMan.AcceptInput(input);

            input = m_MultimonitorMan.GetInput(MAN_TYPE.SystemMan);
            if (input != null) m_SysMan.AcceptInput(input);

            input = m_OtsbMan.GetInput(MAN_TYPE.SystemMan);
            if (input != null) m_SysMan.AcceptInput(input);
            
            // Lets SystemMan end the application through this form's Close, which runs the
            // FormClosing shutdown.
            m_SysMan.Fire_Close += new Dele_Close(Close);
            
            // Ticks every five DEF_VALUE.Period_1sec_MSec periods to check for idle auto-lock
            // without user input.
            m_AutoLogoutTimer = new System.Windows.Forms.Timer();
            m_AutoLogoutTimer.Interval = DEF_VALUE.Period_1sec_MSec * 5;
            m_AutoLogoutTimer.Tick += new EventHandler(OnTimer_CheckAutoLogOut);
            m_AutoLogoutTimer.Start();
        }
        
        private void UpdateMouseTick()
        {
            // Called by SystemMan through Fire_UpdateMouseTick; it restarts the idle interval.
            m_nLastMouseTick = Win32API.GetTickCount();
        }

        //=====================================================================================
        //  Release
        //=====================================================================================
        private void Release()
        {
            try
            {
                // The timer is stopped first, so no tick can reach managers that are being
                // released. Any exception during release is swallowed.
                if (m_AutoLogoutTimer != null)
                {
                    m_AutoLogoutTimer.Stop();
                    m_AutoLogoutTimer.Dispose();
                }
                // The other managers are released before SystemMan, which goes last, in the same
                // order StopService uses.
                m_OtsbMan.Release();
                m_MultimonitorMan.Release();
                m_InstantMan.Release();
                m_TSMan.Release();
                m_CtrlDeviceMan.Release();
                m_VmgCtrlMan.Release();
                m_MediaMan.Release();
                m_DataMan.Release();

                m_SysMan.Release();

                DxDevicePool.Dispose();

                // usb리시버 등록 해제
                CommonLib.UsbNotification.UnregisterUsbDeviceNotification();
            }
            catch (Exception)
            {
                //nothing to do
            }
        }

        //=====================================================================================
        //  Service
        //=====================================================================================
        private void StartService()
        {
            // SystemMan starts last, after every manager it holds inputs for is running;
            // StopService uses the exact reverse order.
            m_OtsbMan.StartService();
            m_MultimonitorMan.StartService();
            m_InstantMan.StartService();
            m_TSMan.StartService();
            m_CtrlDeviceMan.StartService();
            m_VmgCtrlMan.StartService();
            m_MediaMan.StartService();
            m_DataMan.StartService();
            m_SysMan.StartService();
        }

        private void StopService()
        {
            // SystemMan stops first, the reverse of StartService.
            m_SysMan.StopService();
            m_DataMan.StopService();
            m_MediaMan.StopService();
            m_VmgCtrlMan.StopService();
            m_CtrlDeviceMan.StopService();

            m_TSMan.StopService();
            m_InstantMan.StopService();
            m_MultimonitorMan.StopService();
            m_OtsbMan.StopService();
        }

        //=====================================================================================
        //  Event Handler
        //=====================================================================================
        private void TrayMenu_Opening(object sender, CancelEventArgs e)
        {
            // SystemMan having an input sink for a viewer is taken to mean that viewer is open, so
            // the check marks follow the real state each time the menu opens.
            MenuItem_View_Live.Checked = m_SysMan.GetInputSink(MAN_TYPE.LiveViewer) != null;
            MenuItem_View_Search.Checked = m_SysMan.GetInputSink(MAN_TYPE.SearchViewer) != null;
            MenuItem_View_Setup.Checked = m_SysMan.GetInputSink(MAN_TYPE.SetupViewer) != null;
        }

        //버튼이 두개 있는 Exit 메시지 창을 띄워서 버튼별로 동작 분리
        private void MenuItem_Exit_Click(object sender, EventArgs e)
        {
            // The exit prompt appears on the screen this form belongs to. Only OK closes the form,
            // which runs the full FormClosing shutdown.
            Screen currentScreen = Screen.FromControl(this);
            TwoBtnForm twoBtnForm = new TwoBtnForm("Exit Program", MSG_IMAGE_TYPE.TYPE_QUESTION, MSG_FORM_TYPE.TYPE_EXIT, currentScreen);

            twoBtnForm.MessageText = Language.GetInstance().GetText("IDS_CMS_EXIT_CONSOLE");
            if (twoBtnForm.ShowDialog() == DialogResult.OK)
                Close();
        }


        //  View Menu
        private void MenuItem_View_Setup_Click(object sender, EventArgs e)
        {
            // The check is toggled before the request, so its new state is the show or hide value
            // that gets sent.
            MenuItem_View_Setup.Checked = !MenuItem_View_Setup.Checked;
            ShowViewer(MAN_TYPE.SetupViewer, MenuItem_View_Setup.Checked);
        }

        private void MenuItem_View_Live_Click(object sender, EventArgs e)
        {
            MenuItem_View_Live.Checked = !MenuItem_View_Live.Checked;
            ShowViewer(MAN_TYPE.LiveViewer, MenuItem_View_Live.Checked);
        }

        private void MenuItem_View_Search_Click(object sender, EventArgs e)
        {
            MenuItem_View_Search.Checked = !MenuItem_View_Search.Checked;
            ShowViewer(MAN_TYPE.SearchViewer, MenuItem_View_Search.Checked);
        }

        private void ShowViewer(MAN_TYPE nManType, bool bShow)
        {
            // Wraps the viewer type and show flag as the single entry in m_lstData of a
            // REQ_SHOW_VIEWER request to SystemMan.
            RequestObj reqShowViewer = new RequestObj(REQ_TYPE.REQ_SHOW_VIEWER);
            ShowViewer showViewer = new ShowViewer();

            showViewer.m_nManType = nManType;
            showViewer.m_bShow = bShow;

            reqShowViewer.m_lstData.Add(showViewer);

            m_SysMan.Request(ref reqShowViewer);
        }

        public bool CheckAutoLockStatus()
        {
            // Called by Program's message filter on key and mouse-button presses. It returns true
            // only when it issued a lock or logout, and Program then filters out the input that
            // triggered it.
            uint nCurTick = CommonLib.Win32API.GetTickCount();

            // m_SysMan is null while the failed OS check's message box is up.
            if (m_SysMan != null && m_SysMan.Status == SERVICE_STATUS.ServiceIn)
            {
                if (m_SysMan.nAutoLock > 0)
                {
                    // In unchecked uint arithmetic the subtraction survives GetTickCount wrapping;
                    // for example, last 4294967000 and current 704 give 1000. With nAutoLock = 10
                    // the limit is 10 × 60 periods of DEF_VALUE.Period_1sec_MSec.
                    if ((nCurTick - m_nLastMouseTick) > (m_SysMan.nAutoLock * 60 * DEF_VALUE.Period_1sec_MSec))
                    {
                        // An auto-lock type of 1 locks the session; any other value logs out.
                        if (m_SysMan.nAutoLockType == 1)
                        {
                            RequestObj reqLock = new RequestObj(REQ_TYPE.REQ_LOCK);
                            m_SysMan.Request(ref reqLock);
                        }
                        else
                        {
                            RequestObj reqLogOut = new RequestObj(REQ_TYPE.REQ_LOG_OUT); 
                            m_SysMan.Request(ref reqLogOut);
                        }
                            
                        // Both this path and the one below reset the idle start, so every key
                        // press or click counts as activity.
                        m_nLastMouseTick = Win32API.GetTickCount();
                        return true;
                    }
                }
            }
            m_nLastMouseTick = Win32API.GetTickCount();
            return false;
        }

        public void OnTimer_CheckAutoLogOut(object obj, EventArgs args)
        {
            try
            {
                // Disabled while the tick runs, so a tick cannot re-enter during SystemMan's
                // request handling.
                m_AutoLogoutTimer.Enabled = false;

                // This timer handles only the lock type; logout on idle happens only from user
                // input through CheckAutoLockStatus. An auto-lock value of 0 turns the check off.
                if (m_SysMan.nAutoLock == 0 || m_SysMan.nAutoLockType != 1)
                {
                    return;
                }

                if(m_SysMan.Status != SERVICE_STATUS.ServiceIn) 
                {
                    return;
                }

                uint nCurTick = CommonLib.Win32API.GetTickCount();
                // Uses the same wrap-safe idle test as CheckAutoLockStatus, but does not reset
                // m_nLastMouseTick.
                if ((nCurTick - m_nLastMouseTick) > (m_SysMan.nAutoLock * 60 * DEF_VALUE.Period_1sec_MSec))
                {
                    RequestObj reqLock = new RequestObj(REQ_TYPE.REQ_LOCK);
                    m_SysMan.Request(ref reqLock);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("[EXCEPTION] OnTimer_CheckAutoLogOut() : " + ex.Message);
            }
            finally
            {
                // Re-armed only while m_bInit is true, so once FormClosing clears the flag the
                // timer stays off. Exceptions, including a null SystemMan, are logged and still
                // reach this block.
                if (m_bInit)
                {
                    m_AutoLogoutTimer.Enabled = true;
                    m_AutoLogoutTimer.Interval = DEF_VALUE.Period_1sec_MSec * 5;
                }
            }
        }

        //=====================================================================================
        //  Designer Generated Code
        //=====================================================================================
        protected override void Dispose(bool disposing)
        {
            // Disposes the tray icon and menu held in components, which also removes the icon from
            // the tray. Mono's NotifyIcon does not join the container it is given, so the tray icon
            // is disposed by name too; left to its finalizer, it hangs the process at exit. The
            // static TimeChanged event would otherwise keep this form alive.
            if (disposing && (components != null))
            {
                Microsoft.Win32.SystemEvents.TimeChanged -= new EventHandler(SystemEvents_TimeChanged);
                TrayIcon.Dispose();
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the tray icon and its View and Exit menu, and places the form off-screen with
        /// zero opacity and no border, leaving the tray icon as its only visible part.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConsoleForm));
            this.TrayMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MenuItem_View = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_View_Live = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_View_Search = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_View_Setup = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuSeparator_1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Exit = new System.Windows.Forms.ToolStripMenuItem();
            this.TrayIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.TrayMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // TrayMenu
            // 
            this.TrayMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_View,
            this.MenuSeparator_1,
            this.MenuItem_Exit});
            this.TrayMenu.Name = "ManagerTrayMenu";
            this.TrayMenu.Size = new System.Drawing.Size(101, 54);
            this.TrayMenu.Opening += new System.ComponentModel.CancelEventHandler(this.TrayMenu_Opening);
            // 
            // MenuItem_View
            // 
            this.MenuItem_View.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_View_Live,
            this.MenuItem_View_Search,
            this.MenuItem_View_Setup});
            this.MenuItem_View.Name = "MenuItem_View";
            this.MenuItem_View.Size = new System.Drawing.Size(100, 22);
            this.MenuItem_View.Text = "View";
            // 
            // MenuItem_View_Live
            // 
            this.MenuItem_View_Live.Name = "MenuItem_View_Live";
            this.MenuItem_View_Live.Size = new System.Drawing.Size(150, 22);
            this.MenuItem_View_Live.Text = "Live Viewer";
            this.MenuItem_View_Live.Click += new System.EventHandler(this.MenuItem_View_Live_Click);
            // 
            // MenuItem_View_Search
            // 
            this.MenuItem_View_Search.Name = "MenuItem_View_Search";
            this.MenuItem_View_Search.Size = new System.Drawing.Size(150, 22);
            this.MenuItem_View_Search.Text = "Search Viewer";
            this.MenuItem_View_Search.Click += new System.EventHandler(this.MenuItem_View_Search_Click);
            // 
            // MenuItem_View_Setup
            // 
            this.MenuItem_View_Setup.Name = "MenuItem_View_Setup";
            this.MenuItem_View_Setup.Size = new System.Drawing.Size(150, 22);
            this.MenuItem_View_Setup.Text = "Setup Viewer";
            this.MenuItem_View_Setup.Click += new System.EventHandler(this.MenuItem_View_Setup_Click);
            // 
            // MenuSeparator_1
            // 
            this.MenuSeparator_1.Name = "MenuSeparator_1";
            this.MenuSeparator_1.Size = new System.Drawing.Size(97, 6);
            // 
            // MenuItem_Exit
            // 
            this.MenuItem_Exit.Name = "MenuItem_Exit";
            this.MenuItem_Exit.Size = new System.Drawing.Size(100, 22);
            this.MenuItem_Exit.Text = "Exit";
            this.MenuItem_Exit.Click += new System.EventHandler(this.MenuItem_Exit_Click);
            // 
            // TrayIcon
            // 
            this.TrayIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.TrayIcon.BalloonTipText = "dalbeRex ConsoleStudio Manager";
            this.TrayIcon.ContextMenuStrip = this.TrayMenu;
            this.TrayIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("TrayIcon.Icon")));
            this.TrayIcon.Text = "dalbeRex ConsoleStudio Manager";
            this.TrayIcon.Visible = true;
            // 
            // ConsoleForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(200, 100);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new System.Drawing.Point(-5000, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConsoleForm";
            this.Opacity = 0D;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "dalbeRex ConsoleStudio";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConsoleForm_FormClosing);
            this.Shown += new System.EventHandler(this.ConsoleForm_Shown);
            this.TrayMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

    }
}
