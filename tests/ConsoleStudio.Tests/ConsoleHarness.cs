using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CommonLib.Control;
using DllSystemMan;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ConsoleStudio.Tests
{
    /// <summary>
    /// A console created and shown as Program.Main does, with its private parts reached by name.
    /// </summary>
    public sealed class ConsoleHarness : IDisposable
    {
        /// <summary>
        /// ConsoleForm's fields of the managers it starts besides SystemMan.
        /// </summary>
        public static readonly string[] s_arrServiceManagers = { "m_DataMan", "m_MediaMan", "m_TSMan", "m_VmgCtrlMan", "m_CtrlDeviceMan", "m_InstantMan", "m_MultimonitorMan", "m_OtsbMan" };

        public readonly ConsoleForm Form = new ConsoleForm();

        public ConsoleHarness(bool bShow = true)
        {
            // Unshown, the console has no manager, as while the failed OS check's message box is up.
            if (bShow) Form.Show();
            Application.DoEvents();
            // The heartbeat worker sets m_bInit once its events exist; a console closed before
            // that leaves its worker waiting for good.
            for (int nTry = 0; nTry < 200 && !Field<bool>("m_bInit"); nTry++) System.Threading.Thread.Sleep(10);
        }

        public T Field<T>(string strName)
        {
            return (T)typeof(ConsoleForm).GetField(strName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Form);
        }

        public void SetField(string strName, object value)
        {
            typeof(ConsoleForm).GetField(strName, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Form, value);
        }

        public BaseFormMan Manager(string strName)
        {
            return Field<BaseFormMan>(strName);
        }

        public SystemMan SysMan
        {
            get { return Field<SystemMan>("m_SysMan"); }
        }

        public void Click(string strMenuItem)
        {
            Field<ToolStripMenuItem>(strMenuItem).PerformClick();
        }

        public object Invoke(string strMethod, params object[] args)
        {
            return typeof(ConsoleForm).GetMethod(strMethod, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(Form, args);
        }

        public void Dispose()
        {
            if (!Form.IsDisposed) Form.Close();
            Form.Dispose();
        }
    }

    /// <summary>
    /// Answers every modal form of type T that shows while it lives: one tick hands it to check,
    /// the next sets its result.
    /// </summary>
    public sealed class ModalAnswer<T> : IDisposable where T : Form
    {
        private readonly Timer m_Timer = new Timer { Interval = 100 };
        private readonly HashSet<T> m_setSeen = new HashSet<T>();

        public int nSeen
        {
            get { return m_setSeen.Count; }
        }

        public ModalAnswer(DialogResult rslt, Action<T> check = null)
        {
            m_Timer.Tick += delegate
            {
                foreach (T form in Application.OpenForms.OfType<T>().Where(f => f.Modal && f.DialogResult == DialogResult.None).ToList())
                {
                    if (!m_setSeen.Add(form)) form.DialogResult = rslt;
                    else if (check != null) check(form);
                }
            };
            m_Timer.Start();
        }

        public void Dispose()
        {
            m_Timer.Dispose();
        }
    }
}
