using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using Bricscad.EditorInput;
using cadnet;

namespace PCCADSpace
{
    /// <summary>
    /// Works out cell contents from an XML setting file: element m_SetRoot, its child
    /// m_UpdateClassRoot, and there one &lt;Item Name="..." Value="..."/&gt; a result. A value is a
    /// template: each [Name] in it takes the value of that tag (m_ayTagName/m_ayTagValue), or else
    /// of that drawing property (m_ayInfoName/m_ayInfoValue), or else nothing.
    /// </summary>
    public class UpdateCellModel
    {
        public bool m_Debug;
        public string m_SetFile = "";
        public string m_SetRoot = "";
        public string m_UpdateClassRoot = "";
        public List<string> m_ayTagName = new List<string>();
        public List<string> m_ayTagValue = new List<string>();
        public List<string> m_ayInfoName = new List<string>();
        public List<string> m_ayInfoValue = new List<string>();
        /// <summary>One Name=Value a setting item.</summary>
        public List<string> m_ayResult = new List<string>();

        /// <summary>RTNORM with the results in m_ayResult, or RTNONE with the reason in sError.</summary>
        public int UpdateCell(out string sError, Editor ed)
        {
            sError = "";
            m_ayResult = new List<string>();
            if (!File.Exists(m_SetFile))
            {
                sError = "未找到配置文件" + m_SetFile;
                return AcadTool.RTNONE;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(m_SetFile);
            XmlElement root = doc.DocumentElement.Name == m_SetRoot ? doc.DocumentElement : doc.DocumentElement.GetElementsByTagName(m_SetRoot)[0] as XmlElement;
            XmlElement classRoot = root == null ? null : root[m_UpdateClassRoot];
            if (classRoot == null)
            {
                sError = string.Format("配置文件中未找到节点{0}/{1}", m_SetRoot, m_UpdateClassRoot);
                return AcadTool.RTNONE;
            }
            foreach (XmlNode node in classRoot.ChildNodes)
            {
                XmlElement item = node as XmlElement;
                if (item == null) continue;
                string sResult = item.GetAttribute("Name") + "=" + Regex.Replace(item.GetAttribute("Value"), @"\[([^\]]*)\]", m => Lookup(m.Groups[1].Value));
                m_ayResult.Add(sResult);
                if (m_Debug && ed != null)
                    ed.WriteMessage("\n" + sResult);
            }
            return AcadTool.RTNORM;
        }

        string Lookup(string sName)
        {
            int i = m_ayTagName.IndexOf(sName);
            if (i >= 0 && i < m_ayTagValue.Count) return m_ayTagValue[i];
            i = m_ayInfoName.IndexOf(sName);
            if (i >= 0 && i < m_ayInfoValue.Count) return m_ayInfoValue[i];
            return "";
        }
    }
}
