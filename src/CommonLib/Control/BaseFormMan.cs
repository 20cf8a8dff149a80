using System.Collections.Generic;
using System.Windows.Forms;
using CommonLib.IManager;

namespace CommonLib.Control
{
    /// <summary>
    /// Base of every manager and viewer: a form with a service status and channels to the
    /// managers it feeds.
    /// </summary>
    public class BaseFormMan : Form
    {
        protected Dictionary<MAN_TYPE, IManInput> m_dicOutput = new Dictionary<MAN_TYPE, IManInput>();

        public SERVICE_STATUS Status { get; protected set; }

        public BaseFormMan()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This manager's channel to nManType; the other side takes it with AcceptInput.
        /// </summary>
        public IManInput GetInput(MAN_TYPE nManType)
        {
            IManInput input = new ManInput();
            m_dicOutput[nManType] = input;
            return input;
        }

        public void AcceptInput(IManInput input)
        {
            input.Connect(Request);
        }

        public virtual void Request(ref RequestObj req)
        {
        }

        public virtual void StartService()
        {
            Status = SERVICE_STATUS.ServiceReady;
        }

        public virtual void StopService()
        {
            Status = SERVICE_STATUS.ServiceOut;
        }

        public virtual void Release()
        {
            Dispose();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BaseFormMan
            // 
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Name = "BaseFormMan";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }
    }
}
