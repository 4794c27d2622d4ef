/*
 * Builds, once per process, a list of the .docx templates embedded as byte arrays in the
 * TestResultTemplates resources, reading each template's version and language from its custom
 * properties. The first use of TemplateRepository writes these templates into the template folder.
 * A file already on disk is replaced only when the embedded version is higher, after it is renamed
 * to a timestamped backup, and a read-only copy can also go into a rescue subfolder. Get then
 * lists the .docx files in that folder, backups included.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Resources;
using System;
using System.Windows.Forms;
using TankTest.BAL.Shared;
using TankTest.Common;
using TankTest.Document;
using TankTest.Common.Enums;
using TankTest.Common.Interfaces;
using TankTest.BAL.ReportGenerator;
using TankTest.BAL.Translation;

namespace TankTest.Document
{
    /// <summary>
    /// Retrieves information about templates that come embedded in the software.
    /// </summary>
    public static class TemplateConfig
    {

        /// <summary>
        /// Filled by the static constructor below; the list is public and can be changed by
        /// callers.
        /// </summary>
        public static List<TemplateConfigItem> Items;

        static TemplateConfig()
        {
            Items = new List<TemplateConfigItem>();

            ReportDocumentType testResultType = ReportDocumentType.TestResult;
            // Every item shares one folder: TemplateFolder combined with "TestResult".
            var testResultPath = Path.Combine(Settings.TemplateFolder, testResultType.ToString());

            TemplateConfigItem item = null;
            
            // Only entries whose value is a byte array become templates; entries of any other type
            // are skipped.
            foreach (DictionaryEntry entry in TestResultTemplates.ResourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, true))
            {
                if (entry.Value.GetType().Name == "Byte[]")
                {
                    var key = (string)entry.Key;
                    var file = (byte[])entry.Value;
                    // For example, a resource key "Report_EN" gives the file name "Report -
                    // EN.docx".
                    var fileName = key.Replace("_", " - ");

                    item = new TemplateConfigItem();
                    item.Extension = ".docx";
                    item.Path = testResultPath;
                    item.RescuePath = Path.Combine(item.Path, Settings.TemplateRescueFolderName);
                    item.DefaultFile = file;
                    item.DefaultFileName = fileName + item.Extension;
                    try
                    {
                        // Properties are read from the embedded bytes. A missing or unparsable
                        // version leaves Version at 0, and a missing language leaves LanguageCode
                        // null.
                        var props = FileProperties.GetCustomProperties(file);
                        if (props.ContainsKey(Constants.FILEATTRKEY_VERSION))
                        {
                            int version;
                            int.TryParse(props[Constants.FILEATTRKEY_VERSION], out version);
                            item.Version = version;
                        }
                        if (props.ContainsKey(Constants.FILEATTRKEY_LANG))
                        {
                            item.LanguageCode = props[Constants.FILEATTRKEY_LANG];
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Could not read properties from lib file " + fileName + Environment.NewLine + Environment.NewLine + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    // The item is added even when reading its properties failed, in which case it
                    // keeps version 0.
                    Items.Add(item);
                }
            }
        }
        
    }

    /// <summary>
    /// Class to construct the template paths.
    /// </summary>
    public class TemplateConfigItem
    {
        public string Extension { get; set; }

        public string Path { get; set; }

        public string RescuePath { get; set; }

        public string DefaultFileName { get; set; }

        public string DefaultFilePath
        {
            get
            {
                return System.IO.Path.Combine(Path, DefaultFileName);
            }
        }

        public byte[] DefaultFile { get; set; }

        /// <summary>
        /// The revision number of the template. This is the 'TankTestTemplateVersion' of the template properties.
        /// </summary>
        public int Version { get; set; }

        /// <summary>
        /// The culture code of the template. This is the 'TankTestDocLang' of the template properties.
        /// </summary>
        public string LanguageCode { get; set; }
    }

    /// <summary>
    /// A reposity of report templates that are embedded in the software.
    /// Creates the template directories and extracts the embedded templates.
    /// If the embedded template versions are newer than the copies on disk, then the copies are backed up and overwritten.
    /// </summary>
    public class TemplateRepository
    {
        /// <summary>
        /// The static constructor runs Init once, before the first access to TemplateRepository
        /// such as the first Get call; that in turn fills TemplateConfig.Items.
        /// </summary>
        static TemplateRepository()
        {
            Init();
        }

        /// <summary>
        /// Extracts the embedded templates if needed.
        /// </summary>
        private static void Init()
        {
            // Collects whether any file was upgraded, so that a single information message is
            // shown after the loop.
            bool anyFileUpdated = false;
            try
            {
                foreach (TemplateConfigItem item in TemplateConfig.Items)
                {
                    // Create the template folder ...
                    if (!Directory.Exists(item.Path))
                    {
                        Directory.CreateDirectory(item.Path);
                    }

                    // Create default template ...
                    if (!File.Exists(item.DefaultFilePath))
                    {
                        // A missing file is written from the embedded bytes, whatever its version.
                        File.WriteAllBytes(item.DefaultFilePath, item.DefaultFile);
                    }
                    else
                    {
                        try
                        {
                            // Upgrade default template if there is a newer version in the embedded resources.
                            var existingVersionString = FileProperties.GetCustomProperty(item.DefaultFilePath, Constants.FILEATTRKEY_VERSION);
                            int existingVersion;
                            // An unreadable or missing version on disk counts as 0. For example,
                            // disk version 2 and embedded version 3 lead to a backup and an
                            // overwrite, while equal versions keep the disk file.
                            int.TryParse(existingVersionString, out existingVersion);

                            if (existingVersion < item.Version)
                            {
                                // The backup keeps the base name, adds "(backup <timestamp>)", and
                                // stays in the same folder.
                                var backupFileName = Path.GetFileNameWithoutExtension(item.DefaultFileName) + " (backup " + DateTime.Now.ToString(Settings.FileAndFolderTimestampFormat) + ")" + item.Extension;
                                File.Move(item.DefaultFilePath, Path.Combine(item.Path, backupFileName));
                                File.WriteAllBytes(item.DefaultFilePath, item.DefaultFile);
                                anyFileUpdated = true;
                            }
                        }
                        catch (Exception e)
                        {
                            // An error is reported for this file only, and the loop goes on to the
                            // next template.
                            MessageBox.Show(Labels.Templates_MigratedErrMsg + item.DefaultFileName + Environment.NewLine + Environment.NewLine + e.Message, Labels.Templates_MigratedErrCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }

                    // Create a templates subfolder as a 'rescue' folder ...
                    if (TankTest.BAL.Properties.Settings.Default.UseTemplateRescueFolder)
                    {
                        // The rescue copy is rewritten from the embedded bytes on every run,
                        // whatever its version, and any error here is ignored.
                        try
                        {
                            if (!Directory.Exists(item.RescuePath))
                            {
                                Directory.CreateDirectory(item.RescuePath);
                            }

                            // write the file to the rescue folder and set the readonly flag
                            var filePath = Path.Combine(item.RescuePath, item.DefaultFileName);
                            if (File.Exists(filePath))
                            {
                                // The read-only flag is cleared first, because File.WriteAllBytes
                                // fails on a read-only file.
                                File.SetAttributes(filePath, File.GetAttributes(filePath) & ~FileAttributes.ReadOnly);
                            }

                            File.WriteAllBytes(filePath, item.DefaultFile);


                            // The attributes are set to ReadOnly alone, replacing any other
                            // attributes the file had.
                            File.SetAttributes(filePath, FileAttributes.ReadOnly);
                        }
                        catch (Exception e)
                        {
                        }
                    }
                }

                if (anyFileUpdated)
                {
                    MessageBox.Show(Labels.Templates_MigratedMsg, Labels.Templates_MigratedCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Retrieves the templates in the template folder.
        /// </summary>
        public static IList<IReportTemplate> Get()
        {
            var retVal = new List<IReportTemplate>();

            // The folder is created when missing, so an empty list is returned rather than an
            // exception.
            var testResultPath = Path.Combine(Settings.TemplateFolder, ReportDocumentType.TestResult.ToString());

            if (!Directory.Exists(testResultPath))
            {
                Directory.CreateDirectory(testResultPath);
            }

            var testResultDir = new DirectoryInfo(testResultPath);
            // Only the top folder is searched, so rescue copies in the subfolder are not listed,
            // while backup files and any other .docx files in the folder are.
            var testResultFiles = testResultDir.GetFiles("*.docx");
            foreach (var testResultFile in testResultFiles)
            {
                retVal.Add(new ReportTemplate(testResultFile));
            }

            return retVal;
        }
    }
}
