/*
 * Requests reach Request through channels this manager has accepted. Activate marks the session
 * in, show-viewer opens or closes viewers that the console builds through Fire_CreateViewMan, and
 * lock or log-out put up a modal log-in window. OpenViewer adds a viewer to m_dicViewer and the
 * inherited m_dicOutput together, and DropViewer removes it from both, whether the viewer closes
 * on request or through its own close box.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using CommonLib;
using CommonLib.Control;
using CommonLib.IManager;
using CommonMessageForms;

namespace DllSystemMan
{
    /// <summary>
    /// Holds the operator session, opens and closes the viewers, and locks or logs out on request.
    /// </summary>
    public class SystemMan : BaseFormMan
    {
        public event Dele_CreateViewMan Fire_CreateViewMan;
        public event Dele_updateMousetick Fire_UpdateMouseTick;
        public event Dele_Close Fire_Close;

        public int nAutoLock = 0;       // minutes without input, 0 = off
        public int nAutoLockType = 0;   // 1 = lock, else log out

        /// <summary>
        /// Holds the open viewers by type; each entry has a matching channel in m_dicOutput.
        /// </summary>
        private Dictionary<MAN_TYPE, BaseFormMan> m_dicViewer = new Dictionary<MAN_TYPE, BaseFormMan>();
        private bool m_bLogInShown = false;

        /// <summary>
        /// This manager's channel to an open viewer, else null.
        /// </summary>
        public IManInput GetInputSink(MAN_TYPE nManType)
        {
            // The lookup keys off m_dicViewer, so a channel that GetInput made for a type with no
            // open viewer is not returned.
            return m_dicViewer.ContainsKey(nManType) ? m_dicOutput[nManType] : null;
        }

        public override void Request(ref RequestObj req)
        {
            switch (req.m_nReqType)
            {
                case REQ_TYPE.REQ_ACTIVATE:
                    Status = SERVICE_STATUS.ServiceIn;
                    break;

                case REQ_TYPE.REQ_SHOW_VIEWER:
                    // Applies each ShowViewer in list order and skips other data objects. A list
                    // that shows a type and then hides it ends with that viewer closed.
                    foreach (ShowViewer showViewer in req.m_lstData.OfType<ShowViewer>())
                    {
                        if (showViewer.m_bShow) OpenViewer(showViewer.m_nManType);
                        else CloseViewer(showViewer.m_nManType);
                    }
                    break;

                case REQ_TYPE.REQ_LOCK:
                    if (m_bLogInShown) break;
                    // The snapshot fixes the set that is hidden, which is the same set shown again
                    // after Log In; after Exit that set stays hidden.
                    List<BaseFormMan> lstViewer = m_dicViewer.Values.ToList();
                    lstViewer.ForEach(viewer => viewer.Hide());
                    if (ShowLogIn()) lstViewer.ForEach(viewer => viewer.Show());
                    break;

                case REQ_TYPE.REQ_LOG_OUT:
                    if (m_bLogInShown) break;
                    // Log-out releases every viewer and sits at ServiceReady while the window is
                    // up. Log In returns to ServiceIn without reopening any viewer.
                    CloseAllViewers();
                    Status = SERVICE_STATUS.ServiceReady;
                    if (ShowLogIn()) Status = SERVICE_STATUS.ServiceIn;
                    break;
            }
        }

        public override void StartService()
        {
            base.StartService();

            // Missing registry values read as 0, so auto-lock stays off unless AutoLock is set,
            // and an AutoLockType of 0 means log-out.
            nAutoLock = CommUtil.GetRegIntValueEx("COMMON", "AutoLock");
            nAutoLockType = CommUtil.GetRegIntValueEx("COMMON", "AutoLockType");
        }

        public override void StopService()
        {
            // Viewers are closed and released before this manager itself goes ServiceOut.
            CloseAllViewers();
            base.StopService();
        }

        public override void Release()
        {
            CloseAllViewers();
            base.Release();
        }

        /// <summary>
        /// Shows the log-in window modally; Log In restarts the idle clock again, Exit raises
        /// Fire_Close and returns false.
        /// </summary>
        private bool ShowLogIn()
        {
            DialogResult rslt;

            // The flag is cleared only after ShowDialog returns, so lock or log-out requests that
            // arrive during the modal loop hit the guard in Request.
            m_bLogInShown = true;
            // The idle clock restarts with the window, so the clicks on it trip no further lock.
            Fire_UpdateMouseTick?.Invoke();
            using (LogInForm frmLogIn = new LogInForm())
            {
                rslt = frmLogIn.ShowDialog();
            }
            m_bLogInShown = false;

            Trace.WriteLine("[LOG] SystemMan.ShowLogIn() : " + rslt);
            if (rslt == DialogResult.OK) Fire_UpdateMouseTick?.Invoke();
            else Fire_Close?.Invoke();
            return rslt == DialogResult.OK;
        }

        private void OpenViewer(MAN_TYPE nManType)
        {
            BaseFormMan viewer;
            // An already open viewer is only activated, and no second instance or channel is made.
            if (m_dicViewer.TryGetValue(nManType, out viewer))
            {
                viewer.Activate();
                return;
            }

            // If no handler is attached, or the handler answers null, nothing opens and nothing is
            // recorded.
            viewer = Fire_CreateViewMan?.Invoke(nManType);
            if (viewer == null) return;

            // GetInput stores the channel under nManType, and AcceptInput makes the viewer's
            // Request its receiver, so GetInputSink leads into this viewer.
            viewer.AcceptInput(GetInput(nManType));
            m_dicViewer.Add(nManType, viewer);
            // A viewer closed with its own close box drops its channel too.
            viewer.FormClosed += delegate { DropViewer(nManType); };
            viewer.StartService();
            viewer.Show();
        }

        private BaseFormMan DropViewer(MAN_TYPE nManType)
        {
            BaseFormMan viewer;
            if (!m_dicViewer.TryGetValue(nManType, out viewer)) return null;

            // Entries are removed before StopService, so a repeat call for the same type, such as
            // one from the FormClosed handler, returns null and stops nothing twice.
            m_dicViewer.Remove(nManType);
            m_dicOutput.Remove(nManType);
            viewer.StopService();
            return viewer;
        }

        private void CloseViewer(MAN_TYPE nManType)
        {
            BaseFormMan viewer = DropViewer(nManType);
            if (viewer != null) viewer.Release();
        }

        private void CloseAllViewers()
        {
            // The keys are copied first because CloseViewer removes entries while the loop runs.
            m_dicViewer.Keys.ToList().ForEach(CloseViewer);
        }
    }
}
