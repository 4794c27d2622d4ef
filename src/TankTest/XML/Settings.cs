/*
 * Provides XML-file configuration. The base XML class loads a file into one shared XmlDocument,
 * creating a file with a declaration and root element when it is missing. It reads element
 * contents directly under the root or one level below, and saves the whole file after each write.
 * XMLAppConfig uses this to keep unit, date format, time format and language under one element,
 * and its new files also get Time and Note entries. AppConfig carries those values. OpenDocument
 * must run before any read or write, because all of them work on the in-memory document.
 */
using System;
using System.Linq;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using TankTest.Common;
using System.Xml;
using TankTest.XML;
using TankTest.Common.Interfaces;
using Logger = SingletonLogger.Logger;

namespace TankTest.XML
{
    public class XML
    {
        /// <summary>
        /// A relative name resolves against the process's current directory when it is loaded or
        /// saved.
        /// </summary>
        private string m_configFileName = "default.xml";
        /// <summary>
        /// CreateNewXML uses this name for the root element, and WriteSubElement looks up this name
        /// to find the base node. A loaded file whose root has another name makes WriteSubElement
        /// fail.
        /// </summary>
        protected string m_rootElement = "GARRALIA270TankTestReporterConfiguration";
        protected string m_serialNr = "1234567890";
        protected string m_additionalNote = "Global configuration parameters";
        /// <summary>
        /// Shared by every read and write. It is replaced by an empty document before a new file is
        /// built.
        /// </summary>
        protected XmlDocument m_xmlDoc = new XmlDocument();

        public XML()
        {
        }

        public XML(string filename)
        {
            m_configFileName = filename;
            m_additionalNote = "XML Object created to read parameters.";
        }

        public XML(string filename, string root)
        {
            m_configFileName = filename;
            m_rootElement = root;
        }

        /// <summary>
        /// Only FileNotFoundException leads to a new file. Other errors, such as a missing
        /// directory or malformed XML, reach the caller unchanged.
        /// </summary>
        public virtual void OpenDocument()
        {
            try
            {
                m_xmlDoc.Load(m_configFileName);
                Logger.Log.Instance.LogMsg("Opening XML config file " + m_configFileName, Logger.Log.Level.Info);
            }
            catch (FileNotFoundException)
            {
                Logger.Log.Instance.LogMsg("XML config file " + m_configFileName + "not found, creating new file", Logger.Log.Level.Warning);
                // Starting from an empty document makes the declaration and root element the only
                // top-level nodes of the new file.
                m_xmlDoc = new XmlDocument();
                CreateNewXML();
            }
        }

       
        /// <summary>
        /// Scans only the direct element children of xmlNode. When several share the name, the last
        /// one wins. It returns the inner XML, so markup and escapes are kept, for example "a
        /// &amp;amp; b" comes back as is, and it returns null when no child matches.
        /// </summary>
        private string ReadInElement(XmlNode xmlNode, string name)
        {
            string value = null;
            try
            {
                foreach (XmlNode node in xmlNode)
                {
                    if (node.NodeType == XmlNodeType.Element
                        && node.LocalName.Equals(name))
                    {
                        value = node.InnerXml;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log.Instance.LogMsg("Error in ReadInElement: " + ex.Message, Logger.Log.Level.Error);
                // Callers get a plain Exception carrying only the message. The original exception
                // type and stack trace do not travel with it.
                throw new Exception(ex.Message);
            }
            return value;
        }

        /// <summary>
        /// Read the sub element from the node, for example if node=Range, subElem = Stop -> retrieve the XmlNode Stop, value attribut
        /// </summary>
        /// <returns></returns>
        protected string ReadSubElement(string element, string name)
        {
            // The value comes from the named sub element's inner XML. If no document is loaded,
            // root is null and the foreach throws, which is logged and rethrown.
            XmlElement root = m_xmlDoc.DocumentElement;

            string value = null;
            try
            {
                foreach (XmlNode node in root)
                {
                    // Every direct child of the root is checked. If the named element appears more
                    // than once, the later one's value replaces the earlier.
                    if (node.LocalName.Equals(element))
                    {
                        value = ReadInElement(node, name);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log.Instance.LogMsg("Error in ReadSubElement: " + ex.Message, Logger.Log.Level.Error);
                throw new Exception(ex.Message);
            }
            return value;
        }

        /// <summary>
        /// Returns the inner XML of a direct child of the root, with the last match winning, or
        /// null when there is none.
        /// </summary>
        protected string ReadElement(string element)
        {
            XmlElement root = m_xmlDoc.DocumentElement;

            string value = null;
            try
            {
                foreach (XmlNode node in root)
                {
                    if (node.LocalName.Equals(element))
                    {
                        value = node.InnerXml;
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.Log.Instance.LogMsg("Error in ReadElement: " + ex.Message, Logger.Log.Level.Error);
                throw new Exception(ex.Message);
            }
            return value;
        }

        /// <summary>
        /// Sets the content of every direct child element with that name. If there is none, it
        /// appends a new one. It then saves the whole file, so each call costs a full write. The
        /// value is parsed as XML, so text such as "a &lt; b" throws and is logged and rethrown.
        /// </summary>
        private void WriteInElement(XmlNode xmlNode, string name, string value)
        {
            bool changeDone = false;
            try
            {
                foreach (XmlNode node in xmlNode)
                {
                    if (node.NodeType == XmlNodeType.Element
                        && node.LocalName.Equals(name))
                    {
                        node.InnerXml = value;
                        changeDone = true;
                    }
                }

                if (!changeDone)
                {
                    XmlElement element = m_xmlDoc.CreateElement(name);
                    element.InnerXml = value;
                    // When xmlNode has no children, LastChild is null and InsertAfter places the
                    // element first, which also makes it the only and last child.
                    xmlNode.InsertAfter(element, xmlNode.LastChild);
                }

                m_xmlDoc.Save(m_configFileName);
            }
            catch (Exception ex)
            {
                Logger.Log.Instance.LogMsg("Error in WriteInElement: " + ex.Message, Logger.Log.Level.Error);
                throw new Exception(ex.Message);
            }
        }

        protected void WriteSubElement(string elementName, string name, string value)
        {
            try
            {
                XmlElement root = m_xmlDoc.DocumentElement;
                // Finds the root element by the name held in m_rootElement. If the loaded root is
                // named differently, baseNode is null and the next line throws, which is logged
                // and rethrown.
                XmlNode baseNode = m_xmlDoc.SelectSingleNode(m_rootElement);

                XmlNode node = baseNode.SelectSingleNode(elementName);
                if (node == null)
                {
                    XmlElement element = m_xmlDoc.CreateElement(elementName);
                    // The new element goes at the end of the document root, which is the same node
                    // as baseNode when the names match.
                    root.InsertAfter(element, root.LastChild);
                }
                // Looked up again because the element created above was never assigned to node.
                node = baseNode.SelectSingleNode(elementName);
                WriteInElement(node, name, value);
            }
            catch (Exception ex)
            {
                Logger.Log.Instance.LogMsg("Error in WriteSubElement: " + ex.Message, Logger.Log.Level.Error);
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Replaces the content of the element elementName under the root (added when missing) with
        /// value and saves.
        /// </summary>
        protected void WriteElement(string elementName, string value)
        {
            try
            {
                XmlElement root = m_xmlDoc.DocumentElement;
                XmlNode node = root.SelectSingleNode(elementName);
                if (node == null)
                {
                    XmlElement element = m_xmlDoc.CreateElement(elementName);
                    // InsertAfter returns the inserted node, so node is ready for the content
                    // assignment below.
                    node = root.InsertAfter(element, root.LastChild);
                }
                node.InnerXml = value;
                m_xmlDoc.Save(m_configFileName);
            }
            catch (Exception ex)
            {
                Logger.Log.Instance.LogMsg("Error in WriteSubElement: " + ex.Message, Logger.Log.Level.Error);
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Builds the smallest valid file, a UTF-8 declaration followed by an empty root element,
        /// and saves it. The warning is logged only after a successful save.
        /// </summary>
        protected virtual void CreateNewXML()
        {
            string newXMLHeader = "new XML header: ";
            try
            {
                XmlDeclaration headerNode = m_xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                m_xmlDoc.AppendChild(headerNode);

                XmlElement root = m_xmlDoc.CreateElement(m_rootElement);
                m_xmlDoc.AppendChild(root);

                m_xmlDoc.Save(m_configFileName);
            }
            catch (Exception ex)
            {
                Logger.Log.Instance.LogMsg("Error in CreateNewXML (" + newXMLHeader + "): " + ex.Message, Logger.Log.Level.Error);
                throw new Exception(ex.Message);
            }
            Logger.Log.Instance.LogMsg(newXMLHeader, Logger.Log.Level.Warning);
        }

        /// <summary>
        /// Setting a new name changes where later loads and saves go. It does not reload the
        /// document.
        /// </summary>
        public string p_FileName
        {
            get { return m_configFileName; }
            set { m_configFileName = value; }
        }
    }

    internal class XMLAppConfig : XML
    {
        /// <summary>
        /// Element names: the four values live as children of the TankTestReporter element.
        /// </summary>
        string m_configElement = "TankTestReporter";
        string m_configUnit = "Unit";
        string m_configDateFormat = "DateFormat";
        string m_configTimeFormat = "TimeFormat";
        
        string m_configLanguage = "Language";
        
        /// <summary>
        /// The default path is a fixed sub-path under the all-users public folder. The static field
        /// it reads is initialised before any instance is constructed.
        /// </summary>
        public XMLAppConfig() : base(m_AllUsersPublicFolder + "\\Documents\\GARRALIA\\GARRALIA270TankTest\\AppConfig.xml")
        {
            m_additionalNote = "GARRALIA270 TankTestReporter configuration file";
        }

        public XMLAppConfig(string filename)
            : base(filename)
        {
            m_additionalNote = "GARRALIA270 TankTestReporter configuration file";
        }

        /// <summary>
        /// Reads four values in a fixed order, and each missing one throws at once. Values read
        /// before it stay set on apc, and later ones are not read. A freshly created file has only
        /// Time and Note, so loading from it fails at the unit.
        /// </summary>
        public void LoadApplicationParameters(ref AppConfig apc)
        {
            try
            {
                OpenDocument();
                apc.p_unit = ReadSubElement(m_configElement, m_configUnit);
                if (apc.p_unit == null)
                {
                    throw new Exception("unit not found into config file");
                }

                apc.p_dateFormat = ReadSubElement(m_configElement, m_configDateFormat);
                if (apc.p_dateFormat == null)
                {
                    throw new Exception("dateformat not found into config file");
                }

                apc.p_timeFormat = ReadSubElement(m_configElement, m_configTimeFormat);
                if (apc.p_timeFormat == null)
                {
                    throw new Exception("timeFormat not found into config file");
                }

                
                apc.p_language = ReadSubElement(m_configElement, m_configLanguage);
                if (apc.p_language == null)
                {
                    throw new Exception("language not found into config file");
                }
                
                Logger.Log.Instance.LogMsg("Reading application configuration parameters: " + apc.ToString(), Logger.Log.Level.Info);
            }
            catch (Exception ex)
            {
                Logger.Log.Instance.LogMsg("Error reading application configuration parameters: " + ex.Message, Logger.Log.Level.Error);
                // A bare throw keeps the original exception and stack trace, unlike the base
                // helpers, which wrap the message.
                throw;
            }
        }

        /// <summary>
        /// Each value is written and saved on its own. An error stops at that value, is logged and
        /// rethrown; the values before it stay saved.
        /// </summary>
        public void StoreApplicationParameters(AppConfig apc)
        {
            try
            {
                // Reloads the file from disk, or creates it, before writing. Each WriteSubElement
                // then saves the file on its own.
                OpenDocument();
                WriteSubElement(m_configElement, m_configUnit, apc.p_unit);
                WriteSubElement(m_configElement, m_configDateFormat, apc.p_dateFormat);
                WriteSubElement(m_configElement, m_configTimeFormat, apc.p_timeFormat);
                
                WriteSubElement(m_configElement, m_configLanguage, apc.p_language);
                
                Logger.Log.Instance.LogMsg("Storing application configuration parameters: " + apc.ToString(), Logger.Log.Level.Info);
            }
            catch (Exception ex)
            {
                Logger.Log.Instance.LogMsg("Error storing application configuration parameters: " + ex.Message, Logger.Log.Level.Error);
                throw;
            }
            // This entry is written only when storing succeeded.
            Logger.Log.Instance.LogMsg("Loading: " + this.ToString(), Logger.Log.Level.Info);
        }

        /// <summary>
        /// Like the base version, but the root also gets Time (the current local time in default
        /// format) and Note (m_additionalNote) children. Both texts are collected in newXMLHeader
        /// for the log. Saving into a missing directory throws, and that is logged and rethrown.
        /// </summary>
        protected override void CreateNewXML()
        {
            string newXMLHeader = "new XML header: ";
            try
            {
                XmlDeclaration headerNode = m_xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                m_xmlDoc.AppendChild(headerNode);

                XmlElement rootNode = m_xmlDoc.CreateElement(m_rootElement);
                XmlElement time = m_xmlDoc.CreateElement("Time");
                time.InnerText = DateTime.Now.ToString();
                rootNode.InsertAfter(time, rootNode.LastChild);
                newXMLHeader += "Time " + time.InnerText;
                XmlElement note = m_xmlDoc.CreateElement("Note");
                note.InnerText = m_additionalNote;
                rootNode.InsertAfter(note, rootNode.LastChild);
                newXMLHeader += "Note " + note.InnerText;

                // The root is appended after the declaration, so the declaration stays the first
                // node, as XML requires.
                m_xmlDoc.AppendChild(rootNode);

                m_xmlDoc.Save(this.p_FileName);
            }
            catch (Exception ex)
            {
                Logger.Log.Instance.LogMsg("Error in CreateNewXML (" + newXMLHeader + "): " + ex.Message, Logger.Log.Level.Error);
                throw new Exception(ex.Message);
            }
            Logger.Log.Instance.LogMsg(newXMLHeader, Logger.Log.Level.Warning);
        }

        /// <summary>
        /// Reports the element names held in the fields, not the values stored in the file.
        /// </summary>
        public override string ToString()
        {
            return "XMLAppConfig: " +
                "Unit " + m_configUnit +
                "DateFormat " + m_configDateFormat +
                ", TimeFormat " + m_configTimeFormat +
                ", Language " + m_configLanguage  ;
        }
        private static string m_AllUsersPublicFolder = Settings.GetAllUsersPublicFolder();
    }

    /// <summary>
    /// Holds the configuration strings. Each stays null until it is set. XMLAppConfig reads and
    /// writes only unit, date format, time format and language.
    /// </summary>
    public class AppConfig
    {
        private string m_unit;
        private string m_timeFormat;
        private string m_language;
        private string m_dateFormat;
        private string m_reportFolderName;

        public string p_unit
        {
            get { return m_unit; }
            set { m_unit = value; }
        }

        public string p_language
        {
            get { return m_language; }
            set { m_language = value; }
        }

        public string p_dateFormat
        {
            get { return m_dateFormat; }
            set { m_dateFormat = value; }
        }

        public string p_timeFormat
        {
            get { return m_timeFormat; }
            set { m_timeFormat = value; }
        }

        public string p_reportFolderName
        {
            get { return m_reportFolderName; }
            set { m_reportFolderName = value; }
        }
    }
}
