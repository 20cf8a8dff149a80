using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace CommonLib
{
    /// <summary>
    /// The strings of Language.txt, shipped beside the exe: a header line "ID" and one
    /// LANGUAGE_TYPE name a column, then a line a string id, tab-separated.
    /// </summary>
    public class Language
    {
        private static Language m_Instance = null;

        internal string[] m_arrLanguageNames = new string[0];
        private Dictionary<string, string[]> m_dicTexts = new Dictionary<string, string[]>();
        private int m_nColumn = 0;

        public static Language GetInstance()
        {
            if (m_Instance == null) m_Instance = new Language();
            return m_Instance;
        }

        public void InitLanguage()
        {
            string[] arrLines = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Language.txt"), Encoding.UTF8);

            m_arrLanguageNames = arrLines[0].Split('\t').Skip(1).ToArray();
            m_dicTexts.Clear();
            foreach (string strLine in arrLines.Skip(1))
            {
                string[] arrCells = strLine.Split('\t');
                m_dicTexts[arrCells[0]] = arrCells.Skip(1).ToArray();
            }
        }

        /// <summary>
        /// Picks the column of that type among EX_LANGUAGE_TYPE's; a type the file lacks keeps the
        /// current one.
        /// </summary>
        public void SetLanguage(LANGUAGE_TYPE nLanguage)
        {
            int nColumn = EX_LANGUAGE_TYPE.m_lstLanguageTypes.IndexOf(nLanguage);
            if (nColumn >= 0) m_nColumn = nColumn;
        }

        /// <summary>
        /// The text of that id in the current language; an unknown id comes back as it is.
        /// </summary>
        public string GetText(string strId)
        {
            string[] arrTexts;
            return m_dicTexts.TryGetValue(strId, out arrTexts) ? arrTexts[m_nColumn] : strId;
        }
    }

    public static class EX_LANGUAGE_TYPE
    {
        internal static List<LANGUAGE_TYPE> m_lstLanguageTypes = new List<LANGUAGE_TYPE>();

        /// <summary>
        /// The language types the loaded strings file offers, in its column order.
        /// </summary>
        public static void InitLanguageTypes()
        {
            m_lstLanguageTypes = Language.GetInstance().m_arrLanguageNames
                .Select(strName => (LANGUAGE_TYPE)Enum.Parse(typeof(LANGUAGE_TYPE), strName)).ToList();
        }
    }
}
