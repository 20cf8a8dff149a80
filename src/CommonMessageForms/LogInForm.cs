using System.Windows.Forms;

namespace CommonMessageForms
{
    /// <summary>
    /// The modal log-in window shown on lock and log-out: Log In (DialogResult.OK), Exit
    /// (DialogResult.Cancel).
    /// </summary>
    public class LogInForm : TwoBtnForm
    {
        public LogInForm()
            : base("Log In", MSG_IMAGE_TYPE.TYPE_QUESTION, MSG_FORM_TYPE.TYPE_EXIT, Screen.PrimaryScreen)
        {
            this.Name = "LogInForm";
            this.MessageText = "The console is locked. Log in to go on, or exit the console.";
            this.m_btnOK.Text = "Log In";
            this.m_btnCancel.Text = "Exit";
        }
    }
}
