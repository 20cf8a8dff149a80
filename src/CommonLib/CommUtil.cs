using System;
using System.Diagnostics;
using Microsoft.Win32;

namespace CommonLib
{
    public static class CommUtil
    {
        internal static MODEL_TYPE m_nModelType = MODEL_TYPE.OTS;

        /// <summary>
        /// Kills every process of that name but the calling one, which may carry the same name.
        /// </summary>
        public static void KillProcess(string strProcessName)
        {
            int nCurrentId = Process.GetCurrentProcess().Id;
            foreach (Process process in Process.GetProcessesByName(strProcessName))
            {
                if (process.Id != nCurrentId)
                {
                    Trace.WriteLine("[LOG] KillProcess(" + strProcessName + ") : " + process.Id);
                    process.Kill();
                }
            }
        }

        public static void SetModelType(MODEL_TYPE nModelType)
        {
            m_nModelType = nModelType;
        }

        /// <summary>
        /// The int value under HKEY_CURRENT_USER\Software\ConsoleStudio\(section), 0 when missing.
        /// </summary>
        public static int GetRegIntValueEx(string strSection, string strKey)
        {
            using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(@"Software\ConsoleStudio\" + strSection))
            {
                object value = regKey == null ? null : regKey.GetValue(strKey);
                return value == null ? 0 : Convert.ToInt32(value);
            }
        }
    }
}
