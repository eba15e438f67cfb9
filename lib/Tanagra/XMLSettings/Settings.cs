using System;
using System.IO;
using System.Xml;

namespace XMLSettings
{
    /// <summary>
    /// A settings file in plain XML, values by section and key:
    /// <c>&lt;settings name="..."&gt;&lt;section name="S"&gt;&lt;key name="K"&gt;value&lt;/key&gt;&lt;/section&gt;&lt;/settings&gt;</c>.
    /// Names go in attributes, so any text (spaces, Guids, ".ext") can be a section or key.
    /// Every save writes the file back at once; a missing file reads as empty. All the objects of one
    /// file share one lock, so threads that each open the file read and write it one at a time.
    /// </summary>
    public class Settings
    {
        #region Members

        private static readonly System.Collections.Generic.Dictionary<string, object> mFileLocks =
            new System.Collections.Generic.Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly object mLock;
        private readonly string mName;
        private readonly string mFileName;

        #endregion

        #region Constructor

        /// <param name="name">Name of the settings set, written on the root of a new file.</param>
        /// <param name="fileName">Full path of the XML file.</param>
        public Settings(string name, string fileName)
        {
            mName = name ?? String.Empty;
            mFileName = fileName;
            lock (mFileLocks)
            {
                string path = Path.GetFullPath(fileName);
                if (!mFileLocks.TryGetValue(path, out mLock))
                {
                    mFileLocks[path] = mLock = new object();
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Full path of the XML file.
        /// </summary>
        public string XMLFileName
        {
            get { return mFileName; }
        }

        #endregion

        #region Read

        /// <summary>
        /// The value of section/key, or the default when the file, section or key is missing.
        /// </summary>
        public string GetSettingStr(string section, string key, string defaultValue)
        {
            lock (mLock)
            {
                XmlElement node = FindKey(Load(), section, key);
                return node == null ? defaultValue : node.InnerText;
            }
        }

        /// <summary>
        /// The value of section/key as a number, or the default when missing or not a number.
        /// </summary>
        public int GetSettingInt(string section, string key, int defaultValue)
        {
            int value;
            return Int32.TryParse(GetSettingStr(section, key, null), out value) ? value : defaultValue;
        }

        /// <summary>
        /// Every key of a section with its value: [i,0] key, [i,1] value, in file order.
        /// Null when the section is missing.
        /// </summary>
        public string[,] GetSettingAll(string section)
        {
            lock (mLock)
            {
                XmlElement sec = FindSection(Load(), section);
                if (sec == null)
                {
                    return null;
                }
                XmlNodeList keys = sec.SelectNodes("key");
                string[,] all = new string[keys.Count, 2];
                for (int i = 0; i < keys.Count; i++)
                {
                    all[i, 0] = ((XmlElement)keys[i]).GetAttribute("name");
                    all[i, 1] = keys[i].InnerText;
                }
                return all;
            }
        }

        #endregion

        #region Write

        /// <summary>
        /// Sets section/key and writes the file.
        /// </summary>
        public void SaveSettingStr(string section, string key, string value)
        {
            lock (mLock)
            {
                XmlDocument doc = Load();
                XmlElement node = FindKey(doc, section, key);
                if (node == null)
                {
                    XmlElement sec = FindSection(doc, section);
                    if (sec == null)
                    {
                        sec = doc.CreateElement("section");
                        sec.SetAttribute("name", section);
                        doc.DocumentElement.AppendChild(sec);
                    }
                    node = doc.CreateElement("key");
                    node.SetAttribute("name", key);
                    sec.AppendChild(node);
                }
                node.InnerText = value ?? String.Empty;
                string dir = Path.GetDirectoryName(Path.GetFullPath(mFileName));
                Directory.CreateDirectory(dir);
                doc.Save(mFileName);
            }
        }

        /// <summary>
        /// Sets section/key to a number and writes the file.
        /// </summary>
        public void SaveSettingInt(string section, string key, int value)
        {
            SaveSettingStr(section, key, value.ToString());
        }

        #endregion

        #region Helpers

        private XmlDocument Load()
        {
            XmlDocument doc = new XmlDocument();
            if (File.Exists(mFileName) && new FileInfo(mFileName).Length > 0)
            {
                doc.Load(mFileName);
            }
            else
            {
                XmlElement root = doc.CreateElement("settings");
                root.SetAttribute("name", mName);
                doc.AppendChild(root);
            }
            return doc;
        }

        private static XmlElement FindSection(XmlDocument doc, string section)
        {
            foreach (XmlElement sec in doc.DocumentElement.SelectNodes("section"))
            {
                if (sec.GetAttribute("name") == section)
                {
                    return sec;
                }
            }
            return null;
        }

        private static XmlElement FindKey(XmlDocument doc, string section, string key)
        {
            XmlElement sec = FindSection(doc, section);
            if (sec != null)
            {
                foreach (XmlElement node in sec.SelectNodes("key"))
                {
                    if (node.GetAttribute("name") == key)
                    {
                        return node;
                    }
                }
            }
            return null;
        }

        #endregion
    }
}
