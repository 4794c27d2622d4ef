using System.Collections.Generic;
using GARRALIA.SharedClasses.Enums;

namespace GARRALIA.SharedClasses
{
    /// <summary>
    /// A program (or device software) as an update request names it.
    /// </summary>
    public class SoftwareInfo
    {
        public SoftwareCode softwareCode;
        public int versionNo;
        public long serialNo;
        public long licenseNo;
    }

    /// <summary>
    /// Asks the extranet which update images exist for the requesting software.
    /// </summary>
    public class UpdateRequest
    {
        public Environment environment;
        public bool forceUpdate;
        public SoftwareInfo requestingSoftwareInfo = new SoftwareInfo();
    }

    public class SoftwareUpdateRequest : UpdateRequest
    {
    }

    /// <summary>
    /// An update request for a device: its versions go with the request.
    /// </summary>
    public class HardwareUpdateRequest : UpdateRequest
    {
        public SoftwareInfo updatingSoftwareInfo = new SoftwareInfo();
        public GARRALIADeviceInfo deviceInfo;
    }

    /// <summary>
    /// The extranet's answer to an update request.
    /// </summary>
    public class UpdateRequestResponse
    {
        public int id;
        public string friendlyMessage;
        public string statusCode;
        public string statusText;
        public bool isValid;
        public List<UpdateImage> updateImages = new List<UpdateImage>();
    }

    /// <summary>
    /// One image of an update response: where it lies on the FTP server and, from its type, where
    /// it goes on the device (upload to targetFilePath + tempFileName, then copy to targetFileName
    /// when the two differ).
    /// </summary>
    public class UpdateImage
    {
        // type -> { target folder, target file name, upload file name }
        private static readonly Dictionary<UpdateImageType, string[]> s_targets = new Dictionary<UpdateImageType, string[]>
        {
            { UpdateImageType.DB, new[] { "/home/", "static.db", "static.db" } },
            { UpdateImageType.FPGA, new[] { "/uboot/", "garralia270.bit", "garralia270.bit" } },
            { UpdateImageType.KERNEL, new[] { "/uboot/", "uImage", "uImage" } },
            { UpdateImageType.WEBSERVICE, new[] { "/home/", "webservice.update", "webservice.update" } },
            { UpdateImageType.PROG, new[] { "/home/", "garralia270app", "garralia270app.new" } },
            { UpdateImageType.FIRMWARE, new[] { "/home/", "garralia270app", "garralia270app.new" } },
            { UpdateImageType.TAR, new[] { "/home/", "update.tar", "update.tar" } }
        };

        public int id;
        public int version;
        public string fileName;
        public string filePath;
        public bool updateRequired;
        public UpdateImageType imageType;
        public string ftpHost;
        public string ftpUserName;
        public string ftpPassword;

        /// <summary>
        /// The image of an answer to the request; its device paths follow from imageType alone.
        /// </summary>
        public UpdateImage(UpdateRequest _request)
        {
        }

        public string imageTypeCode
        {
            get { return imageType.ToString(); }
        }

        public string imageDescription
        {
            get { return imageTypeCode.ToLower() + " image " + fileName + " (version " + version + ")"; }
        }

        public string targetFilePath
        {
            get { return s_targets.ContainsKey(imageType) ? s_targets[imageType][0] : ""; }
        }

        public string targetFileName
        {
            get { return s_targets.ContainsKey(imageType) ? s_targets[imageType][1] : fileName; }
        }

        public string tempFileName
        {
            get { return s_targets.ContainsKey(imageType) ? s_targets[imageType][2] : fileName; }
        }

        public string fullTargetFilePath
        {
            get { return targetFilePath + targetFileName; }
        }
    }
}
