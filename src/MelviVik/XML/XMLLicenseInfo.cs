/*
 * Keeps license data in an XML file: serial number, hardware code, user name and company under
 * LicenseParameters, and the update license number under UpdateLicenseParameters. OpenDocument
 * loads the file from the default all-users path or a given path. If the file or its folder is
 * missing, it creates a new file with a declaration and a root holding Time and Note elements. The
 * Load and Store methods copy values between the document and a LicenseInfo through the base
 * class's sub-element helpers, and log failures instead of throwing them.
 */
namespace MelviVik.XML
{
    using System;
    using System.IO;
    using System.Xml;
    using MelviVik.Business;
    using MelviVik.Helpers;
    using MelviVik.License;
    using SingletonLogger.Logger;
    using XML = TankTest.XML.XML;
    using LicenseInfo = TankTest.License.LicenseInfo;

    internal class XMLLicenseInfo : XML
    {
        /// <summary>
        /// Static because the default constructor uses it in its base call, where instance fields
        /// cannot be reached yet.
        /// </summary>
        private static string m_AllUsersPublicFolder = BusinessLogic.GetAllUsersPublicFolder();

        /// <summary>
        /// These element names are shared by the Load and Store methods, so reads and writes of
        /// each field use the same name.
        /// </summary>
        private string m_licenseElement = "LicenseParameters";
        private string m_licenseUpdateElement = "UpdateLicenseParameters";
        private string m_licenseSerialNr = "Serial";
        private string m_licenseHwCode = "HardwareCode";
        private string m_licenseUpdateLicenseNr = "UpdateLicense";
        private string m_licenseUsername = "Username";
        private string m_licenseCompanyName = "Company";

        public XMLLicenseInfo()
            : base(m_AllUsersPublicFolder + @"\Documents\GARRALIA\MelviVik\license.xml")
        {
            // Becomes the text of the Note element when a new file is created.
            m_additionalNote = "Licence information";
        }

        public XMLLicenseInfo(string fullFileName)
            : base(fullFileName)
        {
            m_additionalNote = "Licence information";
        }

        /// <summary>
        /// open the xml document
        /// this method is overloaded to ensure the standard
        /// XML FileStream opening
        /// </summary>
        public override void OpenDocument()
        {
            try
            {
                // Only missing-folder and missing-file errors are handled; other load errors, such
                // as malformed XML, pass to the caller.
                m_xmlDoc.Load(p_FileName);
                Log.Instance.LogMsg("Opening XML file " + p_FileName, Log.Level.DBG);
            }
            catch (DirectoryNotFoundException dirNotFoundException)
            {
                Log.Instance.LogMsg("XML file " + p_FileName + "not found", Log.Level.WAR);
                try
                {
                    CreateNewDocument();
                }
                catch
                {
                    // If creating the file also fails, the original not-found message is thrown
                    // instead of the creation error.
                    throw new Exception(dirNotFoundException.Message);
                }
            }
            catch (FileNotFoundException fileNotFoundException)
            {
                Log.Instance.LogMsg("XML file " + p_FileName + "not found", Log.Level.WAR);
                try
                {
                    CreateNewDocument();
                }
                catch
                {
                    throw new Exception(fileNotFoundException.Message);
                }
            }
        }

        /// <summary>
        /// create new XML FileStream with the classes standard parameters
        /// </summary>
        public void CreateNewDocument()
        {
            Log.Instance.LogMsg("Creating new XML file " + p_FileName, Log.Level.WAR);
            // Starts from an empty document so the new header is not added to previously loaded
            // content.
            m_xmlDoc = new XmlDocument();
            CreateNewXML();
        }

        public void LoadUpdateLicenceParameters(ref LicenseInfo li)
        {
            try
            {
                // A read failure is logged, and p_UpdateLicenseNr keeps its previous value.
                li.p_UpdateLicenseNr = ReadSubElement(m_licenseUpdateElement, m_licenseUpdateLicenseNr);
            }
            catch (Exception e)
            {
                Log.Instance.LogMsg("Error reading update license parameters: " + e.Message, Log.Level.ERR);
            }
            Log.Instance.LogMsg("Reading: " + ToString(), Log.Level.DBG);
        }

        public void LoadLicenceParameters(ref LicenseInfo li)
        {
            try
            {
                // Fields are read in order. If one read throws, the fields already read keep their
                // new values and the rest keep their old ones.
                li.p_Company = ReadSubElement(m_licenseElement, m_licenseCompanyName);
                li.p_Username = ReadSubElement(m_licenseElement, m_licenseUsername);
                li.p_HardwareCode = ReadSubElement(m_licenseElement, m_licenseHwCode);
                li.p_SerialNr = ReadSubElement(m_licenseElement, m_licenseSerialNr);
            }
            catch (Exception e)
            {
                Log.Instance.LogMsg("Error reading update license parameters: " + e.Message, Log.Level.ERR);
            }
            Log.Instance.LogMsg("Reading: " + ToString(), Log.Level.DBG);
        }

        public void StoreUpdateLicenceParameters(LicenseInfo li)
        {
            try
            {
                WriteSubElement(m_licenseUpdateElement, m_licenseUpdateLicenseNr, li.p_UpdateLicenseNr);
            }
            catch (Exception e)
            {
                Log.Instance.LogMsg("Error writing update license parameters: " + e.Message, Log.Level.ERR);
            }
            Log.Instance.LogMsg("Writing: " + ToString(), Log.Level.DBG);
        }

        public void StoreLicenceParameters(LicenseInfo li)
        {
            try
            {
                // Fields are written in order, so a failure partway through leaves the earlier
                // fields written and the later ones unchanged.
                WriteSubElement(m_licenseElement, m_licenseSerialNr, li.p_SerialNr);
                WriteSubElement(m_licenseElement, m_licenseHwCode, li.p_HardwareCode);
                WriteSubElement(m_licenseElement, m_licenseUsername, li.p_Username);
                WriteSubElement(m_licenseElement, m_licenseCompanyName, li.p_Company);
            }
            catch (Exception e)
            {
                Log.Instance.LogMsg("Error writing analysis license parameters: " + e.Message, Log.Level.ERR);
            }
            Log.Instance.LogMsg("Writing: " + ToString(), Log.Level.DBG);
        }

        protected override void CreateNewXML()
        {
            XmlElement rootNode;
            string logMessage = "new XML header: ";

            try
            {
                // write xml header
                XmlDeclaration xmlDeclaration = m_xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                m_xmlDoc.AppendChild(xmlDeclaration);
                rootNode = m_xmlDoc.CreateElement(m_rootElement);

                // write time and datestamp
                XmlElement node = m_xmlDoc.CreateElement("Time");
                node.InnerText = DateTime.Now.ToString();
                // InsertAfter with a null reference node inserts at the start, which puts Time
                // first in the empty root; Note then follows as the new last child.
                rootNode.InsertAfter(node, rootNode.LastChild);
                logMessage = logMessage + "Time " + node.InnerText;

                // write additional node
                node = m_xmlDoc.CreateElement("Note");
                node.InnerText = m_additionalNote;
                rootNode.InsertAfter(node, rootNode.LastChild);
                logMessage = logMessage + "Note " + node.InnerText;

                m_xmlDoc.AppendChild(rootNode);
                rootNode = m_xmlDoc.DocumentElement;

                // if the directory does not exist, we need to create it here
                if (!Directory.Exists(p_FileName))
                {
                    // Creates the file's parent folder; CreateDirectory does nothing if the folder
                    // already exists.
                    Directory.CreateDirectory(Path.GetDirectoryName(p_FileName));
                }

                m_xmlDoc.Save(p_FileName);
            }
            catch (Exception e)
            {
                Log.Instance.LogMsg("Error in CreateNewXML (" + logMessage + "): " + e.Message, Log.Level.ERR);
                // Rethrown as a plain Exception carrying only the message, so callers cannot see
                // the original exception type.
                throw new Exception(e.Message);
            }

            Log.Instance.LogMsg(logMessage, Log.Level.WAR);
        }

        /// <summary>
        /// Output all the classes members as string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Lists the element names this class reads and writes, not the license values
            // themselves.
            string tmpString = "XMLAppConfig: ";
            tmpString += "UpdateLicenceNr " + m_licenseUpdateLicenseNr;
            tmpString += ", SerialNr " + m_licenseSerialNr;
            tmpString += ", HardwareCode " + m_licenseHwCode;
            tmpString += ", Username " + m_licenseUsername;
            tmpString += ", Company " + m_licenseCompanyName;
            return tmpString;
        }
    }
}
