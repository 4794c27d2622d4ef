/*
 * Keeps licence data in an XML file at Settings.LicenseFilePath, using the base XML helpers for
 * reads and writes. Serial, hardware code, user name and company sit under one element, and the
 * update licence number sits under another. Opening creates a new file, and its directory if
 * needed, when the file or directory is missing. The load and store methods log errors and swallow
 * them instead of throwing, and they work on the in-memory document, so OpenDocument must run
 * before loading.
 */
using System;
using System.Xml;
using System.IO;
using System.Security.Cryptography;
using Logger = SingletonLogger.Logger;
using TankTest.BAL;
using TankTest.Common;
using TankTest.License;


namespace TankTest.XML
{
    public class XMLLicenseInfo : XML
    {
        /// <summary>
        /// Element names: LicenseParameters holds Serial, HardwareCode, Username and Company, and
        /// UpdateLicenseParameters holds UpdateLicense.
        /// </summary>
        string m_licenseElement = "LicenseParameters";
        string m_licenseUpdateElement = "UpdateLicenseParameters";
        string m_licenseSerialNr = "Serial";
        string m_licenseHwCode = "HardwareCode";
        string m_licenseUpdateLicenseNr = "UpdateLicense";
        string m_licenseUsername = "Username";
        string m_licenseCompanyName = "Company";

        public XMLLicenseInfo()
            : base(Settings.LicenseFilePath) 
        {
            m_additionalNote = "Licence information";
        }

        public XMLLicenseInfo(string fullFileName)
            : base(fullFileName)
        {
            m_additionalNote = "Licence information";
        }

        /// <summary>
        /// Both a missing directory and a missing file lead to a new document. If creating it
        /// fails, the thrown Exception carries the original not-found message, not the creation
        /// error. Malformed XML and other errors pass through unchanged.
        /// </summary>
        public override void OpenDocument()
        {
            try
            {
                m_xmlDoc.Load(p_FileName);
                Logger.Log.Instance.LogMsg("Opening XML file " + p_FileName, Logger.Log.Level.Info);
            }
            catch (System.IO.DirectoryNotFoundException ex)
            {
                Logger.Log.Instance.LogMsg("XML file " + p_FileName + "not found", Logger.Log.Level.Warning);
                try
                {
                    CreateNewDocument();
                }
                catch
                {
                    throw new Exception(ex.Message);
                }

            }
            catch (System.IO.FileNotFoundException ex)
            {
                Logger.Log.Instance.LogMsg("XML file " + p_FileName + "not found", Logger.Log.Level.Warning);
                try
                {   
                    CreateNewDocument();
                }
                catch
                {
                    throw new Exception(ex.Message);
                }
            }
        }

        /// <summary>
        /// Discards the in-memory document and saves a fresh file with only Time and Note. Any
        /// existing file at the path is overwritten.
        /// </summary>
        public void CreateNewDocument()
        {
            Logger.Log.Instance.LogMsg("Creating new XML file " + p_FileName, Logger.Log.Level.Warning);
            m_xmlDoc = new XmlDocument();
            CreateNewXML();
        }

       

        #region Load parameters

        /// <summary>
        /// Reads from the in-memory document only. A missing element yields null. Errors are logged
        /// but not thrown, and the "Reading" entry is logged either way.
        /// </summary>
        public void LoadUpdateLicenceParameters(ref LicenseInfo li)
        {
            try
            {
                li.p_UpdateLicenseNr =ReadSubElement(m_licenseUpdateElement, m_licenseUpdateLicenseNr);
            }
            catch (Exception ex)
            {
                Logger.Log.Instance.LogMsg("Error reading update license parameters: " + ex.Message, Logger.Log.Level.Error);
            }
            Logger.Log.Instance.LogMsg("Reading: " + this.ToString(), Logger.Log.Level.Info);
        }

        /// <summary>
        /// Reads company, user name, hardware code and serial in that order. An error stops at that
        /// field, leaving earlier fields with their new values and later ones untouched, and it is
        /// logged rather than thrown.
        /// </summary>
        public void LoadLicenceParameters(ref LicenseInfo li)
        {
            try
            {
                li.p_Company = ReadSubElement(m_licenseElement, m_licenseCompanyName);
                li.p_Username = ReadSubElement(m_licenseElement, m_licenseUsername);
                li.p_HardwareCode = ReadSubElement(m_licenseElement, m_licenseHwCode);
                li.p_SerialNr = ReadSubElement(m_licenseElement, m_licenseSerialNr);
            }
            catch (Exception ex)
            {
                Logger.Log.Instance.LogMsg("Error reading update license parameters: " + ex.Message, Logger.Log.Level.Error);
            }
            Logger.Log.Instance.LogMsg("Reading: " + this.ToString(), Logger.Log.Level.Info);
        }
        #endregion

        #region Store parameters

        /// <summary>
        /// WriteSubElement saves the file. Any error is logged and swallowed, so the caller cannot
        /// tell whether the value was stored.
        /// </summary>
        public void StoreUpdateLicenceParameters(LicenseInfo li)
        {
            try
            {
                WriteSubElement(m_licenseUpdateElement, m_licenseUpdateLicenseNr, li.p_UpdateLicenseNr);
            }
            catch (Exception ex)
            {
                Logger.Log.Instance.LogMsg("Error writing update license parameters: " + ex.Message, Logger.Log.Level.Error);
            }

            Logger.Log.Instance.LogMsg("Writing: " + this.ToString(), Logger.Log.Level.Info);
        }

        /// <summary>
        /// Each of the four writes saves the file on its own. An error stops the remaining writes,
        /// but values already written stay saved, and the error is only logged.
        /// </summary>
        public void StoreLicenceParameters(LicenseInfo li)
        {
            try
            {
                WriteSubElement(m_licenseElement, m_licenseSerialNr, li.p_SerialNr);
                WriteSubElement(m_licenseElement, m_licenseHwCode, li.p_HardwareCode);
                WriteSubElement(m_licenseElement, m_licenseUsername, li.p_Username);
                WriteSubElement(m_licenseElement, m_licenseCompanyName, li.p_Company);
            }
            catch (Exception ex)
            {
                Logger.Log.Instance.LogMsg("Error writing analysis license parameters: " + ex.Message, Logger.Log.Level.Error);
            }
            Logger.Log.Instance.LogMsg("Writing: " + this.ToString(), Logger.Log.Level.Info);
        }
        #endregion

        /// <summary>
        /// Builds the same Time and Note layout as the application configuration file, and also
        /// makes sure the file's directory exists before saving.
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
                
                m_xmlDoc.AppendChild(rootNode);
                XmlElement root = m_xmlDoc.DocumentElement;

                if (!System.IO.Directory.Exists(p_FileName))
                {
                    // CreateDirectory leaves an existing directory as it is, so the parent
                    // directory of the file exists before Save runs.
                    System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(p_FileName));
                }
                m_xmlDoc.Save(p_FileName);
            }
            catch (Exception ex)
            {
                Logger.Log.Instance.LogMsg("Error in CreateNewXML (" + newXMLHeader + "): " + ex.Message, Logger.Log.Level.Error);
                throw new Exception(ex.Message);
            }
            Logger.Log.Instance.LogMsg(newXMLHeader, Logger.Log.Level.Warning);
        }


        /// <summary>
        /// Lists the element names held in the fields, not the licence values themselves.
        /// </summary>
        public override string ToString()
        {
            string ret = "XMLAppConfig: " +
                            "UpdateLicenceNr " + m_licenseUpdateLicenseNr +
                            ", SerialNr " + m_licenseSerialNr +
                            ", HardwareCode " + m_licenseHwCode +
                            ", Username " + m_licenseUsername +
                            ", Company " + m_licenseCompanyName;

            return ret;
        }

    }

}
