/*
 * A fixed-size modal dialog with an icon, a message label and two buttons; their DialogResult
 * values, OK and Cancel, end ShowDialog, and Enter or Esc presses them. The constructor builds the
 * controls, then sets the title, icon and captions by type. It then places the form by hand at the
 * centre of the given screen's working area, which is why StartPosition is Manual.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CommonMessageForms
{
    public enum MSG_IMAGE_TYPE
    {
        TYPE_QUESTION,
    }

    public enum MSG_FORM_TYPE
    {
        TYPE_EXIT,      // Exit (DialogResult.OK) and Cancel (DialogResult.Cancel)
    }

    /// <summary>
    /// A modal message with an icon and two buttons, centred on the screen it is given.
    /// </summary>
    public class TwoBtnForm : Form
    {
        private PictureBox m_picImage;
        private Label m_lblMessage;
        protected Button m_btnOK;
        protected Button m_btnCancel;

        public string MessageText
        {
            get { return m_lblMessage.Text; }
            set { m_lblMessage.Text = value; }
        }

        public TwoBtnForm(string strTitle, MSG_IMAGE_TYPE nImageType, MSG_FORM_TYPE nFormType, Screen screen)
        {
            InitializeComponent();

            this.Text = strTitle;
            if (nImageType == MSG_IMAGE_TYPE.TYPE_QUESTION)
                m_picImage.Image = SystemIcons.Question.ToBitmap();

            // Subclasses that set their own captions after this runs replace these, as LogInForm
            // does.
            if (nFormType == MSG_FORM_TYPE.TYPE_EXIT)
            {
                m_btnOK.Text = "Exit";
                m_btnCancel.Text = "Cancel";
            }

            Rectangle rcScreen = screen.WorkingArea;
            // Example: a working area of 1920x1040 at (0,0) and a Width of 340 give Left =
            // (1920-340)/2 = 790.
            this.Location = new Point(rcScreen.Left + (rcScreen.Width - this.Width) / 2, rcScreen.Top + (rcScreen.Height - this.Height) / 2);
        }

        private void InitializeComponent()
        {
            this.m_picImage = new System.Windows.Forms.PictureBox();
            this.m_lblMessage = new System.Windows.Forms.Label();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.m_picImage)).BeginInit();
            this.SuspendLayout();
            // 
            // m_picImage
            // 
            this.m_picImage.Location = new System.Drawing.Point(12, 12);
            this.m_picImage.Name = "m_picImage";
            this.m_picImage.Size = new System.Drawing.Size(32, 32);
            // 
            // m_lblMessage
            // 
            this.m_lblMessage.Location = new System.Drawing.Point(56, 12);
            this.m_lblMessage.Name = "m_lblMessage";
            this.m_lblMessage.Size = new System.Drawing.Size(260, 44);
            // 
            // m_btnOK
            // 
            this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOK.Location = new System.Drawing.Point(150, 66);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Size = new System.Drawing.Size(80, 26);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(236, 66);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(80, 26);
            // 
            // TwoBtnForm
            // 
            this.AcceptButton = this.m_btnOK;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(328, 104);
            this.Controls.Add(this.m_picImage);
            this.Controls.Add(this.m_lblMessage);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TwoBtnForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            ((System.ComponentModel.ISupportInitialize)(this.m_picImage)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
